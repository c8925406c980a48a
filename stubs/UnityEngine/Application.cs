// Stand-in for UnityEngine.Application. The isPlaying setter (false for the level editor) and
// quitRequested are the host's part.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get; set; } = true;

		public static bool quitRequested { get; set; }

		public static void Quit()
		{
			Runtime.SendApplicationQuit();
			quitRequested = true;
		}
	}
}
