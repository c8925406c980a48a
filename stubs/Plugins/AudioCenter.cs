// Stand-in for Android Native Audio's AudioCenter: loaded sound effects and how often each was
// played; no sound. sounds and plays are the host's part.
using System.Collections.Generic;
using UnityEngine;

public class AudioCenter : MonoBehaviour
{
	public static readonly Dictionary<int, string> sounds = new Dictionary<int, string>();
	public static readonly Dictionary<string, int> plays = new Dictionary<string, int>();
	static int nextID;

	public static int loadSound(string sound)
	{
		int id = nextID++;
		sounds[id] = sound;
		return id;
	}

	public static void playSound(int soundID)
	{
		string sound;
		if (!sounds.TryGetValue(soundID, out sound)) return;
		int count;
		plays.TryGetValue(sound, out count);
		plays[sound] = count + 1;
	}

	public static void unloadSound(int soundID) { sounds.Remove(soundID); }
}
