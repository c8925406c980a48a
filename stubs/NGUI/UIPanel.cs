// Stand-in for NGUI's UIPanel: the widgets it holds, in depth order; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public List<UIWidget> widgets = new List<UIWidget>();

	public void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
	}

	public void SortWidgets()
	{
		widgets.RemoveAll(w => w == null);
		widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
	}
}
