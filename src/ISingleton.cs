using UnityEngine;

/// <summary>
/// One instance kept across scene loads: the one already in the scene, else a new object that
/// holds it.
/// </summary>
public class ISingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				T[] found = FindObjectsOfType<T>();
				if (found.Length > 0)
				{
					instance = found[0];
				}
				else
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
