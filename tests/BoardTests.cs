/*
 * These tests drive level 2, and once level 5, through Play. Each test loads the level, starts it,
 * overwrites the piece types with Play.Types, then sends swap and wait commands and reads the
 * grid, the moves and the score. Rows are written top row first, so the first string is the
 * highest y and a string's character index is x in Grid[x, y]. Digits are piece types. A swap
 * names two neighbouring cells as "x y x y".
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Swaps, matches, specials and their pairs, on level 2 with pieces set by the test.</summary>
	public class BoardTests
	{
		static void Ready(params string[] rows)
		{
			Play.Level(2);
			Play.Do("press startplay", "wait 1.5", "press skiptut", "wait 1");
			Play.Types(rows);
		}

		/// <summary>
		/// Rows alternate 1/2 and 3/4, so no three pieces line up and every test starts from a
		/// still board.
		/// </summary>
		static readonly string[] Calm = { ".21212.", "3434343", "1212121", "3434343", "1212121", "3434343", ".43434." };

		[Fact]
		public void ASwapWithoutAMatchGlidesBackAndAMatchScoresAndRefills()
		{
			Ready(Calm);
			int moves = Play.Manager.MovesCountDown;
			// In Calm, swapping (2,3) and (3,3) makes no line, so both pieces return and no move
			// is spent.
			Play.Do("swap 2 3 3 3", "wait 1");
			Assert.Equal(3, Play.Grid.Grid[2, 3].TileType);
			Assert.Equal(4, Play.Grid.Grid[3, 3].TileType);
			Assert.Equal(moves, Play.Manager.MovesCountDown);
			// After the next swap, row 1 reads 3 0 0 0 0 4 3, so the four 0s at 10 points each
			// give the 40 bound.
			Play.Types(".......", ".......", ".......", ".......", "1210121", "3001043", ".......");
			Play.Do("swap 3 1 3 2", "wait 2");
			Assert.Equal(moves - 1, Play.Manager.MovesCountDown);
			Assert.True(Play.Manager.Score >= 40);
			Assert.All(Enumerable.Range(1, 5), x => Assert.InRange(Play.Grid.Grid[x, 1].TileType, 0, 5));
		}

		[Fact]
		public void EachCascadeStepRaisesThePointsPerPiece()
		{
			Ready(Calm);
			// The line of 0s falls away, and the 2s above drop beside a 2: a second line.
			Play.Types(".......", ".......", ".......", ".......", "1322421", "3001243", ".43034.");
			Play.Do("swap 3 0 3 1", "wait 3");
			// First step: three 0s at 10 points each, which is 30. The cascade: three 2s at 20
			// each, which is 60. Total 90.
			Assert.True(Play.Manager.Score >= 3 * 10 + 3 * 20, "score " + Play.Manager.Score);
		}

		[Fact]
		public void PiecesFallStraightDownThroughGapsAndDiagonallyPastBricks()
		{
			// Level 2: bricks on the top corners, so columns 0 and 6 refill only from the side.
			Ready(Calm);
			// Swapping (0,3) and (1,3) lines up 0s at (0,3), (0,4) and (0,5), in the column under
			// the corner brick.
			Play.Types(".21212.", "0434343", "0212121", "1034343", "1212121", "3434343", ".43434.");
			Play.Do("swap 0 3 1 3", "wait 2");
			Assert.All(Enumerable.Range(1, 5), y => Assert.InRange(Play.Grid.Grid[0, y].TileType, 0, 5));
			// Level 5: a gap in row 4 that pieces fall through.
			Play.Level(5);
			Play.Do("press startplay", "wait 1.5");
			Assert.Equal(3, Play.Grid.MapLevel[3, 4]);
			// There are eight rows here, so the first string is y = 7. The swap puts 0s at x 2 to
			// 4 of row 3, and column 3 must refill through the gap at (3,4).
			Play.Types("12121212", "34343434", "12121212", "34343434", "12010212", "34303434", "12121212", "34343434");
			Play.Do("swap 3 3 3 2", "wait 2");
			Assert.All(new[] { 0, 2, 3 }, y => Assert.InRange(Play.Grid.Grid[3, y].TileType, 0, 5));
			Assert.True(Play.Grid.Grid[3, 4].TileType < 0);
		}

		/// <summary>
		/// This is the first test's swap. Row 1 becomes four 0s in the first case and 3 0 0 0 0 0 3
		/// in the second. Either line direction is accepted for four.
		/// </summary>
		[Theory]
		[InlineData("1230121", "3001043", GridManager.Special.Horizontal, GridManager.Special.Vertical)]
		[InlineData("1230121", "3001003", GridManager.Special.Color, GridManager.Special.Color)]
		public void FourInALineMakeALineSpecialAndFiveAColourSpecial(string row2, string row1, GridManager.Special one, GridManager.Special other)
		{
			Ready(Calm);
			Play.Types(".......", ".......", ".......", ".......", row2, row1, ".......");
			Play.Do("swap 3 1 3 2", "wait 0.3");
			GridManager.Special made = Enumerable.Range(0, 7).Select(x => Play.Grid.Grid[x, 1].special).First(s => s != GridManager.Special.None);
			Assert.True(made == one || made == other, made.ToString());
		}

		[Fact]
		public void TwoCrossingLinesMakeABomb()
		{
			Ready(Calm);
			// The swap lines up 0s on row 1 at x 1 to 3 and in column 3 at y 1 to 3, and the two
			// lines cross at (3,1).
			Play.Types(".......", ".......", ".......", "3430343", "1210121", "3001043", ".......");
			Play.Do("swap 3 1 4 1", "wait 0.3");
			Assert.Equal(GridManager.Special.Explosive, Play.Grid.Grid[3, 1].special);
		}

		/// <summary>
		/// A Color special also gets TileType 10, which no single Play.Types digit can give.
		/// </summary>
		static void Special(int x, int y, GridManager.Special s)
		{
			GridManager.Tile t = Play.Grid.Grid[x, y];
			t.special = s;
			t.pre_blow_up = true;
			if (s == GridManager.Special.Color) t.TileType = 10;
		}

		/// <summary>
		/// Each row places specials at (3,3) and (4,3) and gives the least score the pair must
		/// reach within 4 s.
		/// </summary>
		[Theory]
		[InlineData(GridManager.Special.Color, GridManager.Special.None, 100)]
		[InlineData(GridManager.Special.Horizontal, GridManager.Special.Vertical, 130)]
		[InlineData(GridManager.Special.Vertical, GridManager.Special.Explosive, 300)]
		[InlineData(GridManager.Special.Color, GridManager.Special.Horizontal, 200)]
		[InlineData(GridManager.Special.Color, GridManager.Special.Color, 440)]
		[InlineData(GridManager.Special.Color, GridManager.Special.Explosive, 200)]
		[InlineData(GridManager.Special.Explosive, GridManager.Special.Explosive, 200)]
		public void EachPairOfSpecialsSwappedTogetherHasItsEffect(GridManager.Special a, GridManager.Special b, int points)
		{
			Ready(Calm);
			Special(3, 3, a);
			Special(4, 3, b);
			Play.Tolerate = "SetSpriteFruit";
			Play.Do("swap 3 3 4 3", "wait 4");
			Assert.True(Play.Manager.Score >= points, "score " + Play.Manager.Score);
			Assert.NotEqual(GridManager.Special.Color, Play.Grid.Grid[3, 3].special);
		}

		[Fact]
		public void AfterTenIdleSecondsAHintShows()
		{
			// With the 1 s wait in Ready, the hint must be absent at 9 s and present at 10.2 s.
			Ready();
			Assert.DoesNotContain("hint:", Play.Do("wait 8"));
			Assert.Contains("hint: 0 5, 1 5, 2 4", Play.Do("wait 1.2"));
		}

		[Fact]
		public void ABoardLeftWithNoMoveIsShuffled()
		{
			string[] noMove = { ".34123.", "3412341", "1234123", "3412341", "1234123", "3412341", ".23412." };
			Ready(".11214.", "3412341", "1234123", "3412341", "1234123", "3412341", ".23412.");
			Play.Do("swap 3 6 4 6");
			// Once the refill is decided and falling, the board is set to one with no move.
			while (Enumerable.Range(1, 5).All(x => Play.Grid.Grid[x, 6].TileType >= 0)) Play.Do("wait 0.01");
			while (Play.Grid.movingTiles == 0 || Enumerable.Range(1, 5).Any(x => Play.Grid.Grid[x, 6].TileType < 0)) Play.Do("wait 0.01");
			Play.Types(noMove);
			// Within 0.5 s the game finds no move. After 1.5 s more, the board must be reshuffled
			// and the panel hidden.
			Assert.Matches("panels: .*NoMatchedText", Play.Do("wait 0.5"));
			Play.Do("wait 1.5");
			Assert.False(Play.Grid.CheckNoMoveMatched());
			Assert.False(Play.Grid.CheckCreateMatched());
			Assert.False(Play.Grid.NoMatchedText.activeSelf);
		}
	}
}
