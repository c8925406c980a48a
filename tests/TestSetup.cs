using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save and an empty engine.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Runtime.Reset();
		string file = Path.Combine(Path.GetTempPath(), "playerprefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
		PlayerPrefs.UseFile(file);
	}
}
