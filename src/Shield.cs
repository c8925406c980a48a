/*
 * Each LateUpdate, keeps a shield on its UI texture's position and rotation and its parent
 * object's scale, and it can spawn a matching effect.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
	[HideInInspector]
	public Transform	parentObject;
	[HideInInspector]
	public Transform	parentUITexture;

	void LateUpdate()
	{
		if(parentObject != null)
		{
			transform.position = parentUITexture.position;
			transform.rotation = parentUITexture.rotation;
			transform.localScale = parentObject.localScale;
		}
	}

	public void			PlayEffect()
	{
		// The effect copies the shield's local transform under the same parent, so it appears
		// where the shield sits.
		GameObject		effect = (GameObject)Object.Instantiate(ISingletonDestroy<Stage>.Instance.shieldEffectPrefab);
		effect.transform.parent = transform.parent;
		effect.transform.localPosition = transform.localPosition;
		effect.transform.localRotation = transform.localRotation;
		effect.transform.localScale = transform.localScale;
	}
}
