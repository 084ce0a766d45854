/*
 * Checks start-up: the logo state after 1 second, then the level choice after 4, the start-up log
 * entries, rate-us enabled, and levels 1 to 4 open with every later level locked.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void GameWakesShowsTheLogoThenTheLevelChoiceWithFourLevelsOpen()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 1");
			Assert.IsType<LogoState>(run.State);
			run.Do("wait 3", "look");
			Assert.IsType<ChooseLevelState>(run.State);
			string log = run.Log.ToString();
			Assert.True(UserPref.Instance.rateUsShow);
			Assert.Contains("Start game", log);
			Assert.Contains("OnSoomlaStoreInitialized", log);
			Assert.Contains("ANALYTICS StartSession", log);
			Assert.Contains("Init UnityAds", log);
			Assert.Contains("ChooseLevelContent", log);
			for (int level = 1; level <= Scene.LevelCount; level++)
			{
				Assert.Equal(level > 4, GameRun.Locked(level));
			}
			Assert.Contains("Level5 (3, 0) [Level5, grey]", log);
		}
	}
}
