using UnityEngine;

/// <summary>
/// A window that the back key closes through closeEvent; parentPopup takes its place once it is
/// closed.
/// </summary>
public class Popup : MonoBehaviour
{
	public delegate void CloseEvent();

	[HideInInspector]
	public CloseEvent closeEvent;

	public Popup parentPopup;
}
