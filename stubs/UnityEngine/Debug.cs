// Stand-in for UnityEngine.Debug: the log goes to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
