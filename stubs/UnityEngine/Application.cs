// Stand-in for UnityEngine.Application: the game is always playing here (no editor). quitRequested
// is the host's part.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static bool quitRequested { get; set; }

		public static void Quit()
		{
			Runtime.SendApplicationQuit();
			quitRequested = true;
		}
	}
}
