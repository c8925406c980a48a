/*
 * Plays effect sounds through AudioCenter and a looping background track through ANAMusic, each
 * gated by an option flag in PlayerPrefs that defaults to on. Init does the setup once and ignores
 * later calls: it registers each sound listed in the sound table, then starts an asynchronous
 * track load whose Loaded callback begins playback. PauseBGMandPlayBGM drops the track volume, and
 * Update with the PauseAndPlay coroutine restores it after a wait and a short fade.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : ISingleton<SoundManager>
{
	void Awake()
	{
		gameObject.AddComponent<AudioCenter>();
	}

	public void Init()
	{
		if (init) return;

		bool result = LoadSoundTable();
		if (result == false)
		{
			Debug.Log("sound table load error");
			return;
		}

		string path = "Resources/Sounds/" + bgmName + ".ogg";
		// Loading is asynchronous; bgmID stays -1 and isBGMLoaded false until Loaded runs, so play
		// and pause calls before then only change flags.
		ANAMusic.load(path, false, true, Loaded);

		effectAudioSource = gameObject.AddComponent<AudioSource>();

		init = true;
	}

	void Loaded(int musicID)
	{
		bgmID = musicID;
		isBGMLoaded = true;

		ANAMusic.setLooping(bgmID, true);
		ANAMusic.setPlayInBackground(bgmID, true);

		PlayBGM();
	}

	bool LoadSoundTable()
	{
		string path = "Tables/" + "sound table";
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		MemoryStream memoryStream = new MemoryStream(textAsset.bytes);
		StreamReader reader = new StreamReader(memoryStream);

		while (reader.EndOfStream == false)
		{
			string line = reader.ReadLine();
			// Quotes are stripped and the first line with more than one comma-separated field ends
			// the read; each entry is keyed by its file name without extension, so a duplicate
			// name makes Dictionary.Add throw.
			line = line.Replace("\"", string.Empty);
			string[] splitStr = line.Split(',');
			if (splitStr.Length != 1)
			{
				break;
			}

			path = Path.GetFileNameWithoutExtension(splitStr[0]);

			int audioID = AudioCenter.loadSound(path);
			lstSound.Add(path, audioID);
		}
		reader.Close();
		memoryStream.Close();

		Resources.UnloadAsset(textAsset);

		return true;
	}

	public void PlayBGM()
	{
		int bgm = PlayerPrefs.GetInt(GlobalDefine.OPTION_BGM, 1);

		if (bgm > 0)
		{
			// While a PauseBGMandPlayBGM wait is pending, this call does nothing.
			if (pauseAndPlay == false)
			{
				Debug.Log("BGM Play");
				if (bgmID >= 0 && isBGMLoaded && ANAMusic.isPlaying(bgmID) == false)
				{
					ANAMusic.play(bgmID);
				}
				// Set even when the track is not loaded yet, so PauseBGM can still record a pause
				// before Loaded runs.
				isBGMPlay = true;
			}
		}
	}

	public void PauseBGM()
	{
		if (isBGMPlay)
		{
			Debug.Log("BGM Paused");
			if (bgmID >= 0 && isBGMLoaded && ANAMusic.isPlaying(bgmID) == true)
			{
				ANAMusic.pause(bgmID);
			}
			isBGMPlay = false;
		}
	}

	public void PauseBGMandPlayBGM(float _waitTime)
	{
		//bgmID가 유효하고 재생중이라도
		//BGM이 꺼져있다면, 플레이 하지 않는다.
		int bgm = PlayerPrefs.GetInt(GlobalDefine.OPTION_BGM, 1);

		// Keeps the track running at bgmMinVolumeWhenEndGame (0.01) and arms the wait; when the
		// option is off nothing changes.
		if (bgm > 0)
		{
			bgmWaitTime = _waitTime;
			pauseAndPlay = true;
			resume = true;
			waiting = true;

			ANAMusic.setVolume(bgmID, bgmMinVolumeWhenEndGame, -1.0f);
		}
	}

	public void PlaySound(string soundName)
	{
		int sound = PlayerPrefs.GetInt(GlobalDefine.OPTION_SOUND, 1);
		if (sound == 0)
		{
			return;
		}

		if (lstSound.ContainsKey(soundName))
		{
			int audioID = lstSound[soundName];
			AudioCenter.playSound(audioID);
		}
	}

	void Update()
	{
		// The coroutine clears waiting before its first yield, so each request starts it only
		// once.
		if (pauseAndPlay && waiting)
		{
			StartCoroutine(PauseAndPlay());
		}

		// Fades from 0.01 to full volume over bgmResumeTime; e.g. at 0.25 s lerp is 0.5 and volume
		// is 0.01 + 0.99 * 0.5 = 0.505.
		if (resume && pauseAndPlay == false)
		{
			currTime += Time.deltaTime;

			float lerp = 0.0f;
			if (currTime > bgmResumeTime)
			{
				currTime = 0.0f;
				lerp = 1.0f;

				resume = false;
			}
			else
			{
				lerp = currTime / bgmResumeTime;
			}

			float volume = bgmMinVolumeWhenEndGame + (1.0f - bgmMinVolumeWhenEndGame) * lerp;
			ANAMusic.setVolume(bgmID, volume, -1.0f);
		}
	}

	IEnumerator PauseAndPlay()
	{
		waiting = false;

		yield return new WaitForSeconds(bgmWaitTime);

		if (pauseAndPlay)
		{
			pauseAndPlay = false;
		}
	}

	void OnDestroy()
	{
		foreach (int audioID in lstSound.Values)
		{
			AudioCenter.unloadSound(audioID);
		}

		// The track is released only if the load callback ran.
		if (bgmID >= 0 && isBGMLoaded)
		{
			ANAMusic.release(bgmID);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			PauseBGM();
		}
		else
		{
			PlayBGM();
		}
	}

	string bgmName = "BGM";

	int bgmID = -1;
	int bgmStreamID = -1;
	bool isBGMLoaded = false;

	AudioSource bgmAudioSource;

	Dictionary<string, int> lstSound = new Dictionary<string, int>();

	AudioSource effectAudioSource;

	bool isBGMPlay = false;

	float currTime = 0.0f;

	float bgmMinVolumeWhenEndGame = 0.01f;
	bool resume = false;

	//스테이지 완료, 마스코트 하기 모션중 BGM 낮추고 모션 끝나면 BGM 올리는 시간.....
	float bgmWaitTime = 0.0f;
	float bgmResumeTime = 0.5f;

	bool pauseAndPlay = false;
	bool waiting = false;
	bool init = false;
}
