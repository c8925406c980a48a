/*
 * Opening Main sets the life sprite, starts the music and runs the achievement check. Removing ads
 * changes the life sprite, and loading Home again keeps the same single PopupManager with its quit
 * popup.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void OpeningMainKeepsOneServicesObjectAndStartsTheMusic()
	{
		Host.Start();
		PopupManager services = Singleton.GetPopupManager();
		UISprite life = GameObject.Find("Life").GetComponent<UISprite>();
		Assert.Equal("home_life01", life.spriteName);
		Assert.True(Music().playing);
		Assert.True(Singleton.checkAchievement.achievementChecked);
		Assert.Null(GameObject.Find("LoadAchievement"));

		SaveGame.SetRemoveAds();
		Host.Wait(0.1f);
		Assert.Equal("home_life03", life.spriteName);

		StageLoader.LoadHome();
		Host.Wait(0.2f);
		Assert.Single(Object.FindObjectsOfType<PopupManager>());
		Assert.Same(services, Singleton.GetPopupManager());
		Assert.Null(GameObject.Find("LoadAchievement"));
		Assert.NotNull(Singleton.GetPopupManager().quitPopup);
	}
}
