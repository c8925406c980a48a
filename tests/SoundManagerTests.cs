/*
 * Pauses and plays the background music through SoundManager and checks that it stays silent once
 * the music option is 0. It also checks that a lowered volume stays at 0.01 for the given second
 * before ramping back to 1.
 */
using Xunit;
using UnityEngine;

public class SoundManagerTests : GameTest
{
	[Fact]
	public void MusicPausesAndPlaysOnlyWhileTheMusicOptionIsOn()
	{
		Host.Start();
		SoundManager.Instance.PauseBGM();
		Assert.False(Music().playing);
		SoundManager.Instance.PlayBGM();
		Assert.True(Music().playing);

		SoundManager.Instance.PauseBGM();
		PlayerPrefs.SetInt(GlobalDefine.OPTION_BGM, 0);
		SoundManager.Instance.PlayBGM();
		Assert.False(Music().playing);
	}

	[Fact]
	public void LoweredMusicWaitsThenRampsBack()
	{
		Host.Start();
		SoundManager.Instance.PauseBGMandPlayBGM(1f);
		Assert.Equal(0.01f, Music().volume);
		Host.Wait(0.9f);
		Assert.Equal(0.01f, Music().volume);
		Host.Wait(0.35f);
		Assert.InRange(Music().volume, 0.02f, 0.99f);
		Host.Wait(0.5f);
		Assert.Equal(1f, Music().volume);
	}
}
