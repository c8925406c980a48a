// Stand-in for Unity Ads (UnityEngine.Advertisements), the ad service (not rebuilt): an ad is
// ready once initialized and reports its result on the next frame. nextResult and shownCount
// are the host's part: the result is Finished unless a test asks for Skipped or Failed, and
// shownCount counts the ads shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static ShowResult nextResult = ShowResult.Finished;

		public static int shownCount;

		public static void Initialize(string gameId) { initialized = true; }

		public static bool IsReady() { return initialized; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			shownCount++;
			ShowResult result = nextResult;
			Runtime.Later(() =>
			{
				if (showOptions != null && showOptions.resultCallback != null)
					showOptions.resultCallback(result);
			});
		}
	}
}
