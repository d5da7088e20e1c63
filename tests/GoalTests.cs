/*
 * These tests check goals and obstacles on numbered levels. They write rows, make one swap beside
 * an obstacle, then read the goal counters on the GameManager and the GridManager's private object
 * arrays. Rows are written top first, as in BoardTests. Piece digits are built from the obstacle's
 * own type, so a line of the wanted type forms exactly where the swap lands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Goals and obstacles counting down as they are cleared.</summary>
	public class GoalTests
	{
		/// <summary>
		/// The tutorial is skipped only when the owl panel shows.
		/// </summary>
		static string Ready(int level, params string[] rows)
		{
			Play.Level(level);
			Play.Do("press startplay", "wait 1.5");
			if (Play.Manager.Owlgameobject.activeSelf) Play.Do("press skiptut", "wait 1");
			Play.Types(rows);
			return Player.Host.Show();
		}

		/// <summary>
		/// Reads one of GridManager's private GameObject[,] fields by name. It gives null where the
		/// cell holds no object.
		/// </summary>
		static T At<T>(string field, int x, int y) where T : Component
		{
			GameObject go = ((GameObject[,])typeof(GridManager).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Grid))[x, y];
			return go ? go.GetComponent<T>() : null;
		}

		[Fact]
		public void JellyUnderAMatchIsCleared()
		{
			Ready(3, "1212121", "3434343", "1212121", "3430343", "1201021", "3434343", "1212121");
			// Swapping (3,3) and (3,2) lines up 0s at x 2 to 4 of row 2.
			Assert.Contains("goals: jelly 6", Play.Do("swap 3 3 3 2", "wait 1.5"));
		}

		[Fact]
		public void RockBoxesBesideAMatchBreakAndOpenTheirCells()
		{
			Ready(4, "1212121", "3434343", "1212121", "3430343", "1201021", ".......", "1212121");
			Play.Do("swap 3 3 3 2", "wait 1.5");
			Assert.Equal(2, Play.Manager.WoodBlockCountDown);
			// The three boxes under the matched 0s open, so those cells read 1 and (1,1) stays 0.
			Assert.All(new[] { 2, 3, 4 }, x => Assert.Equal(1, Play.Grid.MapLevel[x, 1]));
			Assert.Equal(0, Play.Grid.MapLevel[1, 1]);
		}

		// Rows of two other piece types that make no line: "o p o p o p o" and "p o p o p o p".
		static (string a, string b) Calm(char o, char p) => (new string(Enumerable.Range(0, 7).Select(i => i % 2 == 0 ? o : p).ToArray()), new string(Enumerable.Range(0, 7).Select(i => i % 2 == 0 ? p : o).ToArray()));
		/// <summary>
		/// Replaces the character at index x of row.
		/// </summary>
		static string With(string row, int x, char c) => row.Substring(0, x) + c + row.Substring(x + 1);

		[Fact]
		public void AJewelBlockInAMatchTurnsIntoItsPiece()
		{
			Play.Level(6);
			Play.Do("press startplay", "wait 1.5");
			int t = At<JewelBlock>("JewelBlockObject", 3, 3).JewelBlockType;
			// Modulo 5 keeps the types 0 to 4. For example, t = 2 gives T = '2', q = '0' and rows
			// of '3' and '4', all different from T and q.
			char T = (char)('0' + t), q = (char)('0' + (t + 3) % 5);
			var (a, b) = Calm((char)('0' + (t + 1) % 5), (char)('0' + (t + 2) % 5));
			// The swap moves T to (4,3), so row 3 reads T, the block, T: a line of three that
			// includes the jewel block.
			Play.Types(b, a, b, With(a, 4, T), With(With(b, 2, T), 4, q), a, b, a);
			Play.Do("swap 4 4 4 3", "wait 1.5");
			Assert.InRange(Play.Manager.SpiderBlockCountDown, 0, 3);
			Assert.Null(At<JewelBlock>("JewelBlockObject", 3, 3));
			Assert.Equal(1, Play.Grid.MapLevel[3, 3]);
		}

		[Fact]
		public void JewelBoxesBreakOnlyBesideMatchesOfTheirType()
		{
			Play.Level(8);
			Play.Do("press startplay", "wait 1.5");
			int t = At<BoxJewels>("BoxJewelObject", 3, 5).BoxJewelType;
			// Level 8 uses modulo 4. The x loop sends a line of type (t+3)%4 first, then one of
			// type t.
			var (a, b) = Calm((char)('0' + (t + 1) % 4), (char)('0' + (t + 2) % 4));
			foreach (char x in new[] { (char)('0' + (t + 3) % 4), (char)('0' + t) })
			{
				// A line under the box: first of another type, which leaves it, then of its own type.
				Assert.NotNull(At<BoxJewels>("BoxJewelObject", 3, 5));
				Play.Settle();
				// Swapping (3,4) and (3,3) brings x to (3,4), so row 4 has three x at x 2 to 4,
				// just under the box at (3,5).
				Play.Types(b, a, b, With(With(a, 2, x), 4, x), With(b, 3, x), a, b, a);
				Play.Do("swap 3 4 3 3", "wait 1.5");
			}
			Assert.Null(At<BoxJewels>("BoxJewelObject", 3, 5));
			Assert.InRange(Play.Manager.BoxJewelCountdown, 0, 2);
		}

		[Fact]
		public void APuzzleTurnedIntoPlaceIsSolved()
		{
			Ready(16);
			foreach (PuzzleData part in Engine.Roots().Select(g => g.GetComponent<PuzzleData>()).Where(p => p != null))
				part.RotateValue = part.x == 2 ? 3 : 0;
			Play.Types("1212121", "3434343", "0212121", "3034343", "1012121", "3434343", "1212121", "3434343");
			Play.Do("swap 0 5 1 5", "wait 2");
			Assert.Equal(0, Play.Manager.PuzzleCountdown);
			Assert.All(Engine.Roots().Select(g => g.GetComponent<PuzzleData>()).Where(p => p != null), p => Assert.True(p.isblock));
		}

		[Fact]
		public void ACherryBroughtToTheBottomRowIsCollected()
		{
			Play.Level(7, seed: 2);
			Play.Do("press startplay", "wait 1.5");
			Play.PlayUntil(() => Play.Manager.FruitsCountdown == 0, 30, cherry: true);
		}

		[Fact]
		public void EachObstacleTakesItsHitsAndCountsOnce()
		{
			Ready(15);
			BreakBox rock = At<BreakBox>("breakboxobject", 7, 0);
			Assert.Equal(5, rock.Rigid);
			// Rigid 5 is how many hits the rock takes. One hit already shows the rock0 sprite.
			rock.Hit++;
			Assert.Equal("rock0", rock.GetComponent<SpriteRenderer>().sprite.name);
			// Hit is set past the limit twice, and the count must drop only once.
			rock.Hit = 5;
			rock.Hit = 6;
			Assert.Equal(1, Play.Manager.WoodBlockCountDown);
			BoxJewels box = At<BoxJewels>("BoxJewelObject", 2, 2);
			box.Hit++;
			Assert.Equal(2, Play.Manager.BoxJewelCountdown);
			// The second hit breaks the box. It is removed 0.1 s later and its cell opens.
			box.Hit++;
			Assert.Equal(1, Play.Manager.BoxJewelCountdown);
			Play.Do("wait 0.1");
			Assert.Null(At<BoxJewels>("BoxJewelObject", 2, 2));
			Assert.Equal(1, Play.Grid.MapLevel[2, 2]);
		}
	}
}
