// Stand-in for NGUI's EventDelegate: a callback in a list, run once or every time.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;
	public bool oneShot;

	public EventDelegate(Callback callback) { this.callback = callback; }

	/// <summary>
	/// Adds the callback unless the list holds it already.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list)
		{
			if (d.callback == callback)
			{
				d.oneShot = oneShot;
				return d;
			}
		}
		EventDelegate added = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(added);
		return added;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.oneShot) list.Remove(d);
			if (d.callback != null) d.callback();
		}
	}
}
