using UnityEngine;

/// <summary>
/// An effect that shows its frames one after another on its texture, then sends eventName to
/// eventObject and goes away.
/// </summary>
public class TextureSequence : MonoBehaviour
{
	[HideInInspector]
	public GameObject eventObject;
	[HideInInspector]
	public string eventName;

	public Texture[] frames;
	public float frameTime = 0.05f;

	float currTime;

	void Update()
	{
		currTime += ISingleton<TimeManager>.Instance.deltaTime;
		int frame = (int)(currTime / frameTime);
		if (frame < frames.Length)
		{
			UITexture tex = GetComponent<UITexture>();
			if (tex != null)
			{
				tex.mainTexture = frames[frame];
			}
			return;
		}

		if (eventObject != null && !string.IsNullOrEmpty(eventName))
		{
			eventObject.SendMessage(eventName);
		}
		Destroy(gameObject);
	}
}
