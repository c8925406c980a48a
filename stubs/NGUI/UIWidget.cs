// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel): what they
// show is kept as state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;
	public UIPanel panel;
	public Material material;

	/// <summary>
	/// Asks for a redraw; with no renderer there is nothing to redraw.
	/// </summary>
	public void MarkAsChanged()
	{
	}

	/// <summary>
	/// Finds the panel that now holds the widget, the nearest one up the tree.
	/// </summary>
	public void ParentHasChanged()
	{
		panel = null;
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null)
			{
				panel = p;
				return;
			}
		}
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public float fillAmount = 1f;
	public bool invert;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = "";
}
