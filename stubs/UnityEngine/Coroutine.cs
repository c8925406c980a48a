// Stand-in for UnityEngine.Coroutine, YieldInstruction and WaitForSeconds: routines that the
// engine resumes frame by frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float resumeTime;
		internal Coroutine waitFor;
		internal int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready(float time)
		{
			if (waitFor != null && !waitFor.done) return false;
			return time >= resumeTime;
		}

		/// <summary>
		/// Runs until the next yield: null waits a frame, WaitForSeconds waits game time, a
		/// nested routine runs in place, a Coroutine is waited for.
		/// </summary>
		internal void Step(int frame, float time)
		{
			lastFrame = frame;
			waitFor = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					resumeTime = time + ((WaitForSeconds)current).seconds;
				else if (current is Coroutine)
					waitFor = (Coroutine)current;
				return;
			}
		}
	}
}
