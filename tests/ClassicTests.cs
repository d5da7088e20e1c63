/*
 * These tests cover the classic game: the home menu, free play, marathon levels, the top-ten
 * tables, purchases and ads. Each test starts from saved "key=value" PlayerPrefs entries, sends
 * presses, keys and waits through Play, then checks the screen text, the printed log, the
 * PlayerPrefs and the GameManager state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ClassicTests
	{
		/// <summary>
		/// Free play loads scene 1 and marathon loads scene 2. Seed 1 and the online flag are the
		/// defaults. The extra 1.2 s lets the board settle before the manager is returned.
		/// </summary>
		static GameManager Mode(string mode, int seed = 1, params string[] saved)
		{
			Play.Start("classic", seed, true, saved);
			Play.Do("press play", "press " + mode, "wait 0.5");
			Assert.Equal(mode == "free" ? 1 : 2, Engine.CurrentScene);
			Play.Do("wait 1.2");
			return Play.Find<GameManager>();
		}

		[Fact]
		public void HomeSelectsModesShowsRanksTogglesSoundAndSellsNoAdsUnpaid()
		{
			string screen = Play.Start("classic", saved: new[] { "rank0=900", "rank1=500", "rankm0=1200" });
			Assert.Contains("panels: menuSelect", Play.Do("press play"));
			Assert.DoesNotContain("menuSelect", Play.Do("press closeselect"));
			screen = Play.Do("press rank");
			Assert.Contains("panels: menuRank, rankfree", screen);
			Assert.Contains("rank_score0=900; rank_score1=500", screen);
			Assert.Contains("rankmarathon", Play.Do("press tabmarathon"));
			// The marathon table prints scores with a thousands separator, so 1200 shows as 1,200.
			Assert.Contains("rank_score_marathon0=1,200", Player.Host.Show());
			Assert.Contains("music playing", screen);
			Assert.Contains("music off", Play.Do("press ok_rank", "press music"));
			Play.Do("press sound", "press noads");
			Assert.True(Play.Printed("store: purchase com.puzzle.iap.remove_ads unpaid"));
			Assert.Contains("noads", Player.Host.Show());
			Assert.Contains("panels: off_music, off_sound", Play.Restart("classic"));
		}

		[Fact]
		public void APaidRemoveAdsPurchaseHidesTheButtonForGood()
		{
			Play.Start("classic");
			// This makes the stub's next purchase succeed. Elsewhere purchases print "unpaid" and
			// grant nothing.
			UnityEngine.Purchasing.UnityPurchasing.NextPurchasePaid = true;
			// Only the last "buttons" line is read, which is the state after the press.
			Assert.DoesNotContain("noads", Play.Do("press noads").Split('\n').Last(l => l.StartsWith("buttons")));
			Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
			Assert.DoesNotContain("noads", Play.Restart("classic").Split('\n').Last(l => l.StartsWith("buttons")));
		}

		[Fact]
		public void EscapeOnHomeAsksForARatingThenQuits()
		{
			Play.Start("classic");
			Assert.Contains("menuRate", Play.Do("key escape"));
			Play.Do("press okrate");
			Assert.Equal(1, PlayerPrefs.GetInt("israte"));
			Play.Do("press play", "key escape");
			Assert.False(Play.Find<ButtonClick>().menuSelect.activeSelf);
			Play.Do("key escape");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void FreePlayScoresWithoutAClockAndQuitEntersTheTopTen()
		{
			// The first move's score falls between 90000 and 20, so it takes rank1 and pushes 20
			// down to rank2.
			GameManager manager = Mode("free", saved: new[] { "rank0=90000", "rank1=20" });
			Play.Do(Play.Move(), "wait 2");
			Assert.True(manager.Score > 0);
			Assert.Equal(manager.Score.ToString(), manager.Score_text.text);
			Play.Do("wait 4");
			Assert.True(Play.Printed("ads: banner YOUR_AD_UNIT_ID SmartBanner at Bottom"));
			Play.Do("press pause", "wait 0.5");
			Assert.Equal(0f, Time.timeScale);
			Play.Do("press closepause", "press pause", "press restart", "press no_restart");
			Assert.Equal(1f, Time.timeScale);
			int score = manager.Score;
			Assert.Contains("== loading", Play.Do("press pause", "press quit", "press yes_quit"));
			Assert.Contains("== home", Play.Do("wait 0.1"));
			Assert.Equal(score, PlayerPrefs.GetInt("rank1"));
			Assert.Equal(20, PlayerPrefs.GetInt("rank2"));
		}

		[Theory]
		[InlineData(700, "1000,900,800,700,600,500,400,300,200,100")]
		[InlineData(50, "1000,900,800,700,600,500,400,300,200,100")]
		[InlineData(1001, "1001,1000,900,800,700,600,500,400,300,200")]
		[InlineData(150, "1000,900,800,700,600,500,400,300,200,150")]
		public void TheTopTenTakesANewScoreInItsPlaceOnceAndDropsTheLast(int score, string table)
		{
			Mode("free", saved: Enumerable.Range(0, 10).Select(i => "rank" + i + "=" + (1000 - 100 * i)).ToArray());
			Play.Do("press pause", "press quit");
			// This is set after "quit" and before "yes_quit", so the recorded score is the row's
			// own.
			GameManager.Score_temp = score;
			Play.Do("press yes_quit", "wait 0.1");
			Assert.Equal(table, string.Join(",", Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("rank" + i))));
		}

		[Fact]
		public void MarathonLevelIsClearedWithATimeBonusAndTheNextLevelFollows()
		{
			GameManager manager = Mode("marathon");
			Assert.Equal("01", manager.minute_text.text);
			Play.Do(Play.Move(), "wait 2.1");
			Assert.True(GameManager.startcountdown);
			Assert.Equal("58", manager.seconds_text.text);
			int scored = manager.Score;
			// The first level needs 300 points. Reaching it stops the clock.
			Play.PlayUntil(() => manager.Score >= 300, 40);
			Play.Do("wait 1");
			Assert.False(GameManager.startcountdown);
			Play.PlayUntil(() => manager.MenuNextLevel.activeSelf, 5);
			Assert.Equal("Level 2", manager.nextlevel_text.text);
			// The bound is the 300 target plus a time bonus of 10 × 30.
			Assert.True(manager.Score >= 300 + 10 * 30);
			Play.Do("press nextlevel", "wait 0.1");
			Assert.False(manager.MenuNextLevel.activeSelf);
			// Level 2 needs 450, and its clock starts again.
			Assert.Equal("450", manager.require_score_text.text);
			Assert.Equal("59", manager.seconds_text.text);
			Play.Do("wait 1.5");
			Assert.Equal(0, Play.Grid.Grid.Cast<GridManager.Tile>().Count(t => t.TileType == -1));
		}

		[Fact]
		public void MarathonRunOutOfTimeIsGameOverAndRecorded()
		{
			// The run's score takes rankm0 and the saved 5 moves to rankm1.
			GameManager manager = Mode("marathon", saved: "rankm0=5");
			Play.Do(Play.Move(), "wait 2");
			int score = manager.Score;
			Assert.Contains("warning sound playing", Play.Do("wait 55"));
			Play.Do("wait 5");
			Assert.True(manager.MenuGameOver.activeSelf);
			Assert.Equal(score.ToString(), manager.gameoverscore_text.text);
			Assert.Equal(score, PlayerPrefs.GetInt("rankm0"));
			Assert.Equal(5, PlayerPrefs.GetInt("rankm1"));
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newInter()"));
			Assert.Contains("== loading", Play.Do("press tryagain"));
			Assert.Contains("== marathon", Play.Do("wait 0.1"));
		}

		[Fact]
		public void AfterTheTwentiethLevelTheYouWinMenuShows()
		{
			GameManager manager = Mode("marathon");
			// poscurrentlevel 19 is the last of twenty levels counting from 0. With it set,
			// shownextlevel brings up the win menu instead of the next-level menu.
			typeof(GameManager).GetField("poscurrentlevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, 19);
			GameManager.shownextlevel = true;
			Play.Do("wait 0.1");
			Assert.True(manager.MenuYouWin.activeSelf);
			Assert.False(manager.MenuNextLevel.activeSelf);
		}

		[Fact]
		public void EscapeInAGamePausesAndAdsStayOffOnceRemoved()
		{
			// With removeads saved as 1, no banner is ever requested.
			Mode("free", saved: "removeads=1");
			Assert.Contains("menuPause", Play.Do("key escape", "wait 0.5"));
			Assert.Equal(0f, Time.timeScale);
			Play.Do("press home", "wait 0.1");
			Assert.Equal(0, Engine.CurrentScene);
			Assert.False(Play.Printed("ads: banner YOUR_AD_UNIT_ID SmartBanner at Bottom"));
		}
	}
}
