/*
 * Stores per-stage progress, scores, lives and option flags in PlayerPrefs through static helpers,
 * and reports progress to SocialAPI. Clear values are 0 (not cleared), 1 (cleared) or 2 (perfect),
 * and the leaderboard score and achievements are both derived from GetClear alone. The static
 * allClear switch overrides storage: the setters for clear, score and lives do nothing and their
 * getters return fixed values. lstSave is a cache filled only by ReloadSaveGame, so SetClear does
 * not change it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveGame : MonoBehaviour
{
	/// <summary>
	/// When true, clear and score reads return 2 and life reads return 10, while SetClear, SetScore
	/// and life changes are skipped; the current stage, ads and review flags are unaffected.
	/// </summary>
	static public bool allClear = false;

	/// <summary>
	/// Copies GetClear for every stage into lstSave, growing the list on first use and overwriting
	/// entries on later calls; entries past STAGE_COUNT are left as they are.
	/// </summary>
	static public void ReloadSaveGame()
	{
		if (lstSave == null)
		{
			lstSave = new List<int>();
		}

		for (int i = 0; i < GlobalDefine.STAGE_COUNT; ++i)
		{
			int clear = GetClear(i);
			if (lstSave.Count <= i)
			{
				lstSave.Add(clear);
			}
			else
			{
				lstSave[i] = clear;
			}
		}
	}

	static public void SetClear(int stageIndex, int clear)
	{
		if (allClear)
		{
			return;
		}

		// The key is built from the stage index, so each stage has its own PlayerPrefs entry.
		string stageStr = string.Format(GlobalDefine.STAGE_FORMAT, stageIndex);
		PlayerPrefs.SetInt(stageStr, clear);
	}

	static public int GetClear(int stageIndex)
	{
		if (allClear)
		{
			return 2;
		}

		string stageStr = string.Format(GlobalDefine.STAGE_FORMAT, stageIndex);
		// Missing keys read as 0, so an unplayed stage counts as not cleared.
		return PlayerPrefs.GetInt(stageStr, 0);
	}

	static public void SetCurrentStage(int stageIndex)
	{
		PlayerPrefs.SetInt(GlobalDefine.CURRENT_STAGE_FORMAT, stageIndex);
	}

	static public int GetCurrentStage()
	{
		// Defaults to stage 0 when nothing has been saved.
		return PlayerPrefs.GetInt(GlobalDefine.CURRENT_STAGE_FORMAT, 0);
	}

	static public void SetScore(int stageIndex, int score)
	{
		if (allClear)
		{
			return;
		}

		string scoreStr = string.Format(GlobalDefine.STAGE_SCORE_FORMAT, stageIndex);
		// Keeps the lower of the stored and new score, except that a stored 0 means no score yet
		// and is replaced; e.g. stored 0 and new 7 gives 7, then new 9 keeps 7, then new 4 gives
		// 4.
		int oldScore = GetScore(stageIndex);
		int bestScore = Mathf.Min(oldScore, score);
		if (oldScore == 0) bestScore = score;
		PlayerPrefs.SetInt(scoreStr, bestScore);
	}

	static public int GetScore(int stageIndex)
	{
		if (allClear)
		{
			return 2;
		}

		string scoreStr = string.Format(GlobalDefine.STAGE_SCORE_FORMAT, stageIndex);
		return PlayerPrefs.GetInt(scoreStr, 0);
	}

	static public int GetLeaderBoardScore()
	{
		// Each cleared stage adds 10 and each perfect stage 20; e.g. three clears and two perfects
		// give 3 * 10 + 2 * 20 = 70.
		int score = 0;
		for (int i = 0; i < GlobalDefine.STAGE_COUNT; ++i)
		{
			if (SaveGame.GetClear(i) == 1)
			{
				score += 10;
			}
			else if (SaveGame.GetClear(i) == 2)
			{
				score += 20;
			}
		}

		return score;
	}

	//보드점수보내기..
	static public void SendLeaderBoard()
	{
		int score = SaveGame.GetLeaderBoardScore();

		Debug.Log("Score: " + score.ToString());

		SocialAPI.SendBoardScore(score);
	}

	//업적전송....
	static public void SendAchievement()
	{
		int clearCount = 0;
		int perfectCount = 0;

		//클리어 카운트, perfect카운트 체크...
		for (int i = 0; i < GlobalDefine.STAGE_COUNT; ++i)
		{
			if (SaveGame.GetClear(i) > 0)
			{
				clearCount++;
			}

			if (SaveGame.GetClear(i) == 2)
			{
				perfectCount++;
			}
		}

		Debug.Log("Clear Count: " + clearCount.ToString());
		Debug.Log("Perfect Count: " + perfectCount.ToString());

		//클리어 업적....
		if (clearCount >= 10)
		{
			Debug.Log("Archievenemt: achievement_stage_10_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_10_CLEAR");
		}

		if (clearCount >= 20)
		{
			Debug.Log("Archievenemt: achievement_stage_20_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_20_CLEAR");
		}

		if (clearCount >= 30)
		{
			Debug.Log("Archievenemt: achievement_stage_30_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_30_CLEAR");
		}

		if (clearCount >= 40)
		{
			Debug.Log("Archievenemt: achievement_stage_40_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_40_CLEAR");
		}

		if (clearCount >= 50)
		{
			Debug.Log("Archievenemt: achievement_stage_50_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_50_CLEAR");
		}

		if (clearCount >= 60)
		{
			Debug.Log("Archievenemt: achievement_stage_60_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_60_CLEAR");
		}

		if (clearCount >= 70)
		{
			Debug.Log("Archievenemt: achievement_stage_70_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_70_CLEAR");
		}

		if (clearCount >= 80)
		{
			Debug.Log("Archievenemt: achievement_stage_80_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_80_CLEAR");
		}

		if (clearCount >= 90)
		{
			Debug.Log("Archievenemt: achievement_stage_90_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_90_CLEAR");

		}

		if (clearCount >= 100)
		{
			Debug.Log("Archievenemt: achievement_stage_100_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_100_CLEAR");
		}

		if (clearCount >= 110)
		{
			Debug.Log("Archievenemt: achievement_stage_110_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_110_CLEAR");
		}

		if (clearCount >= 120)
		{
			Debug.Log("Archievenemt: achievement_stage_120_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_120_CLEAR");
		}

		//122스테이지 클리어 업적....
		if (clearCount >= 122)
		{
			Debug.Log("Archievenemt: achievement_stage_122_clear");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_STAGE_122_CLEAR");
		}



		//Perfect 업적....
		if (perfectCount >= 5)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter1");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_1");
		}

		if (perfectCount >= 10)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter2");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_2");
		}

		if (perfectCount >= 20)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter3");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_3");
		}

		if (perfectCount >= 30)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter4");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_4");
		}

		if (perfectCount >= 50)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter5");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_5");
		}

		if (perfectCount >= 70)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter6");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_6");
		}

		if (perfectCount >= 90)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter7");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_7");
		}

		if (perfectCount >= 110)
		{
			Debug.Log("Archievenemt: achievement_acorn_collecter8");
			SocialAPI.SendAchievementComplete("ACHIEVEMENT_ID_ACORN_COLLECTER_8");
		}
	}

	static public int GetLifeCount()
	{
		// Returns 10 under allClear, the stored count (default DEFAULT_LIFE_COUNT) while ads are
		// not removed, and -1 once ads are removed; that -1 keeps IncLifeCount and DecLifeCount
		// from writing.
		if (allClear)
		{
			return 10;
		}

		bool remove = SaveGame.GetRemoveAds();
		if (!remove)
		{
			return PlayerPrefs.GetInt(GlobalDefine.LIFE_COUNT, GlobalDefine.DEFAULT_LIFE_COUNT);
		}

		return -1;
	}

	static public void IncLifeCount(int increase)
	{
		if (allClear)
		{
			return;
		}

		int count = GetLifeCount();
		// Skipped for the -1 result; otherwise the sum is capped at LIMIT_LIFE_COUNT.
		if (count >= 0)
		{
			count += increase;
			count = Mathf.Min(count, GlobalDefine.LIMIT_LIFE_COUNT);
			PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, count);
		}
	}

	static public void DecLifeCount(int decrease)
	{
		if (allClear)
		{
			return;
		}

		int count = GetLifeCount();
		// A count of 0 or -1 is left unchanged; otherwise it drops but not below 0, e.g. 2 minus 3
		// stores 0.
		if (count > 0)
		{
			count -= decrease;
			count = Mathf.Max(count, 0);
			PlayerPrefs.SetInt(GlobalDefine.LIFE_COUNT, count);
		}
	}

	static public bool GetRemoveAds()
	{
		// Any stored value above 0 counts as set; SetRemoveAds writes 1 and nothing in this class
		// resets it.
		int remove = PlayerPrefs.GetInt(GlobalDefine.REMOVE_ADS, 0);
		return remove > 0;
	}

	static public void SetRemoveAds()
	{
		PlayerPrefs.SetInt(GlobalDefine.REMOVE_ADS, 1);
	}


	/// <summary>
	/// The review flags follow the same pattern: default 0, set to 1 and never reset here.
	/// </summary>
	static public bool GetReviewOK()
	{
		int ok = PlayerPrefs.GetInt(GlobalDefine.REVIEW_OK, 0);
		return ok > 0;
	}

	static public void SetReviewOK()
	{
		PlayerPrefs.SetInt(GlobalDefine.REVIEW_OK, 1);
	}

	static public bool GetReviewCancel()
	{
		int cancel = PlayerPrefs.GetInt(GlobalDefine.REVIEW_CANCEL, 0);
		return cancel > 0;
	}

	static public void SetReviewCancel()
	{
		PlayerPrefs.SetInt(GlobalDefine.REVIEW_CANCEL, 1);
	}

	/// <summary>
	/// Stage clear values indexed by stage, null until ReloadSaveGame runs.
	/// </summary>
	static public List<int> lstSave;
}
