// Stand-in for UnityEngine.Time: the frame step and the game clock, set by Runtime.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
