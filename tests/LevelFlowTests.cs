/*
 * Drives whole levels through the Play harness and checks how each one ends and what the player
 * can do while it runs. Ready loads a level, starts play and dismisses the owl tutorial when it
 * shows, so each test begins on a live board. GoalsDone builds on Ready by zeroing level 9's three
 * goal counters, so only moves or time decide the outcome. Tests set LevelManager and GameManager2
 * fields directly, call CheckLevelStatus, script presses and waits, and then assert on menus,
 * counters, PlayerPrefs keys and printed log lines. Static state such as GameManager.isadding and
 * Time.timeScale is checked to be released once menus close.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>How a level ends, and what can be done while it runs: boosters, shop, clock, pause, tutorial.</summary>
	public class LevelFlowTests
	{
		/// <summary>
		/// The seed, the online flag and any saved entries pass straight to Play.Level, so every
		/// test can pin down randomness and connectivity.
		/// </summary>
		static LevelManager Ready(int level, int seed = 1, bool online = true, params string[] saved)
		{
			Play.Level(level, seed, online, saved);
			Play.Do("press startplay", "wait 1.5");
			// The owl is checked only after the 1.5 second wait, because the tutorial appears once
			// startplay has run; levels without one go straight through.
			if (Play.Manager.Owlgameobject.activeSelf) Play.Do("press skiptut", "wait 1");
			return Play.Manager;
		}

		// Level 9: 30 moves and 150 seconds, goals piece 3, piece 4 and a puzzle.
		static LevelManager GoalsDone(int seed = 1)
		{
			LevelManager m = Ready(9, seed);
			// Zeroing all three countdowns leaves every goal met, so the next CheckLevelStatus
			// treats the level as won rather than failed.
			m.Jewel4Countdown = 0;
			m.Jewel5Countdown = 0;
			m.PuzzleCountdown = 0;
			return m;
		}

		[Fact]
		public void LeftoverMovesBecomeLineSpecialsWorthAHundredThenTheLevelIsWon()
		{
			LevelManager m = GoalsDone();
			m.MovesCountDown = 4;
			int score = m.Score;
			m.CheckLevelStatus();
			// One move every 0.15 s.
			Play.Do("wait 0.4");
			// Moves are spent at 0.15 s and 0.30 s inside the 0.4 s wait, which leaves 2 moves and
			// adds 100 points each, so 200 in all.
			Assert.Equal(2, m.MovesCountDown);
			Assert.Equal(score + 200, m.Score);
			// The pause button stays disabled while leftover moves are being converted.
			Assert.False(m.pausebutton.interactable);
			Play.Do("wait 6");
			Assert.Equal(0, m.MovesCountDown);
			Assert.True(m.menuComplete.activeSelf);
			// The check is strictly greater than 400 because the line specials also score when
			// they fire, on top of the four converted moves.
			Assert.True(m.Score > score + 400);
		}

		[Fact]
		public void OutOfMovesWithGoalsLeftOffersAVideoOnceThenFails()
		{
			LevelManager m = Ready(9);
			m.MovesCountDown = 0;
			m.CheckLevelStatus();
			Assert.True(m.menuRewardvideo.activeSelf);
			Assert.Equal("Free +3 moves", m.RewardText.text);
			// The offer sets bonusMoves and not bonusTime, and it stops the clock while the menu
			// is open.
			Assert.True(m.bonusMoves && !m.bonusTime && m.StopTimeCountDown);
			// Declining the offer goes straight to the fail menu, the report lists all three goals
			// as uncomplete, and an interstitial call is printed.
			Play.Do("press closemenu_reward", "wait 1");
			Assert.True(m.menuFailed.activeSelf);
			Assert.Contains("goals done: uncomplete, uncomplete, uncomplete", Player.Host.Show());
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newInter()"));
		}

		[Fact]
		public void OutOfTimeOffersTwentySeconds()
		{
			LevelManager m = Ready(5);
			// With 2 seconds left, the 2.2 second wait runs the clock out and triggers the time
			// offer.
			m.TimesCountDown = 2;
			Play.Do("wait 2.2");
			Assert.True(m.menuRewardvideo.activeSelf);
			Assert.Equal("Free +20 seconds", m.RewardText.text);
			Play.Do("press watch");
			// Watching sets the clock to exactly 20 rather than adding 20, and it keeps ticking:
			// after 2.1 s it reads 18.
			Assert.Equal(20, m.TimesCountDown);
			Play.Do("wait 2.1");
			Assert.Equal(18, m.TimesCountDown);
		}

		[Fact]
		public void WatchingTheVideoGivesThreeMovesAndPlayGoesOn()
		{
			LevelManager m = Ready(2);
			m.MovesCountDown = 1;
			// The single remaining move is spent, so the status check that follows the move opens
			// the video offer.
			Play.Do(Play.Move(), "wait 2");
			Assert.True(m.menuRewardvideo.activeSelf);
			Play.Do("press watch", "wait 1");
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newVideo()"));
			Assert.Equal(3, m.MovesCountDown);
			// isadding is cleared once the reward is granted, so the next move is accepted and
			// takes the count from 3 to 2.
			Assert.False(GameManager.isadding);
			Play.Do(Play.Move(), "wait 2");
			Assert.Equal(2, m.MovesCountDown);
		}

		[Fact]
		public void OfflineTheVideoShowsTheNoConnectionMenu()
		{
			LevelManager m = Ready(2, online: false);
			m.MovesCountDown = 0;
			m.CheckLevelStatus();
			Play.Do("press watch", "wait 0.5");
			Assert.True(m.menuNoConection.activeSelf);
			// Retrying while still offline keeps the no-connection menu up; only closing it
			// returns to the reward offer.
			Play.Do("press retry_video", "wait 0.5");
			Assert.True(m.menuNoConection.activeSelf);
			Play.Do("press closemenu_noconection", "wait 0.5");
			Assert.True(m.menuRewardvideo.activeSelf && !m.menuNoConection.activeSelf);
			Play.Do("press closemenu_reward", "wait 1");
			Assert.True(m.menuFailed.activeSelf);

			// Online at the start, then the connection drops.
			m = Ready(2);
			// The connection is dropped after the level loads, which shows that reachability is
			// checked when watch is pressed.
			Application.internetReachability = NetworkReachability.NotReachable;
			m.MovesCountDown = 0;
			m.CheckLevelStatus();
			Play.Do("wait 0.5", "press watch", "wait 0.5");
			Assert.True(m.menuNoConection.activeSelf);
		}

		[Fact]
		public void AFirstWinSometimesShowsAGiftBoxWithOneBooster()
		{
			// Whether the gift box appears is random, and seed 7 fixes a run in which it does.
			LevelManager m = GoalsDone(seed: 7);
			m.MovesCountDown = 0;
			m.CheckLevelStatus();
			Play.Do("wait 1");
			Assert.True(m.menuComplete.activeSelf && m.giftbox.activeSelf);
			GameManager2 shop = Play.Find<GameManager2>();
			// The six booster counts are summed, so claiming the gift must raise exactly one of
			// them by one.
			int before = shop.BoostHorizontal + shop.BoostVertical + shop.BoostBom + shop.BoostColor + shop.Pin + shop.Hammer;
			Play.Do("press opengift", "wait 3");
			Play.Do("press claim", "wait 0.5");
			Assert.Equal(before + 1, shop.BoostHorizontal + shop.BoostVertical + shop.BoostBom + shop.BoostColor + shop.Pin + shop.Hammer);
			Assert.False(m.giftbox.activeSelf);
		}

		[Fact]
		public void ReplayFromTheWinMenuPlaysTheSameLevelAgain()
		{
			LevelManager m = GoalsDone();
			m.MovesCountDown = 0;
			m.CheckLevelStatus();
			Play.Do("wait 1");
			// After the win, LEVEL_SELECTED already points at level 10; replay must set it back to
			// 9 before reloading.
			Assert.Equal(10, GridManager.LEVEL_SELECTED);
			Assert.Contains("== level", Play.Do("press replay", "wait 1"));
			Assert.Equal(9, GridManager.LEVEL_SELECTED);
			Assert.Contains("panels: menuStart", Play.Do("wait 1"));
		}

		[Fact]
		public void BoostersTurnATappedPieceAndAreSaved()
		{
			LevelManager m = Ready(2);
			// A booster press arms the booster, and the next cell tap turns that piece into the
			// matching special.
			Play.Do("press horizontal", "cell 3 3");
			Assert.Equal(GridManager.Special.Horizontal, Play.Grid.Grid[3, 3].special);
			Play.Do("press colour", "cell 2 2");
			Assert.Equal(GridManager.Special.Color, Play.Grid.Grid[2, 2].special);
			// One use each leaves 4 in the saved keys.
			Assert.Equal(4, PlayerPrefs.GetInt("boostH"));
			Assert.Equal(4, PlayerPrefs.GetInt("boostC"));
			int score = m.Score;
			Play.Do("press hammer", "cell 5 5", "wait 1");
			Assert.True(m.Score > score);
			// After a single use the saved hammer count reaches 0, so pressing hammer again opens
			// the ShopItem panel instead.
			Assert.Equal(0, PlayerPrefs.GetInt("boostHammer"));
			Assert.Contains("panels: ShopItem", Play.Do("press hammer"));
		}

		[Fact]
		public void ThePinFixesAPuzzlePieceUntilItIsTappedAgain()
		{
			Ready(16);
			// The puzzle piece at cell (2, 3) is looked up among the scene roots before pinning,
			// so its fields can be watched.
			PuzzleData part = Engine.Roots().Select(g => g.GetComponent<PuzzleData>()).First(p => p != null && p.x == 2 && p.y == 3);
			Play.Do("press pin", "cell 2 3");
			Assert.True(part.isblock && part.pingameobject != null);
			Assert.Equal(0, PlayerPrefs.GetInt("boostPin"));
			// Tapping the pinned cell a second time releases the piece.
			Play.Do("cell 2 3");
			Assert.False(part.isblock);
		}

		[Fact]
		public void TheItemShopSellsForCoinsOrSendsToTheCoinShop()
		{
			Ready(2);
			GameManager2 shop = Play.Find<GameManager2>();
			// With no coins set, buying V1 opens the coin shop instead of the confirmation.
			Play.Do("press shopitem", "press buy_V1");
			Assert.True(shop.ShopCoin.activeSelf);
			// The purchase of 100 coins stays unpaid, so the 20 coins shown add nothing from it.
			Assert.Contains("coins: 20", Play.Do("press video", "press buy100"));
			Assert.True(Play.Printed("store: purchase iap_100coin unpaid"));
			Play.Do("press closeshopcoin", "wait 0.5");
			shop.Coin = 100;
			Play.Do("press buy_V1");
			Assert.True(shop.ConfirmBuyItem.activeSelf);
			Assert.Equal("70", shop.requireCoin.text);
			Play.Do("press okconfirm", "wait 0.5");
			// V1 costs 70, so 100 coins leave 30; the same total is saved under totalcoin and the
			// vertical count reaches 6.
			Assert.Equal(30, shop.Coin);
			Assert.Equal(6, shop.BoostVertical);
			Assert.Equal(30, PlayerPrefs.GetInt("totalcoin"));
			// Opening a confirmation and then closing the item shop must still release isadding.
			Play.Do("press buy_V1", "press closeshopitem", "wait 0.5");
			Assert.False(shop.ShopItem.activeSelf);
			Assert.False(GameManager.isadding);
		}

		[Theory]
		[InlineData("V1", 70, 1)]
		[InlineData("V3", 200, 3)]
		[InlineData("V9", 600, 9)]
		[InlineData("H1", 70, 1)]
		[InlineData("H3", 200, 3)]
		[InlineData("H9", 600, 9)]
		[InlineData("B1", 70, 1)]
		[InlineData("B3", 200, 3)]
		[InlineData("B9", 600, 9)]
		[InlineData("C1", 150, 1)]
		[InlineData("C3", 430, 3)]
		[InlineData("C9", 1300, 9)]
		[InlineData("hammer1", 250, 1)]
		[InlineData("hammer3", 700, 3)]
		[InlineData("pin1", 700, 1)]
		[InlineData("pin3", 2000, 3)]
		public void EachItemCostsThePriceItShowsAndNotACoinLess(string id, int price, int count)
		{
			Ready(2);
			GameManager2 shop = Play.Find<GameManager2>();
			int Items() => shop.BoostHorizontal + shop.BoostVertical + shop.BoostBom + shop.BoostColor + shop.Pin + shop.Hammer;
			// Each row gives the item id, its price and how many it grants; one coin short must
			// open the coin shop and never the confirmation.
			shop.Coin = price - 1;
			Play.Do("press shopitem", "press buy_" + id);
			Assert.True(shop.ShopCoin.activeSelf && !shop.ConfirmBuyItem.activeSelf);
			Play.Do("press closeshopcoin", "wait 0.5");
			shop.Coin = price;
			int items = Items();
			Play.Do("press buy_" + id);
			Assert.Equal(price.ToString(), shop.requireCoin.text);
			Assert.Equal("x" + count, shop.totalitem_text.text);
			Play.Do("press okconfirm");
			// Paying exactly the price leaves 0 coins and adds count items across the six
			// boosters.
			Assert.Equal(0, shop.Coin);
			Assert.Equal(items + count, Items());
		}

		[Fact]
		public void TheClockTicksOnceASecondAndStopsForTheTutorialMenu()
		{
			LevelManager m = Ready(5);
			int time = m.TimesCountDown;
			Play.Do("wait 3");
			Assert.Equal(time - 3, m.TimesCountDown);
			// The tick already under way still comes, then the clock waits.
			Play.Do("press tutorial", "wait 3");
			Assert.Equal(time - 4, m.TimesCountDown);
			Play.Do("press closetut", "wait 2");
			Assert.Equal(time - 6, m.TimesCountDown);
			// Closed within the second, the tutorial leaves one clock running, not two.
			Play.Do("press tutorial", "wait 0.5", "press closetut", "wait 2.5");
			// A second clock would drop the time by more than 2 over these 3 seconds.
			Assert.Equal(time - 8, m.TimesCountDown);
		}

		[Fact]
		public void PauseContinueRestartAndQuit()
		{
			LevelManager m = Ready(2);
			Play.Do("press pause");
			Assert.True(m.menuPause.activeSelf);
			// Pausing freezes Time.timeScale at 0, and continue restores it to 1; escape opens the
			// same pause menu.
			Assert.Equal(0f, Time.timeScale);
			Play.Do("press continues", "wait 0.5");
			Assert.Equal(1f, Time.timeScale);
			Play.Do("key escape");
			Assert.True(m.menuPause.activeSelf);
			// The cancel buttons close the restart and quit confirmations without leaving the
			// level.
			Play.Do("press restart", "press cancerrestart", "wait 0.5");
			Assert.False(m.menuRestart.activeSelf);
			Play.Do("key escape", "press quit", "press cancerquit", "wait 0.5");
			Assert.False(m.menuQuit.activeSelf);
			Assert.False(GameManager.isadding);
			Assert.Contains("== map", Play.Do("key escape", "press quit", "press back", "wait 1"));
		}

		[Fact]
		public void TheLevelTutorialShowsAfterPlayStartsAndWaitsToBeSkipped()
		{
			Play.Level(1);
			string screen = Play.Do("press startplay", "wait 1");
			Assert.Contains("level tutorial 1", screen);
			Assert.Contains("Owl", screen);
			// While the level tutorial is shown, isadding stays true; skipping it clears the flag
			// and removes the owl.
			Assert.True(GameManager.isadding);
			screen = Play.Do("press skiptut", "wait 1");
			Assert.DoesNotContain("level tutorial 1", screen);
			Assert.DoesNotContain("Owl", screen);
			Assert.False(GameManager.isadding);
			// Level 5 has no tutorial, so no owl appears after startplay.
			Play.Level(5);
			Assert.DoesNotContain("Owl", Play.Do("press startplay", "wait 1"));
		}
	}
}
