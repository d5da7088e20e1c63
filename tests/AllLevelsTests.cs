using UnityEngine;
using Xunit;

namespace Tests
{
	public class AllLevelsTests
	{
		[Fact]
		public void EveryLevelOfTheMapIsBuiltAndPlayable()
		{
			Play.Start(saved: new[] { "activelevel100=1", "totalstar100=1" });
			Assert.Contains(", 99 locked, 100* [100]", Play.Do("press play", "wait 1"));
			for (int n = 1; n <= 100; n++)
			{
				GridManager.LEVEL_SELECTED = n;
				UnityEngine.SceneManagement.SceneManager.LoadScene(3);
				string screen = Play.Do("wait 1.2");
				Assert.Contains("level " + n + ": score 0", screen);
				Assert.False(Play.Grid.CheckCreateMatched(), "level " + n + " starts with a match");
				Assert.False(Play.Grid.CheckNoMoveMatched(), "level " + n + " starts with no move");
				Assert.True(Play.Manager.limitmove || Play.Manager.limittime);
				// A cherry is collected on row 0 only: every column of a cherry level must reach it.
				if (Play.Manager.allrequire[9])
					for (int x = 0; x < Play.Grid.GridWidth; x++) Assert.True(Play.Grid.MapLevel[x, 0] == 1 || Play.Grid.MapLevel[x, 0] > 3, "level " + n + " column " + x);
			}
		}

		// Wins level n with the given stars: its goals done, no moves left, the score at the stars' mark.
		static int Win(int n, int stars)
		{
			Play.Level(n, saved: "totalcoin=0");
			return Finish(stars);
		}

		// Plays the level shown from its start menu to a win with the given stars.
		static int Finish(int stars)
		{
			Play.Do("press startplay", "wait 1.5");
			if (Play.Manager.Owlgameobject.activeSelf) Play.Do("press skiptut", "wait 1");
			LevelManager m = Play.Manager;
			for (int i = 0; i < 12; i++) m.totalrequireoption[i] = 0;
			m.Score = new[] { m.score1Star, m.score2Star, m.score3Star }[stars - 1];
			m.MovesCountDown = 0;
			// Time running out checks the level by itself.
			if (m.limittime) m.TimesCountDown = 0;
			else m.CheckLevelStatus();
			Play.Do("wait 3");
			Assert.True(m.menuComplete.activeSelf);
			return Play.Find<GameManager2>().Coin;
		}

		[Theory]
		[InlineData(20, 1, 1)]
		[InlineData(21, 2, 3)]
		[InlineData(70, 3, 5)]
		[InlineData(71, 1, 2)]
		[InlineData(100, 3, 8)]
		public void WinCoinsFollowTheLevelBand(int level, int stars, int coins)
		{
			Assert.Equal(coins, Win(level, stars));
		}

		[Fact]
		public void WinningTheLastLevelUnlocksNothingFurther()
		{
			Win(100, 2);
			Assert.Equal(100, GridManager.LEVEL_SELECTED);
			Assert.False(PlayerPrefs.HasKey("activelevel101"));
			Assert.False(MapManager.unlocknewlevel);
			Assert.Equal(2, PlayerPrefs.GetInt("totalstar100"));
			Assert.Contains("currentleveltxt=LEVEL 100", Play.Do("press replay", "wait 1.5"));
			// A replay won with fewer stars keeps the best.
			Finish(1);
			Assert.Equal(2, PlayerPrefs.GetInt("totalstar100"));
		}
	}
}
