// Stand-in for UnityEngine.Camera: the scene's cameras; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public int cullingMask = -1;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (cam.enabled && cam.tag == "MainCamera") return cam;
				}
				return null;
			}
		}
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
}
