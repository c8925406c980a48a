// Stand-in for Android Native Audio's ANAMusic: each loaded music clip keeps its state (playing,
// looping, volume, playing in background); no sound is played. clips is the host's part.
using System;
using System.Collections.Generic;

public static class ANAMusic
{
	public class Clip
	{
		public string path;
		public bool playing;
		public bool looping;
		public bool playInBackground;
		public float volume = 1f;
	}

	public static readonly Dictionary<int, Clip> clips = new Dictionary<int, Clip>();
	static int nextID;

	/// <summary>
	/// Loads the clip and calls back with its id.
	/// </summary>
	public static int load(string audioFile, bool usePersistentDataPath, bool loadAsync, Action<int> loadedCallback)
	{
		int id = nextID++;
		clips[id] = new Clip { path = audioFile };
		if (loadedCallback != null) loadedCallback(id);
		return id;
	}

	public static bool isPlaying(int musicID) { return clips.ContainsKey(musicID) && clips[musicID].playing; }

	public static void play(int musicID)
	{
		if (clips.ContainsKey(musicID)) clips[musicID].playing = true;
	}

	public static void pause(int musicID)
	{
		if (clips.ContainsKey(musicID)) clips[musicID].playing = false;
	}

	public static void release(int musicID) { clips.Remove(musicID); }

	public static void setLooping(int musicID, bool looping)
	{
		if (clips.ContainsKey(musicID)) clips[musicID].looping = looping;
	}

	public static void setPlayInBackground(int musicID, bool playInBackground)
	{
		if (clips.ContainsKey(musicID)) clips[musicID].playInBackground = playInBackground;
	}

	/// <summary>
	/// Sets the left volume, and the right one too when it is negative.
	/// </summary>
	public static void setVolume(int musicID, float leftVolume, float rightVolume)
	{
		if (clips.ContainsKey(musicID)) clips[musicID].volume = leftVolume;
	}
}
