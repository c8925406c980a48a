// The host's part: starts the game as the engine would and turns typed commands into frames,
// clicks, taps and the back key.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Start();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Host.Command(line))
				Console.WriteLine("unknown command: " + line + " (click NAME, tap, back, wait SECONDS, online, offline, quit)");
			Console.WriteLine(Host.Status());
		}
		return 0;
	}
}
