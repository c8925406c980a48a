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
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static string Scene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Opens Main, then a demo stage straight away.
	/// </summary>
	protected static Stage OpenStage(string scene = "stg_001")
	{
		Host.Start();
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Host.Wait(0.3f);
		return Stage.Instance;
	}

	protected static Player Runner()
	{
		return Stage.Instance.GetPlayer();
	}

	/// <summary>
	/// Steps frames until the condition holds; false if it did not within the time.
	/// </summary>
	protected static bool Until(System.Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds; t += Host.FrameTime)
		{
			if (condition()) return true;
			Runtime.Step(Host.FrameTime);
		}
		return condition();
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
