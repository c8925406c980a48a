// Stand-in for UnityEngine.Input and KeyCode: keys pressed during the current frame.
// PressKey is the host's part.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// The host's part: the key counts as pressed during the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) { down.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void EndFrame() { down.Clear(); }
	}
}
