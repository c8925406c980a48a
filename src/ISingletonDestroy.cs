using UnityEngine;

/// <summary>
/// The one instance of the current scene; it goes with its scene, and a destroyed one reads as
/// null until the next scene holds another.
/// </summary>
public class ISingletonDestroy<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				T[] found = FindObjectsOfType<T>();
				instance = found.Length > 0 ? found[0] : null;
			}
			return instance;
		}
	}
}
