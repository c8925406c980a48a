// Stand-in for UnityEngine.MonoBehaviour: a script, with coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine up to its first yield now, then on later frames.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.Invoke(this, methodName, time, repeatRate); }
	}
}
