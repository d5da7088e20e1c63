/*
 * Checks loading a level and winning it from the start screen. Play.Level returns a text dump of
 * the screen, which tests parse for goals, panels, tagged cells and button lists. LevelManager and
 * grid fields are read directly for the values the level file sets. Specials counts the board
 * cells that hold any special piece, which shows that the start gift only places specials after
 * play starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		/// <summary>
		/// Counts every cell in GridWidth by GridHeight whose special is not None.
		/// </summary>
		static int Specials() => Enumerable.Range(0, Play.Grid.GridWidth).Sum(x => Enumerable.Range(0, Play.Grid.GridHeight).Count(y => Play.Grid.Grid[x, y].special != GridManager.Special.None));

		[Fact]
		public void LevelStartsPlayableWithItsObstaclesAndTheStartGiftLandsAfterStartplay()
		{
			string screen = Play.Level(6);
			Assert.Contains("goals: jewel block 4, puzzle 1", screen);
			Assert.Contains("panels: menuStart", screen);
			// Counts the tokens starting with L on dump lines other than board lines; level 6 has
			// four.
			Assert.Equal(4, screen.Split('\n').Where(l => !l.StartsWith("board")).Sum(l => l.Split(' ').Count(c => c.StartsWith("L"))));
			// A fresh board must hold no ready-made match and must not be stuck without moves.
			Assert.False(Play.Grid.CheckCreateMatched());
			Assert.False(Play.Grid.CheckNoMoveMatched());
			Play.Do("press giftbox", "wait 2");
			// Taking the gift places nothing before startplay; one or two specials land only after
			// it.
			Assert.Equal(0, Specials());
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newInter()"));
			Play.Do("press startplay", "wait 2");
			Assert.InRange(Specials(), 1, 2);
		}

		[Fact]
		public void TheLevelFileSetsSizeStarsLimitsAndGoals()
		{
			Play.Level(9);
			LevelManager m = Play.Manager;
			Assert.Equal((8, 8), (Play.Grid.GridWidth, Play.Grid.GridHeight));
			Assert.Equal((1500, 3000, 4500), (m.score1Star, m.score2Star, m.score3Star));
			Assert.True(m.limitmove && m.limittime);
			Assert.Equal((30, 150), (m.MovesCountDown, m.TimesCountDown));
			// Goals are flags in a 12-slot allrequire array: level 9 sets slots 6, 7 and 10, with
			// targets 15, 15 and 1.
			Assert.Equal(new[] { 6, 7, 10 }, Enumerable.Range(0, 12).Where(i => m.allrequire[i]).ToArray());
			Assert.Equal(new[] { 15, 15, 1 }, new[] { m.totalrequireoption[6], m.totalrequireoption[7], m.totalrequireoption[10] });
			Assert.Equal(0, Play.Grid.MapLevel[3, 3]);
			Assert.Equal(new[] { "Collect  15 fruits", "Collect  15 fruits", "Solve  1  puzzle" }, m.ShowRequireTxt.Select(t => t.text).ToArray());
		}

		[Fact]
		public void ClosingTheStartGiftSkipsIt()
		{
			Play.Level(6);
			string screen = Play.Do("press closegift", "wait 1");
			Assert.Contains("menuStart", screen);
			// Only the last buttons line is checked, which is the state after the gift is closed.
			Assert.DoesNotContain("giftbox", screen.Split('\n').Last(l => l.StartsWith("buttons")));
			Play.Do("press startplay", "wait 2");
			Assert.Equal(0, Specials());
		}

		[Fact]
		public void WinningScoresStarsCoinsUnlocksAndSaves()
		{
			// Seed 3 makes PlayUntil reach a three-star win.
			Play.Level(1, seed: 3);
			Play.Do("press startplay", "wait 1");
			Play.PlayUntil(() => Play.Manager.menuComplete.activeSelf);
			string screen = Play.Do("wait 3");
			Assert.Contains("stars shown: 3", screen);
			Assert.Contains("coins: 3", screen);
			// The win unlocks level 2, stores 3 stars for level 1 and moves the selected level to
			// 2.
			Assert.Equal(1, PlayerPrefs.GetInt("activelevel2"));
			Assert.Equal(3, PlayerPrefs.GetInt("totalstar1"));
			Assert.Equal(2, PlayerPrefs.GetInt("levelselected"));
			Assert.True(Play.Printed("sign-in: report score 2 to LEADERBOARD_ID_PLACEHOLDER answered false"));
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newInter()"));
			screen = Play.Do("press win", "wait 1");
			// Right after the win, level 2 still shows as locked while the Minner character walks;
			// it unlocks after the 8 second wait.
			Assert.Contains("levels: 1*** [1], 2 locked [2]", screen);
			Assert.StartsWith("walk", GameObject.Find("Minner").GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
			Assert.Contains("levels: 1*** [1], 2 [2], 3 locked", Play.Do("wait 8"));
		}
	}
}
