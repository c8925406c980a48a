/*
 * Scrolls the child UITexture's image leftward each frame by the TimeManager's deltaTime times
 * scrollSpeed.
 */
using UnityEngine;

public class Return : Block {

	public Road.LinkType linkType;

	[HideInInspector]
	public int oldBlockIndex = -1; 
	
	UITexture uiTex;
	float scrollSpeed = 1f;

	void Start()
	{
		uiTex = gameObject.GetComponentInChildren<UITexture>();
	}

	// Update is called once per frame
	void Update () {
		Rect rect = uiTex.uvRect;
		rect.x -= ISingleton<TimeManager>.Instance.deltaTime * scrollSpeed;

		// Resetting at one full texture width keeps x within (-1, 1).
		if(rect.x <= -1f || rect.x >=1f)
		{
			rect.x = 0f;
		}
	
		uiTex.uvRect = rect;
	}


}
