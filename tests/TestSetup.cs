using System.IO;
using UnityEngine.Advertisements;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save, an empty engine and a player who never signed in.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Runtime.Reset();
		string file = Path.Combine(Path.GetTempPath(), "playerprefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
		PlayerPrefs.UseFile(file);
		Singleton.checkAchievement.achievementChecked = false;
		SocialAPI.bLogin = false;
		AudioCenter.plays.Clear();
		Application.quitRequested = false;
		InternetReachabilityVerifier.SetOnline(true);
		Advertisement.nextResult = ShowResult.Finished;
		Social.reportedAchievements.Clear();
		Social.shownViews.Clear();
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static string Scene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	protected static ANAMusic.Clip Music()
	{
		foreach (ANAMusic.Clip clip in ANAMusic.clips.Values)
		{
			if (clip.path.Contains("BGM")) return clip;
		}
		return null;
	}

	protected static int Plays(string sound)
	{
		int count;
		return AudioCenter.plays.TryGetValue(sound, out count) ? count : 0;
	}
}
