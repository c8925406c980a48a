/*
 * Drives the game through the test host to check the decorations and checks that the host puts in
 * its scenes and prefabs. These are menu decorations that spin with game time and stop during a
 * pause, after-images and the shield following the runner, scrolling return arrows, and console
 * messages about a silenced audio listener and a grid item's index. Log captures what an action
 * writes to standard output so those messages can be asserted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The decorations and checks that the host puts in its scenes and prefabs.
public class DecorationTests : GameTest
{
	static string Log(Action action)
	{
		// Console.Out is swapped for a buffer and put back in finally, so an action that throws
		// cannot leave later tests writing into this buffer.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void MenuDecorationsSpinOnGameTimeAndStopWhilePaused()
	{
		Host.Start();
		Transform playDeco = Find("PlayDeco").transform;
		float z = playDeco.rotation.eulerAngles.z;
		Host.Wait(1f);
		// The decoration turns 45 degrees per second of game time, and eulerAngles.z stays in
		// 0..360, hence the % 360: a start of 340 expects 25 after one second, compared to whole
		// degrees.
		Assert.Equal((z + 45f) % 360f, playDeco.rotation.eulerAngles.z, 0);

		Host.Click("Stage");
		Host.Wait(0.1f);
		Transform stageDeco = Find("CurrentStageDeco(Clone)").transform;
		TimeManager.Instance.pause = true;
		z = stageDeco.rotation.eulerAngles.z;
		Host.Wait(0.5f);
		Assert.Equal(z, stageDeco.rotation.eulerAngles.z, 2);
		TimeManager.Instance.pause = false;
		Host.Wait(0.5f);
		Assert.Equal((z + 45f) % 360f, stageDeco.rotation.eulerAngles.z, 0);
	}

	[Fact]
	public void AfterImagesAndTheShieldFollowTheRunner()
	{
		Stage stage = OpenStage();
		Host.Tap();
		stage.UseProtect();
		Host.Wait(0.5f);
		Transform tex = Runner().GetComponentInChildren<UITexture>().transform;
		Assert.Equal(tex.position, Find("Shield(Clone)").transform.position);

		AfterImage clone = Find("PlayerClone(Clone)").GetComponent<AfterImage>();
		UITexture[] images = clone.GetComponentsInChildren<UITexture>();
		Assert.NotEmpty(images);
		Assert.All(images, image => Assert.Equal(tex.position.y, image.transform.parent.position.y, 3));
		Assert.All(images, image => Assert.True(image.color.a < 0.6f));
	}

	[Fact]
	public void ReturnArrowsScroll()
	{
		Board board = OpenStage("stg_002").GetBoard(0, 0);
		UITexture arrows = board.GetReturn(6, 5)[0].GetComponentInChildren<UITexture>();
		float x = arrows.uvRect.x;
		Host.Wait(0.1f);
		// The arrows scroll by -1 per second, so 0.1 s lowers uvRect.x by 0.1; within 1.1 s it
		// must wrap back above its start, and it stays in -1..0.
		Assert.Equal(x - 0.1f, arrows.uvRect.x, 3);
		Assert.True(Until(() => arrows.uvRect.x > x, 1.1f));
		Assert.InRange(arrows.uvRect.x, -1f, 0f);
	}

	[Fact]
	public void TheListenerCheckLogsAQuietListenerAndTheGridItemItsIndex()
	{
		Host.Start();
		Assert.DoesNotContain("audio listener", Log(() => Host.Wait(0.1f)));
		AudioListener.volume = 0f;
		AudioListener.pause = true;
		string log = Log(() => Host.Wait(0.1f));
		Assert.Contains("audio listener volume is 0", log);
		Assert.Contains("audio listener is paused", log);

		GridItem item = new GameObject("GridItem").AddComponent<GridItem>();
		Assert.Equal("7", Log(() => item.UpdatePackItem(7)).Trim());
	}
}
