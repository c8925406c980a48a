// Stand-in for UnityEngine.AudioSource and AudioListener: their state only, no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
