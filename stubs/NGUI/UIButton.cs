// Stand-in for NGUI's UIButtonColor and UIButton: a click runs the button's onClick list while it
// is enabled; the state picks the colour of tweenTarget and the sprite of the button.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Disabled }

	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color disabledColor = Color.white;
	public State state = State.Normal;

	public virtual void SetState(State newState, bool immediate)
	{
		state = newState;
		UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (w == null) return;
		switch (newState)
		{
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = defaultColor; break;
		}
	}
}

public class UIButton : UIButtonColor
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public override void SetState(State newState, bool immediate)
	{
		base.SetState(newState, immediate);
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null) return;
		switch (newState)
		{
			case State.Disabled: sprite.spriteName = disabledSprite; break;
			default: sprite.spriteName = normalSprite; break;
		}
	}

	protected virtual void OnClick()
	{
		if (enabled && state != State.Disabled)
			EventDelegate.Execute(onClick);
	}
}
