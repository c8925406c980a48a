using UnityEngine;

/// <summary>
/// The tutorial shown before a stage loads; closing it runs closeEvent. Its behaviour comes with
/// the menu issue.
/// </summary>
public class UITutorial : MonoBehaviour
{
	public delegate void CloseEvent();

	[HideInInspector]
	public CloseEvent closeEvent;
}
