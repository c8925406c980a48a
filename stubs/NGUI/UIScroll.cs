// Stand-in for NGUI's scrolling list parts: UIScrollView, UIDraggableCamera, UIDragCamera and
// UITable. Dragging needs touches, which the host does not send; UITable reports its reposition.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public OnReposition onReposition;

	void Start() { Reposition(); }

	public void Reposition()
	{
		if (onReposition != null) onReposition();
	}
}
