// The host's part: small helpers that make the objects a scene or prefab holds.
using UnityEngine;

/// <summary>
/// Creates named game objects and the NGUI widgets that the scene and prefab builders assemble.
/// Object makes and parents an object, and Add, Sprite, Label, Button and Camera build on it, while
/// Tween and Popup add a component to an object passed in.
/// </summary>
public static class Build
{
	public const int UILayer = 5;

	public static GameObject Object(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// A child takes its parent's layer, so anything built under UI Root gets layer 5; an
		// object with no parent gets 0.
		go.layer = parent != null ? parent.gameObject.layer : 0;
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Object(name, parent).AddComponent<T>();
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = null)
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = spriteName;
		return s;
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>
	/// A button with a sprite; a click runs the callback.
	/// </summary>
	public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
	{
		UISprite s = Sprite(name, parent);
		UIButton b = s.gameObject.AddComponent<UIButton>();
		b.tweenTarget = s.gameObject;
		// The collider gives the button an area for touches to hit.
		s.gameObject.AddComponent<BoxCollider>();
		if (onClick != null)
			b.onClick.Add(new EventDelegate(onClick));
		return b;
	}

	public static TweenPosition Tween(GameObject go)
	{
		TweenPosition tp = go.AddComponent<TweenPosition>();
		// Disabled so the tween stays idle until something enables it.
		tp.enabled = false;
		return tp;
	}

	public static Popup Popup(GameObject go, Popup parentPopup = null)
	{
		Popup p = go.AddComponent<Popup>();
		p.parentPopup = parentPopup;
		return p;
	}

	public static Camera Camera(string name, Transform parent, int layer)
	{
		Camera c = Add<Camera>(name, parent);
		c.gameObject.layer = layer;
		return c;
	}
}
