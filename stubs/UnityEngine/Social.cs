// Stand-in for UnityEngine.Social, the sign-in service (not rebuilt): the local user signs in at
// once; reported scores and achievements are kept in memory, where the host can read them
// (reportedScores, reportedAchievements and shownViews are the host's part).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> reportedAchievements = new Dictionary<string, double>();
		public static readonly List<string> shownViews = new List<string>();

		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores[board] = score;
			if (callback != null) callback(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedAchievements[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		public static void ShowAchievementsUI() { Show("achievements"); }

		public static void ShowLeaderboardUI() { Show("leaderboard"); }

		static void Show(string view)
		{
			shownViews.Add(view);
			Console.WriteLine("[Social] " + view + " view shown");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
