using Xunit;

public class SaveGameTests : GameTest
{
	[Fact]
	public void LivesStayBetweenZeroAndTheLimit()
	{
		Assert.Equal(GlobalDefine.DEFAULT_LIFE_COUNT, SaveGame.GetLifeCount());
		for (int i = 0; i < 10; i++)
			SaveGame.IncLifeCount(GlobalDefine.SHOW_ADS_REWARD_LIFE_COUNT);
		Assert.Equal(GlobalDefine.LIMIT_LIFE_COUNT, SaveGame.GetLifeCount());

		SaveGame.DecLifeCount(GlobalDefine.LIMIT_LIFE_COUNT + 5);
		Assert.Equal(0, SaveGame.GetLifeCount());
		SaveGame.DecLifeCount(1);
		Assert.Equal(0, SaveGame.GetLifeCount());
	}
}
