/*
 * Runs the board of a match-three level: it reads the level's text resource, builds the grid of
 * Tile records and their pooled GameObjects, and drives the loop of finding matches, clearing
 * cells and refilling. Awake reads the level and sizes the arrays. Start places backgrounds,
 * obstacles and puzzle pieces, reduces MapLevel to the codes the grid logic uses, and deals tiles
 * through CreateGrid. CheckMatches starts StartCheckMatches, which collects cells and hands them
 * to DestroyMatches; that fires specials in waves and then calls MoveZigZag, which plans the falls
 * and starts tile movement. ReportTileStopped starts the next check once movingTiles returns to
 * zero. Grid, MapLevel and the per-cell object arrays are indexed [x, y] with y = 0 at the bottom,
 * and a cell is drawn at its indices minus Fixcenter_x and Fixcenter_y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour
{
	/// <summary>
	/// Read in Awake: it names the resource file DataLevel/&lt;value&gt; and chooses the background
	/// sprite, so it has to be set before this component wakes.
	/// </summary>
	public static int LEVEL_SELECTED = 0;

	/// <summary>
	/// Pause selector for the clear-and-refill loop. StartCheckMatches resets it to 0 on each check
	/// and sets 1 for colour-special combos or 2 for line and explosive combos, then waits 0.6 s or
	/// 0.2 s before clearing. DestroyMatches sets 2 whenever a line or explosive special fires, and
	/// MoveZigZag waits 0.2 s in that case before it refills.
	/// </summary>
	private int delay;

	public Transform map;

	/// <summary>
	/// Source pool. LoadLevelFromFile copies its first N entries into TilePrefabs, N being the
	/// colour count in the level file, so it needs at least N entries.
	/// </summary>
	public GameObject[] TotalTilePrefabs;

	/// <summary>
	/// Tile prefabs in play. A normal tile's TileType is its index here, and every random colour
	/// roll uses Range(0, TilePrefabs.Length), so the length is the number of colours on the board.
	/// </summary>
	private GameObject[] TilePrefabs;

	/// <summary>
	/// Effects by index, as used below: 0 when a vertical fires, 1 when a horizontal fires, 2 when
	/// an explosive fires, 3 for two line specials swapped, 4 for line plus explosive, 5 for two
	/// explosives.
	/// </summary>
	public GameObject[] Effect;

	public int GridWidth;

	public int GridHeight;

	/// <summary>
	/// Logical board state. TileType -1 marks an empty cell that the refill must fill. CreateGrid
	/// writes -8 into every cell whose MapLevel is not 1, 10 marks a colour special, and 50 marks
	/// the fruit piece. Values from 0 up to the colour count minus one are normal colours.
	/// </summary>
	public Tile[,] Grid;

	/// <summary>
	/// Board centring offsets: cell (x, y) is drawn at (x - Fixcenter_x, y - Fixcenter_y), so the
	/// board sits around the world origin. Awake sets both.
	/// </summary>
	public static float Fixcenter_x;

	public static float Fixcenter_y;

	/// <summary>
	/// Count of tiles still moving. ReportTileMovement raises it and ReportTileStopped lowers it;
	/// reaching zero starts the next match check.
	/// </summary>
	public int movingTiles;

	/// <summary>
	/// True once StartCheckMatches has found cells to clear, and set false by the check that finds
	/// nothing.
	/// </summary>
	public bool matched;

	/// <summary>
	/// True when the latest clearing check was a cascade rather than the check right after a player
	/// move.
	/// </summary>
	public bool continuematched;

	private bool tileiscontain;

	private bool isContain;

	/// <summary>
	/// Optional; when it is null, AddScore credits only the level manager.
	/// </summary>
	public GameObject _manager;

	private bool nomatch;

	private bool start_create_newgrid;

	public GameObject NoMatchedText;

	private GameManager _GameManager;

	public AudioSource combo4;

	public AudioSource combo5;

	public AudioSource combo_thunder;

	public AudioSource combo_bom;

	public GameObject combo3;

	/// <summary>
	/// Score popups indexed by points / 10 - 1, so 10 points uses entry 0 and 100 uses entry 9.
	/// Entry 9 is also used for anything above 100 and for the end-of-level bonus, so at least ten
	/// entries are needed.
	/// </summary>
	public GameObject[] Score_Animation;

	/// <summary>
	/// Four end-of-chain messages, chosen when addscore has reached 40, 50, 60, or 70 and more.
	/// </summary>
	public GameObject[] Message_Animation;

	private bool checkmatchdone;

	private bool playedcombo3;

	/// <summary>
	/// Points each cleared tile is worth in the current chain. StartCheckMatches adds 10 per check
	/// up to 100, so deeper cascades score more per tile. The end of a chain resets it to 0; the
	/// bonus, special-clearing and hammer paths preset it before they call DestroyMatches.
	/// </summary>
	private int addscore;

	/// <summary>
	/// Number of puzzle pieces currently turning. Completion is only evaluated when the last one
	/// stops.
	/// </summary>
	private int totalpuzzlerotate;

	private XY temp_contain;

	private XY specialNewCreate;

	/// <summary>
	/// True while CreateGrid or MixTile rerolls and while their animation coroutines spawn tile
	/// objects. Both coroutines end by setting it false.
	/// </summary>
	public static bool createormix;

	public GameObject brick;

	private bool checkmovecross1;

	private bool checkmovecross2;

	private bool checkagain;

	private bool recheck;

	/// <summary>
	/// Set by FindRoadTile whenever a tile moves or is spawned in a pass. MoveZigZag keeps calling
	/// FindRoadTile until a pass leaves it false.
	/// </summary>
	private bool checksetroad;

	/// <summary>
	/// Per-pass marks of cells whose tile moved or was spawned in the current FindRoadTile pass, so
	/// that tile is not also given a padding entry. Every pass clears it at the end.
	/// </summary>
	private int[,] TileWait;

	/// <summary>
	/// Set by Start for cells coded 2 or 3, the ones that get no background square.
	/// </summary>
	private bool[,] TileEmpty;

	/// <summary>
	/// Lets each break box take only one hit per clearing wave even when several cleared neighbours
	/// touch it. StartCheckMatches and DestroyMatches reset it between waves.
	/// </summary>
	private bool[,] BreakBoxIsHit;

	/// <summary>
	/// Same one-hit-per-wave rule for box jewels.
	/// </summary>
	private bool[,] BoxJewelIsHit;

	private List<XY>[,] RoadTile;

	/// <summary>
	/// Number of tiles spawned so far in each column during the current refill. It stacks spawn
	/// heights above the board and is reset at the start of MoveZigZag.
	/// </summary>
	private int[] totaltilecreate;

	/// <summary>
	/// Index of the current FindRoadTile pass within one refill; new tiles use it to pad their road
	/// lists.
	/// </summary>
	private int loop;

	/// <summary>
	/// Jelly overlay per cell, or null. Every ShowAddScore on the cell hits it, whether or not a
	/// tile was there.
	/// </summary>
	private GameObject[,] jellyobject;

	/// <summary>
	/// Break box per cell, or null. A box is hit when a neighbouring tile is cleared, or when its
	/// own cell is cleared while it holds no tile object.
	/// </summary>
	private GameObject[,] breakboxobject;

	public GameObject jellyprefab;

	public GameObject tilewhiteprefab;

	public GameObject tileblackprefab;

	public GameObject flash;

	public GameObject[] BreakBoxPrefab;

	public GameObject[] JellyPrefabs;

	public GameObject[] JewelBlockNomalPrefabs;

	public GameObject[] JewelBlockHozPrefabs;

	public GameObject[] JewelBlockVerPrefabs;

	public GameObject[] JewelBlockBomPrefabs;

	public GameObject[] BoxJewelPrefabs;

	/// <summary>
	/// Colour of the jewel block on each cell, or -1. The run scans and the move search read this
	/// instead of Grid, so a block counts as a tile of that colour although its cell code is 0.
	/// </summary>
	private int[,] MapJewelBlock;

	private GameObject[,] JewelBlockObject;

	/// <summary>
	/// Box jewel per cell, or null. A box jewel is hit when a neighbouring tile of its colour, or a
	/// neighbouring colour special, is cleared.
	/// </summary>
	private GameObject[,] BoxJewelObject;

	private int totalmove;

	private int totaltime;

	/// <summary>
	/// Set in LoadLevelFromFile; it receives the limits, goals, score and countdowns kept by this
	/// class.
	/// </summary>
	private LevelManager _levelmanager;

	public GameObject levelmanagerobject;

	public GameObject bg;

	public GameObject particlefruit;

	public GameObject fruitlight_animation;

	/// <summary>
	/// Per-cell codes from the level file. Start rewrites the obstacle codes, after which the grid
	/// logic treats 1 as a cell where tiles live and fall, 0 as blocked, and 3 as a cell that holds
	/// no tile but that falling tiles pass over.
	/// </summary>
	public int[,] MapLevel;

	public GameObject FruitPrefabs;

	/// <summary>
	/// Asks FindRoadTile to spawn the fruit piece in the next refill instead of a random tile. The
	/// requirement with code 110 sets it, and each fruit that leaves the board sets it again while
	/// FruitsCountdown stays above zero.
	/// </summary>
	private bool create_new_fruit;

	/// <summary>
	/// The fruit piece currently on the board. StartCheckMatches reads its cell to notice when it
	/// reaches row 0.
	/// </summary>
	private GameObject fruitinmap;

	/// <summary>
	/// Count of checks in the current chain that found something: a player move sets it to 1 and
	/// each cascade adds 1.
	/// </summary>
	private int countcheckmatch;

	/// <summary>
	/// Set by MoveZigZag: true when the last refill moved nothing. The no-moves test after a
	/// player's own check also requires it.
	/// </summary>
	private bool alltilenomove;

	private List<XY> temp_tiletodestroy = new List<XY>();

	private bool preloaddone;

	public static bool PrefabsLoaded;

	/// <summary>
	/// Reset in Awake. When it is set, the end of a chain skips the no-moves reshuffle.
	/// </summary>
	public static bool LevelDone;

	/// <summary>
	/// Copy of GridHeight for static readers.
	/// </summary>
	public static float gridHeight;

	/// <summary>
	/// Activated by Start when any cell carries a puzzle code.
	/// </summary>
	public GameObject PinUIobject;

	public GameObject start_reward1;

	public GameObject start_reward2;

	public GameObject createspecialAnimation;

	/// <summary>
	/// One break particle per colour 0 to 5, indexed by TileType.
	/// </summary>
	public GameObject[] particle_FruitBreak = new GameObject[6];

	/// <summary>
	/// Cells that receive a new special once the current destroy chain ends. It runs parallel to
	/// tileSpecialCreated: entry m of one belongs with entry m of the other, and DestroyMatches
	/// writes the pairs into Grid and clears both lists.
	/// </summary>
	private List<XY> posSpecialCreated = new List<XY>();

	private List<Tile> tileSpecialCreated = new List<Tile>();

	/// <summary>
	/// Piece prefabs per puzzle shape. Within a collection, a piece's position in the scan order
	/// selects the entry, so each array needs one entry per cell of its code on the map.
	/// </summary>
	public GameObject[] Puzzle22prefab = new GameObject[4];

	public GameObject[] Puzzle22_2prefab = new GameObject[4];

	public GameObject[] Puzzle23prefab = new GameObject[6];

	public GameObject[] Puzzle32prefab = new GameObject[6];

	public GameObject[] Puzzle33prefab = new GameObject[9];

	public GameObject[] Puzzle14prefab = new GameObject[4];

	public GameObject[] Puzzle24prefab = new GameObject[8];

	public GameObject[] Puzzle31prefab = new GameObject[3];

	/// <summary>
	/// One list of pieces per puzzle code: code c from 56 to 74 uses index c - 56, which is why
	/// there are 19 lists. A list is emptied once all its pieces are solved.
	/// </summary>
	private List<PuzzleData>[] AllCollectionPuzzle = new List<PuzzleData>[19];

	/// <summary>
	/// Three backgrounds, chosen by level number in Awake.
	/// </summary>
	public Sprite[] listbg = new Sprite[3];

	/// <summary>
	/// Set by DestroySpecialFruits: true when it found specials to clear, false when none were
	/// left.
	/// </summary>
	public bool AvailableSpecialFruit = true;

	/// <summary>
	/// Cell coordinate. It is a class with no equality override, so List.Contains and List.Remove
	/// compare references, and two XY objects for the same cell are different entries.
	/// </summary>
	public class XY
	{
		public int X;

		public int Y;

		public XY(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// One cell's record: TileType, the pooled GameObject with its TileControl, the special kind,
	/// and pre_blow_up, a flag that MoveZigZag and ReportTileStopped set on every special once the
	/// board settles and that the special converters clear.
	/// </summary>
	public class Tile
	{
		public int TileType;

		public GameObject GO;

		public TileControl TileControl;

		public Special special;

		public bool pre_blow_up;

		/// <summary>
		/// An empty cell; TileType -1 is exactly what the refill looks for.
		/// </summary>
		public Tile()
		{
			TileType = -1;
		}

		public Tile(int tileType, GameObject go, TileControl tileControl, Special _special, bool blowup)
		{
			TileType = tileType;
			GO = go;
			TileControl = tileControl;
			special = _special;
			pre_blow_up = blowup;
		}

		public Tile(int tileType)
		{
			TileType = tileType;
		}

		public Tile(int tiletype, Special _special)
		{
			TileType = tiletype;
			special = _special;
		}
	}

	/// <summary>
	/// Kinds of special, as DestroyMatches fires them: Vertical clears its column, Horizontal its
	/// row, Explosive the 3 by 3 block around it, and Color every tile of one randomly rolled
	/// colour.
	/// </summary>
	public enum Special
	{
		None,
		Vertical,
		Horizontal,
		Explosive,
		Color
	}

	public void ClickStartReward()
	{
	}

	private void Awake()
	{
		Application.targetFrameRate = 99;
		LevelDone = false;
		// Must come first: it sets GridWidth and GridHeight, which size every array below.
		LoadLevelFromFile(LEVEL_SELECTED);
		TileWait = new int[GridWidth, GridHeight];
		BreakBoxIsHit = new bool[GridWidth, GridHeight];
		BoxJewelIsHit = new bool[GridWidth, GridHeight];
		RoadTile = new List<XY>[GridWidth, GridHeight];
		totaltilecreate = new int[GridWidth];
		jellyobject = new GameObject[GridWidth, GridHeight];
		breakboxobject = new GameObject[GridWidth, GridHeight];
		MapJewelBlock = new int[GridWidth, GridHeight];
		JewelBlockObject = new GameObject[GridWidth, GridHeight];
		BoxJewelObject = new GameObject[GridWidth, GridHeight];
		TileEmpty = new bool[GridWidth, GridHeight];
		// Each puzzle list has to exist before Start adds pieces to it.
		for (int i = 0; i < AllCollectionPuzzle.Length; i++)
		{
			AllCollectionPuzzle[i] = new List<PuzzleData>();
		}
		// -1 means no jewel block; Start overwrites the cells that hold one.
		for (int j = 0; j < GridWidth; j++)
		{
			for (int k = 0; k < GridHeight; k++)
			{
				MapJewelBlock[j, k] = -1;
			}
		}
		// Fits the board's width to the screen, with a margin of 0.3 cells on narrow screens
		// (aspect 0.74 or less) and 0.9 otherwise. Example: 8 columns on 1080 by 1920 give (4 +
		// 0.3) * 1920 / 1080 ≈ 7.64, whose half-width at aspect 0.5625 is 4.3 cells.
		if (Camera.main.aspect <= 0.74f)
		{
			Camera.main.orthographicSize = (GridWidth / 2f + 0.3f) * Screen.height / Screen.width;
		}
		else
		{
			Camera.main.orthographicSize = (GridWidth / 2f + 0.9f) * Screen.height / Screen.width;
		}
		// The background scales with the camera size and has scale 1 when the size is 4.2.
		bg.transform.localScale = new Vector3(Camera.main.orthographicSize / 4.2f, Camera.main.orthographicSize / 4.2f, 1f);
		// Levels up to 35 use listbg[0], 36 to 56 use listbg[1], and 57 to 100 use listbg[2].
		// Above 100 the renderer keeps the sprite it already has.
		if (LEVEL_SELECTED <= 17)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[0];
		}
		else if (LEVEL_SELECTED <= 35)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[0];
		}
		else if (LEVEL_SELECTED <= 44)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[1];
		}
		else if (LEVEL_SELECTED <= 56)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[1];
		}
		else if (LEVEL_SELECTED <= 67)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[2];
		}
		else if (LEVEL_SELECTED <= 78)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[2];
		}
		else if (LEVEL_SELECTED <= 85)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[2];
		}
		else if (LEVEL_SELECTED <= 95)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[2];
		}
		else if (LEVEL_SELECTED <= 100)
		{
			bg.GetComponent<SpriteRenderer>().sprite = listbg[2];
		}
		gridHeight = GridHeight;
		// Even width: 8 columns give 3.5, so cells 0 to 7 sit at -3.5 to 3.5. Odd width: 7 / 2 is
		// integer division, 3, so cells 0 to 6 sit at -3 to 3.
		if (GridWidth % 2 == 0)
		{
			Fixcenter_x = GridWidth / 2f - 0.5f;
		}
		else
		{
			Fixcenter_x = GridWidth / 2;
		}
		if (GridHeight % 2 == 0)
		{
			// GridHeight / 2 is integer division here too, so height 8 gives 4 - 0.5 = 3.5 and
			// height 9 gives 4.
			Fixcenter_y = GridHeight / 2 - 0.5f;
		}
		else
		{
			Fixcenter_y = GridHeight / 2;
		}
	}

	/// <summary>
	/// Turns the remaining moves or seconds into bonus clears. Every 0.15 s one random plain tile
	/// becomes a vertical or horizontal special, scores 100 and uses one move or second, until
	/// either the budget or the plain tiles run out. The converted tiles and the specials already
	/// on the board then go to DestroyMatches at 30 points per cleared tile, and the normal chain
	/// follows. GameManager.isadding is set here and is not cleared anywhere in this class.
	/// </summary>
	public IEnumerator AddLevelCompleteBonusScore()
	{
		GameManager.isadding = true;
		List<XY> allTilenomal = new List<XY>();
		List<XY> tiletodestroy = new List<XY>();
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				// Only colours 0 to 5 take part, so the fruit, colour specials and blocked cells
				// are left out of both lists.
				if (Grid[i, j].TileType >= 0 && Grid[i, j].TileType <= 5)
				{
					if (Grid[i, j].special == Special.None)
					{
						allTilenomal.Add(new XY(i, j));
					}
					else
					{
						// Specials already on the board are flagged and queued as they are.
						Grid[i, j].pre_blow_up = true;
						tiletodestroy.Add(new XY(i, j));
					}
				}
			}
		}
		// Moves take priority: when both limits are set, only moves are converted and the time is
		// left as it is.
		if (_levelmanager.limitmove)
		{
			while (_levelmanager.MovesCountDown > 0 && allTilenomal.Count > 0)
			{
				yield return new WaitForSeconds(0.15f);
				// The chosen entry is removed from allTilenomal at the end of the step, so no tile
				// is converted twice.
				int randomtile = UnityEngine.Random.Range(0, allTilenomal.Count);
				SoundManager.PlaySound("star");
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].special = Special.Vertical;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].pre_blow_up = true;
					// The sprite comes from the tile's own TileControl, so it matches the tile's
					// colour.
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].TileControl._vertical;
					tiletodestroy.Add(new XY(allTilenomal[randomtile].X, allTilenomal[randomtile].Y));
				}
				else
				{
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].special = Special.Horizontal;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].pre_blow_up = true;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].TileControl._horizontal;
					tiletodestroy.Add(new XY(allTilenomal[randomtile].X, allTilenomal[randomtile].Y));
				}
				SimplePool.Spawn(Score_Animation[9], new Vector3(allTilenomal[randomtile].X - Fixcenter_x, allTilenomal[randomtile].Y - Fixcenter_y, 0f), Quaternion.identity);
				SimplePool.Spawn(particlefruit, new Vector3(allTilenomal[randomtile].X - Fixcenter_x, allTilenomal[randomtile].Y - Fixcenter_y, 0f), Quaternion.identity);
				AddScore(100);
				allTilenomal.RemoveAt(randomtile);
				_levelmanager.MovesCountDown--;
			}
		}
		else if (_levelmanager.limittime)
		{
			while (_levelmanager.TimesCountDown > 0 && allTilenomal.Count > 0)
			{
				yield return new WaitForSeconds(0.15f);
				int randomtile = UnityEngine.Random.Range(0, allTilenomal.Count);
				SoundManager.PlaySound("star");
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].special = Special.Vertical;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].pre_blow_up = true;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].TileControl._vertical;
					tiletodestroy.Add(new XY(allTilenomal[randomtile].X, allTilenomal[randomtile].Y));
				}
				else
				{
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].special = Special.Horizontal;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].pre_blow_up = true;
					Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[allTilenomal[randomtile].X, allTilenomal[randomtile].Y].TileControl._horizontal;
					tiletodestroy.Add(new XY(allTilenomal[randomtile].X, allTilenomal[randomtile].Y));
				}
				SimplePool.Spawn(Score_Animation[9], new Vector3(allTilenomal[randomtile].X - Fixcenter_x, allTilenomal[randomtile].Y - Fixcenter_y, 0f), Quaternion.identity);
				SimplePool.Spawn(particlefruit, new Vector3(allTilenomal[randomtile].X - Fixcenter_x, allTilenomal[randomtile].Y - Fixcenter_y, 0f), Quaternion.identity);
				AddScore(100);
				allTilenomal.RemoveAt(randomtile);
				_levelmanager.TimesCountDown--;
			}
		}
		// Every cell cleared by this chain then scores 30 and shows Score_Animation[2]; the checks
		// that follow keep adding 10 from there.
		addscore = 30;
		StartCoroutine(DestroyMatches(tiletodestroy));
	}

	/// <summary>
	/// Clears every special still on the board for 10 points per cleared tile, after which the
	/// normal chain continues. With none left it clears AvailableSpecialFruit and asks the level
	/// manager to judge the level. Every cell is read, so Grid must be fully built.
	/// </summary>
	public void DestroySpecialFruits()
	{
		List<XY> allSpecialfruits = new List<XY>();
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (Grid[i, j].special != Special.None)
				{
					allSpecialfruits.Add(new XY(i, j));
				}
			}
		}
		if (allSpecialfruits.Count > 0)
		{
			AvailableSpecialFruit = true;
			addscore = 10;
			StartCoroutine(DestroyMatches(allSpecialfruits));
		}
		else
		{
			AvailableSpecialFruit = false;
			_levelmanager.CheckLevelStatus();
		}
	}

	private void LoadLevelFromFile(int levelselect)
	{
		// The level manager receives a back reference before any of its fields are written.
		_levelmanager = levelmanagerobject.GetComponent<LevelManager>();
		_levelmanager._gridmanager = this;
		if (_manager != null)
		{
			_GameManager = _manager.GetComponent<GameManager>();
		}
		TextAsset mydata = (TextAsset)Resources.Load("DataLevel/" + levelselect, typeof(TextAsset));
		// Fields are split on ';': [0] is "width,height", [1] the comma-separated cell codes, [2]
		// the number of tile colours, [3] to [5] the one-, two- and three-star scores, [6] and [7]
		// "label:value" pairs for the move and time limits where only the value is read, and [8]
		// to [10] optional "code:amount" requirements.
		string[] filesplit = mydata.text.Split(';');
		string[] gridsplit = filesplit[0].Split(',');
		string[] mapsplit = filesplit[1].Split(',');
		int typetotalreward = int.Parse(filesplit[2]);
		_levelmanager.score1Star = int.Parse(filesplit[3]);
		_levelmanager.score2Star = int.Parse(filesplit[4]);
		_levelmanager.score3Star = int.Parse(filesplit[5]);
		string[] movesplit = filesplit[6].Split(':');
		string[] timesplit = filesplit[7].Split(':');
		GridWidth = int.Parse(gridsplit[0]);
		GridHeight = int.Parse(gridsplit[1]);
		// The colour count from the file picks how many prefabs are in play; it must not exceed
		// TotalTilePrefabs.Length.
		TilePrefabs = new GameObject[typetotalreward];
		for (int j = 0; j < typetotalreward; j++)
		{
			TilePrefabs[j] = TotalTilePrefabs[j];
		}
		MapLevel = new int[GridWidth, GridHeight];
		// Cell codes are stored top row first, left to right: entry (GridHeight - 1 - k) *
		// GridWidth + l goes to (l, k). Example: on an 8 by 9 board, entries 0 to 7 fill row 8 and
		// entry 8 is cell (0, 7).
		for (int k = GridHeight - 1; k >= 0; k--)
		{
			for (int l = 0; l < GridWidth; l++)
			{
				MapLevel[l, k] = int.Parse(mapsplit[(GridHeight - 1 - k) * GridWidth + l]);
			}
		}
		// A value of 0 or less leaves the limit off; the level manager's flag and counter are
		// written only when it is positive, so a level may set both.
		if (int.Parse(movesplit[1]) > 0)
		{
			_levelmanager.limitmove = true;
			_levelmanager.MovesCountDown = int.Parse(movesplit[1]);
		}
		if (int.Parse(timesplit[1]) > 0)
		{
			_levelmanager.limittime = true;
			_levelmanager.TimesCountDown = int.Parse(timesplit[1]);
		}
		// Requirement fields follow field 7: 9 fields hold one requirement, 10 hold two, and 11 or
		// more hold three, with any fields past index 10 left unread.
		if (filesplit.Length == 9)
		{
			string[] rewards = filesplit[8].Split(':');
			SetRequire(int.Parse(rewards[0]), rewards[1]);
		}
		else if (filesplit.Length == 10)
		{
			string[] rewards2 = filesplit[8].Split(':');
			string[] rewards3 = filesplit[9].Split(':');
			SetRequire(int.Parse(rewards2[0]), rewards2[1]);
			SetRequire(int.Parse(rewards3[0]), rewards3[1]);
		}
		else if (filesplit.Length >= 11)
		{
			string[] rewards4 = filesplit[8].Split(':');
			string[] rewards5 = filesplit[9].Split(':');
			string[] rewards6 = filesplit[10].Split(':');
			SetRequire(int.Parse(rewards4[0]), rewards4[1]);
			SetRequire(int.Parse(rewards5[0]), rewards5[1]);
			SetRequire(int.Parse(rewards6[0]), rewards6[1]);
		}
	}

	private IEnumerator Preloadprefabs()
	{
		if (!PrefabsLoaded)
		{
			PrefabsLoaded = true;
			GameObject[] warmed = new GameObject[60];
			for (int i = 0; i < 60; i++)
			{
				warmed[i] = SimplePool.Spawn(particlefruit, Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 60; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			for (int i = 0; i < 60; i++)
			{
				warmed[i] = SimplePool.Spawn(Score_Animation[0], Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 60; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			for (int i = 0; i < 20; i++)
			{
				warmed[i] = SimplePool.Spawn(Effect[0], Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 20; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			for (int i = 0; i < 20; i++)
			{
				warmed[i] = SimplePool.Spawn(Effect[1], Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 20; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			for (int i = 0; i < 20; i++)
			{
				warmed[i] = SimplePool.Spawn(Effect[2], Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 20; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			for (int i = 0; i < 20; i++)
			{
				warmed[i] = SimplePool.Spawn(flash, Vector3.zero, Quaternion.identity);
			}
			for (int i = 0; i < 20; i++)
			{
				SimplePool.Despawn(warmed[i]);
			}
			StartCoroutine(_levelmanager.ShowmenuStart());
			yield break;
		}
		StartCoroutine(_levelmanager.ShowmenuStart());
	}

	/// <summary>
	/// Turns on one level goal: codes 101 to 112 set allrequire[code - 101] and store the target
	/// amount at the same index. Unknown codes are ignored, and the amount has to parse as an
	/// integer. ShowAddScore ties indexes 3 to 8 to tile colours 0 to 5.
	/// </summary>
	private void SetRequire(int requirename, string totalrequire)
	{
		switch (requirename)
		{
		case 101:
			_levelmanager.allrequire[0] = true;
			_levelmanager.totalrequireoption[0] = int.Parse(totalrequire);
			break;
		case 102:
			_levelmanager.allrequire[1] = true;
			_levelmanager.totalrequireoption[1] = int.Parse(totalrequire);
			break;
		case 103:
			_levelmanager.allrequire[2] = true;
			_levelmanager.totalrequireoption[2] = int.Parse(totalrequire);
			break;
		case 104:
			_levelmanager.allrequire[3] = true;
			_levelmanager.totalrequireoption[3] = int.Parse(totalrequire);
			break;
		case 105:
			_levelmanager.allrequire[4] = true;
			_levelmanager.totalrequireoption[4] = int.Parse(totalrequire);
			break;
		case 106:
			_levelmanager.allrequire[5] = true;
			_levelmanager.totalrequireoption[5] = int.Parse(totalrequire);
			break;
		case 107:
			_levelmanager.allrequire[6] = true;
			_levelmanager.totalrequireoption[6] = int.Parse(totalrequire);
			break;
		case 108:
			_levelmanager.allrequire[7] = true;
			_levelmanager.totalrequireoption[7] = int.Parse(totalrequire);
			break;
		case 109:
			_levelmanager.allrequire[8] = true;
			_levelmanager.totalrequireoption[8] = int.Parse(totalrequire);
			break;
		case 110:
			_levelmanager.allrequire[9] = true;
			_levelmanager.totalrequireoption[9] = int.Parse(totalrequire);
			// Code 110 also makes the first refill spawn the fruit piece.
			create_new_fruit = true;
			break;
		case 111:
			_levelmanager.allrequire[10] = true;
			_levelmanager.totalrequireoption[10] = int.Parse(totalrequire);
			break;
		case 112:
			_levelmanager.allrequire[11] = true;
			_levelmanager.totalrequireoption[11] = int.Parse(totalrequire);
			break;
		}
	}

	/// <summary>
	/// Looks straight up the column above (x, y). Empty cells and code-3 cells are passed over, the
	/// first tile met returns false, and the first cell coded 0 returns true; reaching the top edge
	/// also returns false. FindRoadTile lets the hole at (x, y) take a tile diagonally only on
	/// true, that is, when nothing can drop into it from above. Jewel-block cells are coded 0 and
	/// hold TileType -8, so they count as blocking.
	/// </summary>
	private bool CheckTileUnderBrick(int x, int y)
	{
		for (int j = y + 1; j < GridHeight; j++)
		{
			if (Grid[x, j].TileType == -1 || MapLevel[x, j] == 3)
			{
				continue;
			}
			if (Grid[x, j].TileType >= 0)
			{
				return false;
			}
			if (MapLevel[x, j] == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks straight down the column below (x, y). Tiles and code-3 cells are passed over, the
	/// first empty cell returns true and the first cell coded 0 returns false; reaching row 0 also
	/// returns false. FindRoadTile slides a neighbour diagonally only when this is false, so a tile
	/// that still has a hole beneath it falls straight down instead.
	/// </summary>
	private bool CheckTileAboveEmpty(int x, int y)
	{
		for (int i = y - 1; i >= 0; i--)
		{
			if (Grid[x, i].TileType >= 0 || MapLevel[x, i] == 3)
			{
				continue;
			}
			if (Grid[x, i].TileType == -1)
			{
				return true;
			}
			if (MapLevel[x, i] == 0)
			{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs one pass of the refill on the logical grid. Each empty cell is fed once: by a new tile
	/// in the top row, by the tile straight above, by a tile jumping over code-3 cells, or by a
	/// diagonal slide from above-left or above-right. A tile that moves gets its new cell appended
	/// to TileControl.roadposition and is marked in TileWait. When anything moved, every other tile
	/// gets a (0, 0, -99) entry, so from its first pass on each tile gains one entry per pass that
	/// moved anything. Only Grid and these lists change here; MoveZigZag starts the movement later.
	/// </summary>
	private void FindRoadTile()
	{
		List<int> firstlinetotilecreatereward = new List<int>();
		int createrandomtilefirst = 0;
		// Candidate columns for the fruit are those whose top cell is coded 1 and that hold at
		// least one empty cell coded 1.
		for (int j = 0; j < GridWidth; j++)
		{
			if (MapLevel[j, GridHeight - 1] != 1)
			{
				continue;
			}
			for (int i = GridHeight - 1; i >= 0; i--)
			{
				if (Grid[j, i].TileType == -1 && MapLevel[j, i] == 1)
				{
					firstlinetotilecreatereward.Add(j);
					break;
				}
			}
		}
		if (firstlinetotilecreatereward.Count > 0)
		{
			// With no candidate the fruit column stays 0.
			createrandomtilefirst = firstlinetotilecreatereward[UnityEngine.Random.Range(0, firstlinetotilecreatereward.Count)];
		}
		// Rows are walked bottom-up, so a hole left by a move in row h is met again when row h + 1
		// is processed in the same pass. A whole stack therefore drops one cell per pass, and a
		// tile moves at most one cell per pass except when it jumps over code-3 cells.
		for (int h = 0; h < GridHeight; h++)
		{
			for (int i = 0; i < GridWidth; i++)
			{
				if (Grid[i, h].TileType != -1)
				{
					continue;
				}
				// Only the top row creates tiles; lower holes are fed from above, so new tiles
				// enter the board through the top row.
				if (h == GridHeight - 1)
				{
					if (create_new_fruit && i == createrandomtilefirst)
					{
						// The tile starts above the board at cell height GridHeight + n, n being
						// the number already spawned in this column during this refill, so tiles
						// spawned in one refill stack instead of overlapping. Example: with
						// GridHeight 9, the third spawn in a column starts at cell height 11.
						GameObject newTileFruit = Instantiate(FruitPrefabs, new Vector2(i - Fixcenter_x, GridHeight - Fixcenter_y + totaltilecreate[i]), Quaternion.identity);
						// Spawned hidden; the renderer is left off here.
						newTileFruit.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTileFruit.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(i, h);
						// The list starts with an entry whose x is 100 plus n, then loop - n
						// padding entries, then the tile's top-row cell. Example: the second spawn
						// of its column (n = 1) made in pass 3 (loop = 3) gets (101, 0, 0), two
						// padding entries, then its cell.
						tileControl.roadposition.Add(new Vector3(100 + totaltilecreate[i], 0f, 0f));
						for (int j = 0; j < loop - totaltilecreate[i]; j++)
						{
							tileControl.roadposition.Add(new Vector3(0f, 0f, -99f));
						}
						tileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
						// TileType 50 marks the fruit; ShowAddScore, MixTile and the reshuffle all
						// skip such cells.
						Grid[i, h] = new Tile(50, newTileFruit, tileControl, Special.None, blowup: false);
						// Only one fruit is spawned per request; the flag is raised again when the
						// fruit leaves the board.
						create_new_fruit = false;
						fruitinmap = newTileFruit;
					}
					else
					{
						int randomtile = UnityEngine.Random.Range(0, TilePrefabs.Length);
						GameObject newTile = SimplePool.Spawn(TilePrefabs[randomtile], new Vector2(i - Fixcenter_x, GridHeight - Fixcenter_y + totaltilecreate[i]), Quaternion.identity);
						newTile.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTile.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(i, h);
						tileControl.roadposition.Add(new Vector3(100 + totaltilecreate[i], 0f, 0f));
						for (int j = 0; j < loop - totaltilecreate[i]; j++)
						{
							tileControl.roadposition.Add(new Vector3(0f, 0f, -99f));
						}
						tileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
						Grid[i, h] = new Tile(randomtile, newTile, tileControl, Special.None, blowup: false);
					}
					// Marked so the padding loop after this pass gives it no extra entry.
					TileWait[i, h] = 1;
					checksetroad = true;
					totaltilecreate[i]++;
				}
				else if (Grid[i, h + 1].TileType >= 0)
				{
					Grid[i, h] = Grid[i, h + 1];
					Grid[i, h].TileControl.MyXY = new XY(i, h);
					Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
					// The vacated cell becomes an empty Tile, so it is fed in turn when row h + 1
					// is processed.
					Grid[i, h + 1] = new Tile();
					TileWait[i, h] = 1;
					checksetroad = true;
				}
				else if (MapLevel[i, h + 1] == 3)
				{
					// Code-3 cells hold no tile and are skipped over: the first cell above that is
					// not coded 3 is examined, and if it holds a tile, that tile lands here within
					// this one pass. A non-tile there, or the top edge, leaves the hole for a
					// later pass.
					int tileonmap = -1;
					int j4 = h + 1;
					while (j4 < GridHeight)
					{
						if (MapLevel[i, j4] == 3)
						{
							j4++;
							continue;
						}
						if (Grid[i, j4].TileType >= 0)
						{
							tileonmap = j4;
						}
						break;
					}
					if (tileonmap != -1)
					{
						Grid[i, h] = Grid[i, tileonmap];
						Grid[i, h].TileControl.MyXY = new XY(i, h);
						Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
						Grid[i, tileonmap] = new Tile();
						TileWait[i, h] = 1;
						checksetroad = true;
					}
				}
				else
				{
					// Straight above is neither a tile nor a code-3 cell. A diagonal slide is
					// allowed only when CheckTileUnderBrick finds the column above sealed, so
					// holes that will be fed from above are not filled sideways.
					if (!CheckTileUnderBrick(i, h))
					{
						continue;
					}
					// When both upper neighbours hold tiles with no hole below them, one of the
					// two is chosen at random. Otherwise the left one is tried first and then the
					// right, each only if it has no hole below it.
					if (i + 1 < GridWidth && Grid[i + 1, h + 1].TileType >= 0 && !CheckTileAboveEmpty(i + 1, h + 1) && i - 1 >= 0 && Grid[i - 1, h + 1].TileType >= 0 && !CheckTileAboveEmpty(i - 1, h + 1))
					{
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							Grid[i, h] = Grid[i + 1, h + 1];
							Grid[i, h].TileControl.MyXY = new XY(i, h);
							Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
							Grid[i + 1, h + 1] = new Tile();
							TileWait[i, h] = 1;
							checksetroad = true;
						}
						else
						{
							Grid[i, h] = Grid[i - 1, h + 1];
							Grid[i, h].TileControl.MyXY = new XY(i, h);
							Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
							Grid[i - 1, h + 1] = new Tile();
							TileWait[i, h] = 1;
							checksetroad = true;
						}
					}
					else if (i - 1 >= 0 && Grid[i - 1, h + 1].TileType >= 0 && !CheckTileAboveEmpty(i - 1, h + 1))
					{
						Grid[i, h] = Grid[i - 1, h + 1];
						Grid[i, h].TileControl.MyXY = new XY(i, h);
						Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
						Grid[i - 1, h + 1] = new Tile();
						TileWait[i, h] = 1;
						checksetroad = true;
					}
					else if (i + 1 < GridWidth && Grid[i + 1, h + 1].TileType >= 0 && !CheckTileAboveEmpty(i + 1, h + 1))
					{
						Grid[i, h] = Grid[i + 1, h + 1];
						Grid[i, h].TileControl.MyXY = new XY(i, h);
						Grid[i, h].TileControl.roadposition.Add(new Vector3(i - Fixcenter_x, h - Fixcenter_y, 0f));
						Grid[i + 1, h + 1] = new Tile();
						TileWait[i, h] = 1;
						checksetroad = true;
					}
				}
			}
		}
		// Tiles that did not move in a pass where something did move get a padding entry, so every
		// road list stays aligned pass by pass.
		if (checksetroad)
		{
			for (int j5 = 0; j5 < GridWidth; j5++)
			{
				for (int i = 0; i < GridHeight; i++)
				{
					if (Grid[j5, i].TileType >= 0 && TileWait[j5, i] != 1)
					{
						Grid[j5, i].TileControl.roadposition.Add(new Vector3(0f, 0f, -99f));
					}
				}
			}
		}
		// TileWait only describes the current pass, so it is cleared before the next one.
		for (int k = 0; k < GridWidth; k++)
		{
			for (int l = 0; l < GridHeight; l++)
			{
				TileWait[k, l] = 0;
			}
		}
	}

	/// <summary>
	/// Turns a cell into a playable tile of the given colour and special. A pooled tile object is
	/// spawned on the cell, its sprite is set for line and explosive specials, the jewel-block
	/// marker is removed and the cell is coded 1, so from then on the run scans read the tile from
	/// Grid.
	/// </summary>
	public void BreakTileBlock(int x, int y, int _tiletype, Special _special)
	{
		GameObject newTile = SimplePool.Spawn(TilePrefabs[_tiletype], new Vector2(x - Fixcenter_x, y - Fixcenter_y), Quaternion.identity);
		TileControl tileControl = newTile.GetComponent<TileControl>();
		tileControl.GridManager = this;
		tileControl.MyXY = new XY(x, y);
		Grid[x, y] = new Tile(_tiletype, newTile, tileControl, _special, blowup: false);
		SetSpriteDiamond(Grid[x, y], _special);
		MapJewelBlock[x, y] = -1;
		MapLevel[x, y] = 1;
	}

	/// <summary>
	/// Plans and starts one refill: FindRoadTile passes repeat until one moves nothing, and each
	/// tile with a road is then started. Example: if passes 0, 1 and 2 move tiles and pass 3 does
	/// not, loop ends at 4. When nothing had to move, the match check starts here; otherwise
	/// ReportTileStopped starts it when movingTiles returns to zero.
	/// </summary>
	public IEnumerator MoveZigZag()
	{
		// delay is 2 when the previous wave fired a line or explosive special.
		if (delay == 2)
		{
			yield return new WaitForSeconds(0.2f);
		}
		// Spawn stacking and per-pass marks start fresh for every refill.
		for (int i = 0; i < GridWidth; i++)
		{
			totaltilecreate[i] = 0;
			for (int j = 0; j < GridHeight; j++)
			{
				TileWait[i, j] = 0;
			}
		}
		// Set true once so the loop runs at least one pass.
		checksetroad = true;
		loop = 0;
		while (checksetroad)
		{
			checksetroad = false;
			FindRoadTile();
			loop++;
		}
		alltilenomove = true;
		for (int h = 0; h < GridWidth; h++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				// When any pass moved something, every tile received at least a padding entry, so
				// all of them are started together.
				if (Grid[h, i].TileType >= 0 && Grid[h, i].TileControl.roadposition.Count > 0)
				{
					alltilenomove = false;
					Grid[h, i].TileControl.StartMoveZigZag();
				}
			}
		}
		// No tile had to move, so none will report stopping; the check runs here directly,
		// followed by the same flag updates ReportTileStopped makes.
		if (alltilenomove)
		{
			// In the plain-scan case StartCheckMatches reaches its verdict before it first yields,
			// so when it found a match it has already cleared checkswap and the lines below only
			// arm specials.
			CheckMatches();
			for (int l = 0; l < GridWidth; l++)
			{
				for (int k = 0; k < GridHeight; k++)
				{
					if (Grid[l, k].special != Special.None)
					{
						Grid[l, k].pre_blow_up = true;
					}
				}
			}
			if (PlayerInput.checkswap)
			{
				PlayerInput.checkswap_match = true;
			}
		}
	}

	/// <summary>
	/// Builds the static parts of the level from the cell codes, reduces MapLevel to the codes the
	/// grid logic uses, and deals the tiles with CreateGrid. It runs after Awake, so the arrays and
	/// Fixcenter values already exist.
	/// </summary>
	private void Start()
	{
		Screen.SetResolution(Screen.width, Screen.height, true);
		bool haspuzzle = false;
		Grid = new Tile[GridWidth, GridHeight];
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				// Codes 56 to 74 are puzzle pieces; any one of them turns on the puzzle UI.
				if (MapLevel[i, j] >= 56 && MapLevel[i, j] <= 74)
				{
					haspuzzle = true;
				}
				// Background squares form a checkerboard by the parity of x + y. Cells coded 2 or
				// 3 get no square and are flagged in TileEmpty instead.
				if (MapLevel[i, j] != 2 && MapLevel[i, j] != 3)
				{
					if ((i + j) % 2 == 0)
					{
						SimplePool.Spawn(tilewhiteprefab, new Vector3(i - Fixcenter_x, j - Fixcenter_y, 0f), Quaternion.identity);
					}
					else
					{
						SimplePool.Spawn(tileblackprefab, new Vector3(i - Fixcenter_x, j - Fixcenter_y, 0f), Quaternion.identity);
					}
				}
				else
				{
					TileEmpty[i, j] = true;
				}
			}
		}
		if (haspuzzle)
		{
			PinUIobject.SetActive(true);
		}
		for (int j2 = 0; j2 < GridWidth; j2++)
		{
			for (int k = 0; k < GridHeight; k++)
			{
				// Obstacles by cell code: 11 to 15 spawn break boxes, 21 to 23 jelly, 30 to 46
				// jewel blocks and 51 to 53 box jewels. Each object's array slot is filled so
				// later hits can find it.
				switch (MapLevel[j2, k])
				{
				case 11:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().levelmanager = _levelmanager;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(j2, k);
					breakboxobject[j2, k] = newbreakbox;
					break;
				}
				case 12:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().levelmanager = _levelmanager;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(j2, k);
					breakboxobject[j2, k] = newbreakbox;
					break;
				}
				case 13:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[2], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().levelmanager = _levelmanager;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(j2, k);
					breakboxobject[j2, k] = newbreakbox;
					break;
				}
				case 14:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[3], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().levelmanager = _levelmanager;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(j2, k);
					breakboxobject[j2, k] = newbreakbox;
					break;
				}
				case 15:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[4], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().levelmanager = _levelmanager;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(j2, k);
					breakboxobject[j2, k] = newbreakbox;
					break;
				}
				case 21:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[j2, k] = newjelly;
					newjelly.GetComponent<JellyBreak>().levelmanager = _levelmanager;
					break;
				}
				case 22:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[j2, k] = newjelly;
					newjelly.GetComponent<JellyBreak>().levelmanager = _levelmanager;
					break;
				}
				case 23:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[2], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[j2, k] = newjelly;
					newjelly.GetComponent<JellyBreak>().levelmanager = _levelmanager;
					break;
				}
				case 30:
				{
					// Each jewel block rolls a random colour, kept both on its component and in
					// MapJewelBlock; the run scans and the move search read the latter.
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel30 = Instantiate(JewelBlockNomalPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel30.GetComponent<JewelBlock>().grimanager = this;
					newjewel30.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel30.GetComponent<JewelBlock>().myX = j2;
					newjewel30.GetComponent<JewelBlock>().myY = k;
					newjewel30.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel30;
					break;
				}
				case 31:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel31 = Instantiate(JewelBlockNomalPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel31.GetComponent<JewelBlock>().grimanager = this;
					newjewel31.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel31.GetComponent<JewelBlock>().myX = j2;
					newjewel31.GetComponent<JewelBlock>().myY = k;
					newjewel31.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel31;
					break;
				}
				case 35:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel35 = Instantiate(JewelBlockHozPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel35.GetComponent<JewelBlock>().grimanager = this;
					newjewel35.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel35.GetComponent<JewelBlock>().myX = j2;
					newjewel35.GetComponent<JewelBlock>().myY = k;
					newjewel35.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel35;
					break;
				}
				case 36:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel36 = Instantiate(JewelBlockHozPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel36.GetComponent<JewelBlock>().grimanager = this;
					newjewel36.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel36.GetComponent<JewelBlock>().myX = j2;
					newjewel36.GetComponent<JewelBlock>().myY = k;
					newjewel36.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel36;
					break;
				}
				case 40:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel40 = Instantiate(JewelBlockVerPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel40.GetComponent<JewelBlock>().grimanager = this;
					newjewel40.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel40.GetComponent<JewelBlock>().myX = j2;
					newjewel40.GetComponent<JewelBlock>().myY = k;
					newjewel40.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel40;
					break;
				}
				case 41:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel41 = Instantiate(JewelBlockVerPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel41.GetComponent<JewelBlock>().grimanager = this;
					newjewel41.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel41.GetComponent<JewelBlock>().myX = j2;
					newjewel41.GetComponent<JewelBlock>().myY = k;
					newjewel41.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel41;
					break;
				}
				case 45:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel45 = Instantiate(JewelBlockBomPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel45.GetComponent<JewelBlock>().grimanager = this;
					newjewel45.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel45.GetComponent<JewelBlock>().myX = j2;
					newjewel45.GetComponent<JewelBlock>().myY = k;
					newjewel45.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel45;
					break;
				}
				case 46:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newjewel46 = Instantiate(JewelBlockBomPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newjewel46.GetComponent<JewelBlock>().grimanager = this;
					newjewel46.GetComponent<JewelBlock>().levelmanager = _levelmanager;
					newjewel46.GetComponent<JewelBlock>().myX = j2;
					newjewel46.GetComponent<JewelBlock>().myY = k;
					newjewel46.GetComponent<JewelBlock>().JewelBlockType = jeweltype;
					MapJewelBlock[j2, k] = jeweltype;
					JewelBlockObject[j2, k] = newjewel46;
					break;
				}
				case 51:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					// A box jewel's random colour is kept only on its component;
					// CheckBoxJewelAroundTile compares it with the colour of each cleared
					// neighbour.
					GameObject newboxjewel51 = Instantiate(BoxJewelPrefabs[0], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newboxjewel51.GetComponent<BoxJewels>().grimanager = this;
					newboxjewel51.GetComponent<BoxJewels>().levelmanager = _levelmanager;
					newboxjewel51.GetComponent<BoxJewels>().myX = j2;
					newboxjewel51.GetComponent<BoxJewels>().myY = k;
					newboxjewel51.GetComponent<BoxJewels>().BoxJewelType = jeweltype;
					BoxJewelObject[j2, k] = newboxjewel51;
					break;
				}
				case 52:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newboxjewel52 = Instantiate(BoxJewelPrefabs[1], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newboxjewel52.GetComponent<BoxJewels>().grimanager = this;
					newboxjewel52.GetComponent<BoxJewels>().levelmanager = _levelmanager;
					newboxjewel52.GetComponent<BoxJewels>().myX = j2;
					newboxjewel52.GetComponent<BoxJewels>().myY = k;
					newboxjewel52.GetComponent<BoxJewels>().BoxJewelType = jeweltype;
					BoxJewelObject[j2, k] = newboxjewel52;
					break;
				}
				case 53:
				{
					int jeweltype = UnityEngine.Random.Range(0, TilePrefabs.Length);
					GameObject newboxjewel53 = Instantiate(BoxJewelPrefabs[2], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					newboxjewel53.GetComponent<BoxJewels>().grimanager = this;
					newboxjewel53.GetComponent<BoxJewels>().levelmanager = _levelmanager;
					newboxjewel53.GetComponent<BoxJewels>().myX = j2;
					newboxjewel53.GetComponent<BoxJewels>().myY = k;
					newboxjewel53.GetComponent<BoxJewels>().BoxJewelType = jeweltype;
					BoxJewelObject[j2, k] = newboxjewel53;
					break;
				}
				}
				if (MapLevel[j2, k] == 56 || MapLevel[j2, k] == 57)
				{
					// Pieces take prefabs in the order cells are scanned (columns left to right,
					// each bottom to top): the collection's current count is the index. So the
					// first cell coded 56 gets Puzzle22prefab[0], the next gets [1], and so on.
					GameObject newpuzzlepart = Instantiate(Puzzle22prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata.puzzlegameobject = newpuzzlepart;
					puzzledata.x = j2;
					puzzledata.y = k;
					// Range(1, 4) yields 1, 2 or 3 quarter turns and never 0. Since a collection
					// counts as solved when all its pieces have RotateValue 0, no piece starts
					// solved.
					puzzledata.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata.RotateValue);
					puzzledata.isblock = false;
					puzzledata.isrotating = false;
					puzzledata._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata);
				}
				if (MapLevel[j2, k] == 58 || MapLevel[j2, k] == 59)
				{
					// Codes 58 and 59 use collections 2 and 3 with their own prefab set, following
					// the same index rule.
					GameObject newpuzzlepart = Instantiate(Puzzle22_2prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata2 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata2.puzzlegameobject = newpuzzlepart;
					puzzledata2.x = j2;
					puzzledata2.y = k;
					puzzledata2.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata2.RotateValue);
					puzzledata2.isblock = false;
					puzzledata2.isrotating = false;
					puzzledata2._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata2);
				}
				if (MapLevel[j2, k] == 69 || MapLevel[j2, k] == 70)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle31prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata3 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata3.puzzlegameobject = newpuzzlepart;
					puzzledata3.x = j2;
					puzzledata3.y = k;
					puzzledata3.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata3.RotateValue);
					puzzledata3.isblock = false;
					puzzledata3.isrotating = false;
					puzzledata3._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata3);
				}
				if (MapLevel[j2, k] == 71 || MapLevel[j2, k] == 72)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle14prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata4 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata4.puzzlegameobject = newpuzzlepart;
					puzzledata4.x = j2;
					puzzledata4.y = k;
					puzzledata4.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata4.RotateValue);
					puzzledata4.isblock = false;
					puzzledata4.isrotating = false;
					puzzledata4._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata4);
				}
				if (MapLevel[j2, k] == 73 || MapLevel[j2, k] == 74)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle24prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata5 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata5.puzzlegameobject = newpuzzlepart;
					puzzledata5.x = j2;
					puzzledata5.y = k;
					puzzledata5.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata5.RotateValue);
					puzzledata5.isblock = false;
					puzzledata5.isrotating = false;
					puzzledata5._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata5);
				}
				// Codes 60 to 68 are grouped three per shape, each code still keeping its own
				// collection at code - 56.
				if (MapLevel[j2, k] >= 60 && MapLevel[j2, k] <= 62)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle23prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata6 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata6.puzzlegameobject = newpuzzlepart;
					puzzledata6.x = j2;
					puzzledata6.y = k;
					puzzledata6.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata6.RotateValue);
					puzzledata6.isblock = false;
					puzzledata6.isrotating = false;
					puzzledata6._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata6);
				}
				if (MapLevel[j2, k] >= 63 && MapLevel[j2, k] <= 65)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle32prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata7 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata7.puzzlegameobject = newpuzzlepart;
					puzzledata7.x = j2;
					puzzledata7.y = k;
					puzzledata7.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata7.RotateValue);
					puzzledata7.isblock = false;
					puzzledata7.isrotating = false;
					puzzledata7._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata7);
				}
				if (MapLevel[j2, k] >= 66 && MapLevel[j2, k] <= 68)
				{
					GameObject newpuzzlepart = Instantiate(Puzzle33prefab[AllCollectionPuzzle[MapLevel[j2, k] - 56].Count], new Vector3(j2 - Fixcenter_x, k - Fixcenter_y, 0f), Quaternion.identity);
					PuzzleData puzzledata8 = newpuzzlepart.GetComponent<PuzzleData>();
					puzzledata8.puzzlegameobject = newpuzzlepart;
					puzzledata8.x = j2;
					puzzledata8.y = k;
					puzzledata8.RotateValue = UnityEngine.Random.Range(1, 4);
					newpuzzlepart.transform.rotation = Quaternion.Euler(0f, 0f, 90 * puzzledata8.RotateValue);
					puzzledata8.isblock = false;
					puzzledata8.isrotating = false;
					puzzledata8._grimanager = this;
					AllCollectionPuzzle[MapLevel[j2, k] - 56].Add(puzzledata8);
				}
				// The brick is placed before the rewrite below, so only cells coded 0 in the file
				// get one.
				if (MapLevel[j2, k] == 0)
				{
					SimplePool.Spawn(brick, new Vector2(j2 - Fixcenter_x, k - Fixcenter_y), Quaternion.identity);
				}
				// The codes are reduced from here on. 2 and 11 to 19 become 0, jelly codes 21 to
				// 29 become 1 so tiles live under the jelly, and 30 to 75, which covers the
				// jewel-block, box-jewel and puzzle codes handled above, become 0. A cell coded 0
				// holds no tile and breaks runs unless a jewel block sits on it.
				if (MapLevel[j2, k] == 2 || (MapLevel[j2, k] > 10 && MapLevel[j2, k] < 20))
				{
					MapLevel[j2, k] = 0;
				}
				if (MapLevel[j2, k] > 20 && MapLevel[j2, k] < 30)
				{
					MapLevel[j2, k] = 1;
				}
				if (MapLevel[j2, k] >= 30 && MapLevel[j2, k] <= 75)
				{
					MapLevel[j2, k] = 0;
				}
			}
		}
		// The deal comes after the rewrite, so only cells now coded 1 receive tiles.
		CreateGrid();
		addscore = 0;
	}

	/// <summary>
	/// Rebuilds the board from MapLevel using Instantiate rather than the pool: new Grid, box and
	/// jelly arrays, background squares on cells not coded 2 or 3, boxes, jelly and bricks, and
	/// then a new deal through CreateGrid.
	/// </summary>
	public void resetmap()
	{
		Grid = new Tile[GridWidth, GridHeight];
		breakboxobject = new GameObject[GridWidth, GridHeight];
		jellyobject = new GameObject[GridWidth, GridHeight];
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (MapLevel[i, j] != 2 && MapLevel[i, j] != 3)
				{
					// -9 fills cells that have a background until CreateGrid overwrites the whole
					// grid; cells coded 2 or 3 stay null until then.
					Grid[i, j] = new Tile(-9);
					if ((i + j) % 2 == 0)
					{
						Instantiate(tilewhiteprefab, new Vector3(i - Fixcenter_x, j - Fixcenter_y, 0f), Quaternion.identity);
					}
					else
					{
						Instantiate(tileblackprefab, new Vector3(i - Fixcenter_x, j - Fixcenter_y, 0f), Quaternion.identity);
					}
				}
			}
		}
		for (int k = 0; k < GridWidth; k++)
		{
			for (int l = 0; l < GridHeight; l++)
			{
				switch (MapLevel[k, l])
				{
				case 11:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[0], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(k, l);
					breakboxobject[k, l] = newbreakbox;
					break;
				}
				case 12:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[1], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(k, l);
					breakboxobject[k, l] = newbreakbox;
					break;
				}
				case 13:
				{
					GameObject newbreakbox = Instantiate(BreakBoxPrefab[2], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					newbreakbox.GetComponent<BreakBox>().grimanager = this;
					newbreakbox.GetComponent<BreakBox>().myXY = new XY(k, l);
					breakboxobject[k, l] = newbreakbox;
					break;
				}
				case 21:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[0], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[k, l] = newjelly;
					break;
				}
				case 22:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[1], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[k, l] = newjelly;
					break;
				}
				case 23:
				{
					GameObject newjelly = Instantiate(JellyPrefabs[2], new Vector3(k - Fixcenter_x, l - Fixcenter_y, 0f), Quaternion.identity);
					jellyobject[k, l] = newjelly;
					break;
				}
				}
				if (MapLevel[k, l] == 0)
				{
					SimplePool.Spawn(brick, new Vector2(k - Fixcenter_x, l - Fixcenter_y), Quaternion.identity);
				}
				if (MapLevel[k, l] == 2 || (MapLevel[k, l] > 10 && MapLevel[k, l] < 20))
				{
					MapLevel[k, l] = 0;
				}
				if (MapLevel[k, l] > 20 && MapLevel[k, l] < 30)
				{
					MapLevel[k, l] = 1;
				}
			}
		}
		CreateGrid();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Deals a fresh board on the logical grid only: each cell coded 1 gets a random colour and
	/// every other cell TileType -8. The deal is discarded and redone while CheckCreateMatched
	/// finds a ready run of three or CheckNoMoveMatched finds no possible move. Objects are spawned
	/// only for the accepted deal, by CreateGridAnimation.
	/// </summary>
	private void CreateGrid()
	{
		// Stays true until CreateGridAnimation finishes spawning.
		createormix = true;
		for (int j = 0; j < GridWidth; j++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				if (MapLevel[j, i] == 1)
				{
					int randomtile = UnityEngine.Random.Range(0, TilePrefabs.Length);
					Grid[j, i] = new Tile(randomtile);
				}
				else if (MapLevel[j, i] != 1)
				{
					Grid[j, i] = new Tile(-8);
				}
			}
		}
		// Each retry is a fresh recursive call, so nothing is spawned for rejected deals.
		if (CheckCreateMatched() || CheckNoMoveMatched())
		{
			CreateGrid();
		}
		else
		{
			StartCoroutine(CreateGridAnimation());
		}
	}

	/// <summary>
	/// Rerolls the colour of every plain, non-fruit tile in place, keeping specials, the fruit and
	/// blocked cells, and repeats until no ready run exists and a move does. The new records have
	/// no GameObject: ShowNoPossible despawns the old objects first and MixGridAnimation spawns the
	/// new ones.
	/// </summary>
	private void MixTile()
	{
		createormix = true;
		for (int j = 0; j < GridWidth; j++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				// TileType 50 is the fruit, so it keeps its record and object.
				if (Grid[j, i].TileType >= 0 && Grid[j, i].special == Special.None && Grid[j, i].TileType != 50)
				{
					int randomtile = UnityEngine.Random.Range(0, TilePrefabs.Length);
					Grid[j, i] = new Tile(randomtile, Special.None);
				}
			}
		}
		if (CheckCreateMatched() || CheckNoMoveMatched())
		{
			MixTile();
		}
		else
		{
			StartCoroutine(MixGridAnimation());
		}
	}

	/// <summary>
	/// Spawns tile objects for the accepted deal one column at a time, 0.07 s apart, parents them
	/// to map and names each "x/y". It then clears createormix and starts the level manager's start
	/// menu.
	/// </summary>
	private IEnumerator CreateGridAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		for (int x = 0; x < GridWidth; x++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (MapLevel[x, j] == 1)
				{
					// The colour rolled by CreateGrid is kept; only the object and TileControl are
					// added to the record.
					int randomtile = Grid[x, j].TileType;
					GameObject newTile = SimplePool.Spawn(TilePrefabs[randomtile], new Vector2(x - Fixcenter_x, j - Fixcenter_y), Quaternion.identity);
					newTile.transform.SetParent(map);
					TileControl tileControl = newTile.GetComponent<TileControl>();
					Grid[x, j] = new Tile(randomtile, newTile, tileControl, Special.None, blowup: false);
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(x, j);
					newTile.name = x + "/" + j;
				}
			}
			yield return new WaitForSeconds(0.07f);
		}
		yield return new WaitForSeconds(0.1f);
		createormix = false;
		StartCoroutine(_levelmanager.ShowmenuStart());
	}

	/// <summary>
	/// Spawns new objects for exactly the cells MixTile rerolled, one column every 0.05 s, and then
	/// clears createormix.
	/// </summary>
	private IEnumerator MixGridAnimation()
	{
		for (int x = 0; x < GridWidth; x++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (Grid[x, j].TileType >= 0 && Grid[x, j].special == Special.None && Grid[x, j].TileType != 50)
				{
					int randomtile = Grid[x, j].TileType;
					GameObject newTile = SimplePool.Spawn(TilePrefabs[randomtile], new Vector2(x - Fixcenter_x, j - Fixcenter_y), Quaternion.identity);
					newTile.transform.SetParent(map);
					TileControl tileControl = newTile.GetComponent<TileControl>();
					Grid[x, j] = new Tile(randomtile, newTile, tileControl, Special.None, blowup: false);
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(x, j);
					newTile.name = x + "/" + j;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
		createormix = false;
	}

	/// <summary>
	/// Swaps the two cells' records by building a fresh Tile from each, so each cell gets the
	/// other's type, object, special and pre_blow_up. Only Grid changes here; TileControl.MyXY and
	/// positions are left as they were.
	/// </summary>
	public void SwitchTiles(XY firstXY, XY secondXY)
	{
		Tile tile = new Tile(Grid[firstXY.X, firstXY.Y].TileType, Grid[firstXY.X, firstXY.Y].GO, Grid[firstXY.X, firstXY.Y].TileControl, Grid[firstXY.X, firstXY.Y].special, Grid[firstXY.X, firstXY.Y].pre_blow_up);
		Tile tile2 = new Tile(Grid[secondXY.X, secondXY.Y].TileType, Grid[secondXY.X, secondXY.Y].GO, Grid[secondXY.X, secondXY.Y].TileControl, Grid[secondXY.X, secondXY.Y].special, Grid[secondXY.X, secondXY.Y].pre_blow_up);
		Grid[firstXY.X, firstXY.Y] = tile2;
		Grid[secondXY.X, secondXY.Y] = tile;
	}

	/// <summary>
	/// True when no colour special is on the board. The no-moves reshuffle in StartCheckMatches
	/// requires this along with CheckNoMoveMatched.
	/// </summary>
	public bool CheckNoTileColor()
	{
		for (int j = 0; j < GridWidth; j++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				if (Grid[j, i].special == Special.Color)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// True when no two specials sit next to each other horizontally or vertically. A pair of
	/// adjacent specials therefore blocks the no-moves reshuffle in StartCheckMatches.
	/// </summary>
	public bool CheckNoComboSpecial()
	{
		for (int j = 0; j < GridWidth - 1; j++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				if (Grid[j, i].special != Special.None && Grid[j + 1, i].special != Special.None)
				{
					return false;
				}
			}
		}
		for (int k = 0; k < GridHeight - 1; k++)
		{
			for (int l = 0; l < GridWidth; l++)
			{
				if (Grid[l, k].special != Special.None && Grid[l, k + 1].special != Special.None)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Shows the special sprite from the tile's own TileControl for line and explosive specials.
	/// Color and None leave the sprite unchanged, and the tile must have a GameObject.
	/// </summary>
	public void SetSpriteDiamond(Tile tile, Special special_type)
	{
		switch (special_type)
		{
		case Special.Vertical:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._vertical;
			break;
		case Special.Horizontal:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._horizontal;
			break;
		case Special.Explosive:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._explosive;
			break;
		}
	}

	/// <summary>
	/// The same sprite change after 0.99 s. It acts on the Tile record it was given, even if that
	/// record has left Grid by then.
	/// </summary>
	private IEnumerator SetSpriteFruit(Tile tile, Special special_type)
	{
		yield return new WaitForSeconds(0.99f);
		switch (special_type)
		{
		case Special.Vertical:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._vertical;
			break;
		case Special.Horizontal:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._horizontal;
			break;
		case Special.Explosive:
			tile.GO.GetComponentInChildren<SpriteRenderer>().sprite = tile.TileControl._explosive;
			break;
		}
	}

	/// <summary>
	/// StartCheckMatches runs as a coroutine, so this returns before any clearing is done.
	/// </summary>
	public void CheckMatches()
	{
		StartCoroutine(StartCheckMatches());
	}

	private void StartCheckMatches2()
	{
		List<XY> checkingTiles = new List<XY>();
		List<XY> tilesToDestroy = new List<XY>();
		List<List<XY>> columnruns = new List<List<XY>>();
		List<List<XY>> rowruns = new List<List<XY>>();
		for (int k = 0; k < GridWidth; k++)
		{
			int tiletype = -1;
			int lasttype = -1;
			for (int m = 0; m < GridHeight; m++)
			{
				if (MapJewelBlock[k, m] >= 0)
				{
					tiletype = MapJewelBlock[k, m];
				}
				else
				{
					tiletype = Grid[k, m].TileType;
				}
				if (tiletype != lasttype || (MapLevel[k, m] != 1 && JewelBlockObject[k, m] == null) || tiletype == -1)
				{
					if (checkingTiles.Count >= 3)
					{
						checkingTiles.Add(new XY(k, 500));
						columnruns.Add(checkingTiles);
					}
					checkingTiles.Clear();
				}
				checkingTiles.Add(new XY(k, m));
				lasttype = tiletype;
			}
		}
		for (int j = 0; j < GridHeight; j++)
		{
			int tiletype = -1;
			int lasttype = -1;
			for (int i = 0; i < GridWidth; i++)
			{
				if (MapJewelBlock[i, j] >= 0)
				{
					tiletype = MapJewelBlock[i, j];
				}
				else
				{
					tiletype = Grid[i, j].TileType;
				}
				if (tiletype != lasttype || (MapLevel[i, j] != 1 && JewelBlockObject[i, j] == null) || tiletype == -1)
				{
					if (checkingTiles.Count >= 3)
					{
						rowruns.Add(checkingTiles);
					}
					checkingTiles.Clear();
				}
				checkingTiles.Add(new XY(i, j));
				lasttype = tiletype;
			}
		}
		foreach (List<XY> row in rowruns)
		{
			for (int l = 0; l < row.Count; l++)
			{
				foreach (List<XY> column in columnruns)
				{
					if (column[column.Count - 1].X != row[l].X)
					{
						continue;
					}
					for (int g = 0; g < column.Count - 1; g++)
					{
						if (row[l].X != column[g].X || row[l].Y != column[g].Y)
						{
							continue;
						}
						if (row.Count <= 4 && column.Count - 1 <= 4 && Grid[column[g].X, column[g].Y].GO != null)
						{
							GameObject newTile = SimplePool.Spawn(Grid[column[g].X, column[g].Y].GO, Grid[column[g].X, column[g].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(column[g].X, column[g].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._explosive;
							Tile newTileSpecial = new Tile(Grid[column[g].X, column[g].Y].TileType, newTile, tileControl, Special.Explosive, blowup: true);
							posSpecialCreated.Add(new XY(column[g].X, column[g].Y));
							tileSpecialCreated.Add(newTileSpecial);
							row.Insert(0, new XY(400, 0));
							column.Insert(0, new XY(400, 0));
						}
						if (row.Count >= 5 || column.Count - 1 >= 5)
						{
							if (Grid[column[g].X, column[g].Y].GO == null)
							{
								continue;
							}
							GameObject newTile = SimplePool.Spawn(Grid[column[g].X, column[g].Y].GO, Grid[column[g].X, column[g].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(column[g].X, column[g].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
							Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
							posSpecialCreated.Add(new XY(column[g].X, column[g].Y));
							tileSpecialCreated.Add(newTileSpecial);
							row.Insert(0, new XY(400, 0));
							column.Insert(0, new XY(400, 0));
						}
					}
				}
			}
		}
		for (int f = 0; f < columnruns.Count; f++)
		{
			columnruns[f].RemoveAt(columnruns[f].Count - 1);
			tilesToDestroy.AddRange(columnruns[f]);
		}
		for (int e = 0; e < rowruns.Count; e++)
		{
			tilesToDestroy.AddRange(rowruns[e]);
		}
		foreach (List<XY> row in rowruns)
		{
			if (row[0].X == 400)
			{
				continue;
			}
			if (PlayerInput.is_selected)
			{
				bool IsFindDiamond = false;
				for (int d = 0; d < row.Count; d++)
				{
					if (row[d].X == PlayerInput.selected_xy.X && row[d].Y == PlayerInput.selected_xy.Y)
					{
						IsFindDiamond = true;
					}
					if (row[d].X == PlayerInput.hit_xy.X && row[d].Y == PlayerInput.hit_xy.Y)
					{
						IsFindDiamond = true;
					}
					if (!IsFindDiamond)
					{
						continue;
					}
					if (row.Count == 4)
					{
						GameObject newTile = SimplePool.Spawn(Grid[row[d].X, row[d].Y].GO, Grid[row[d].X, row[d].Y].GO.transform.position, Quaternion.identity);
						newTile.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTile.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(row[d].X, row[d].Y);
						newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._horizontal;
						Tile newTileSpecial = new Tile(Grid[row[d].X, row[d].Y].TileType, newTile, tileControl, Special.Horizontal, blowup: true);
						posSpecialCreated.Add(new XY(row[d].X, row[d].Y));
						tileSpecialCreated.Add(newTileSpecial);
					}
					else if (row.Count >= 5)
					{
						GameObject newTile = SimplePool.Spawn(Grid[row[d].X, row[d].Y].GO, Grid[row[d].X, row[d].Y].GO.transform.position, Quaternion.identity);
						newTile.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTile.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(row[d].X, row[d].Y);
						newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
						Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
						posSpecialCreated.Add(new XY(row[d].X, row[d].Y));
						tileSpecialCreated.Add(newTileSpecial);
					}
					break;
				}
				continue;
			}
			int randomtile = UnityEngine.Random.Range(0, row.Count);
			if (row.Count == 4)
			{
				GameObject newTile = SimplePool.Spawn(Grid[row[randomtile].X, row[randomtile].Y].GO, Grid[row[randomtile].X, row[randomtile].Y].GO.transform.position, Quaternion.identity);
				newTile.GetComponentInChildren<Renderer>().enabled = false;
				TileControl tileControl = newTile.GetComponent<TileControl>();
				tileControl.GridManager = this;
				tileControl.MyXY = new XY(row[randomtile].X, row[randomtile].Y);
				newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._horizontal;
				Tile newTileSpecial = new Tile(Grid[row[randomtile].X, row[randomtile].Y].TileType, newTile, tileControl, Special.Horizontal, blowup: true);
				posSpecialCreated.Add(new XY(row[randomtile].X, row[randomtile].Y));
				tileSpecialCreated.Add(newTileSpecial);
			}
			else if (row.Count >= 5)
			{
				GameObject newTile = SimplePool.Spawn(Grid[row[randomtile].X, row[randomtile].Y].GO, Grid[row[randomtile].X, row[randomtile].Y].GO.transform.position, Quaternion.identity);
				newTile.GetComponentInChildren<Renderer>().enabled = false;
				TileControl tileControl = newTile.GetComponent<TileControl>();
				tileControl.GridManager = this;
				tileControl.MyXY = new XY(row[randomtile].X, row[randomtile].Y);
				newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
				Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
				posSpecialCreated.Add(new XY(row[randomtile].X, row[randomtile].Y));
				tileSpecialCreated.Add(newTileSpecial);
			}
		}
		foreach (List<XY> column in columnruns)
		{
			if (column[0].X == 400)
			{
				continue;
			}
			if (PlayerInput.is_selected)
			{
				bool IsFindDiamond = false;
				for (int c = 0; c < column.Count; c++)
				{
					if (column[c].X == PlayerInput.selected_xy.X && column[c].Y == PlayerInput.selected_xy.Y)
					{
						IsFindDiamond = true;
					}
					if (column[c].X == PlayerInput.hit_xy.X && column[c].Y == PlayerInput.hit_xy.Y)
					{
						IsFindDiamond = true;
					}
					if (!IsFindDiamond)
					{
						continue;
					}
					if (column.Count == 4)
					{
						GameObject newTile = SimplePool.Spawn(Grid[column[c].X, column[c].Y].GO, Grid[column[c].X, column[c].Y].GO.transform.position, Quaternion.identity);
						newTile.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTile.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(column[c].X, column[c].Y);
						newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._vertical;
						Tile newTileSpecial = new Tile(Grid[column[c].X, column[c].Y].TileType, newTile, tileControl, Special.Vertical, blowup: true);
						posSpecialCreated.Add(new XY(column[c].X, column[c].Y));
						tileSpecialCreated.Add(newTileSpecial);
					}
					else if (column.Count >= 5)
					{
						GameObject newTile = SimplePool.Spawn(Grid[column[c].X, column[c].Y].GO, Grid[column[c].X, column[c].Y].GO.transform.position, Quaternion.identity);
						newTile.GetComponentInChildren<Renderer>().enabled = false;
						TileControl tileControl = newTile.GetComponent<TileControl>();
						tileControl.GridManager = this;
						tileControl.MyXY = new XY(column[c].X, column[c].Y);
						newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
						Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
						posSpecialCreated.Add(new XY(column[c].X, column[c].Y));
						tileSpecialCreated.Add(newTileSpecial);
					}
					break;
				}
				continue;
			}
			int randomtile = UnityEngine.Random.Range(0, column.Count);
			if (column.Count == 4)
			{
				GameObject newTile = SimplePool.Spawn(Grid[column[randomtile].X, column[randomtile].Y].GO, Grid[column[randomtile].X, column[randomtile].Y].GO.transform.position, Quaternion.identity);
				newTile.GetComponentInChildren<Renderer>().enabled = false;
				TileControl tileControl = newTile.GetComponent<TileControl>();
				tileControl.GridManager = this;
				tileControl.MyXY = new XY(column[randomtile].X, column[randomtile].Y);
				newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._vertical;
				Tile newTileSpecial = new Tile(Grid[column[randomtile].X, column[randomtile].Y].TileType, newTile, tileControl, Special.Vertical, blowup: true);
				posSpecialCreated.Add(new XY(column[randomtile].X, column[randomtile].Y));
				tileSpecialCreated.Add(newTileSpecial);
			}
			else if (column.Count >= 5)
			{
				GameObject newTile = SimplePool.Spawn(Grid[column[randomtile].X, column[randomtile].Y].GO, Grid[column[randomtile].X, column[randomtile].Y].GO.transform.position, Quaternion.identity);
				newTile.GetComponentInChildren<Renderer>().enabled = false;
				TileControl tileControl = newTile.GetComponent<TileControl>();
				tileControl.GridManager = this;
				tileControl.MyXY = new XY(column[randomtile].X, column[randomtile].Y);
				newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
				Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
				posSpecialCreated.Add(new XY(column[randomtile].X, column[randomtile].Y));
				tileSpecialCreated.Add(newTileSpecial);
			}
		}
	}

	/// <summary>
	/// Decides what one check clears and starts the clearing. The PlayerInput flags for
	/// special-on-special swaps are tested first, in a fixed order, and the first one set picks a
	/// combo; otherwise the board is scanned for runs of three or more. If the resulting
	/// tilesToDestroy is not empty, the move is counted, the chosen pause runs and DestroyMatches
	/// takes over. If it is empty, the chain ends with a combo message, a level check and, when no
	/// move remains, a reshuffle. Each combo branch clears its own flag so it fires only once.
	/// </summary>
	private IEnumerator StartCheckMatches()
	{
		delay = 0;
		playedcombo3 = false;
		// Runs on every check, including the last one that finds nothing. Example: a move that
		// clears, then one cascade, then nothing gives 10, 20 and 30 over the three checks, so
		// that chain's tiles score 10 and then 20.
		if (addscore < 100)
		{
			addscore += 10;
		}
		List<XY> checkingTiles = new List<XY>();
		List<XY> tilesToDestroy = new List<XY>();
		// A colour special swapped with another tile: the cell at switch_color2 loses its special
		// and takes the colour of switch_color1, so it clears as a plain tile. Every tile or jewel
		// block of that colour is then queued, one every 0.04 s, each with a trail from
		// switch_color2.
		if (PlayerInput.is_switchcolor)
		{
			int tileType5 = Grid[PlayerInput.switch_color1.X, PlayerInput.switch_color1.Y].TileType;
			Grid[PlayerInput.switch_color2.X, PlayerInput.switch_color2.Y].special = Special.None;
			Grid[PlayerInput.switch_color2.X, PlayerInput.switch_color2.Y].TileType = tileType5;
			tilesToDestroy.Add(new XY(PlayerInput.switch_color2.X, PlayerInput.switch_color2.Y));
			for (int w = 0; w < GridWidth; w++)
			{
				for (int j = 0; j < GridHeight; j++)
				{
					if (Grid[w, j].TileType != tileType5 && MapJewelBlock[w, j] != tileType5)
					{
						continue;
					}
					yield return new WaitForSeconds(0.04f);
					tilesToDestroy.Add(new XY(w, j));
					GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(PlayerInput.switch_color2.X - Fixcenter_x, PlayerInput.switch_color2.Y - Fixcenter_y, 0f), Quaternion.identity);
					flashcreate.GetComponent<TrailFlash>().destination = new Vector3(w - Fixcenter_x, j - Fixcenter_y, 0f);
					flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
					SetColorTrailFlash(flashcreate, tileType5);
				}
			}
			// Both swap cells are queued explicitly, even when the scan above already added them.
			tilesToDestroy.Add(PlayerInput.switch_color1);
			tilesToDestroy.Add(PlayerInput.switch_color2);
			PlayerInput.is_switchcolor = false;
			delay = 1;
		}
		else if (PlayerInput.is_switchVH)
		{
			// Two line specials swapped together: the effect takes the colours of both swapped
			// tiles, and the whole column and the whole row through switch_special are queued,
			// GridHeight + GridWidth entries with the crossing cell listed twice.
			GameObject effect = SimplePool.Spawn(Effect[3], Grid[PlayerInput.switch_special.X, PlayerInput.switch_special.Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, PlayerInput.selectedtype1, 1);
			SetColorEffect(effect, PlayerInput.selectedtype2, 2);
			for (int x = 0; x < GridHeight; x++)
			{
				tilesToDestroy.Add(new XY(PlayerInput.switch_special.X, x));
			}
			for (int i = 0; i < GridWidth; i++)
			{
				tilesToDestroy.Add(new XY(i, PlayerInput.switch_special.Y));
			}
			PlayerInput.is_switchVH = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 2;
		}
		else if (PlayerInput.is_switchVH_E)
		{
			GameObject effect = SimplePool.Spawn(Effect[4], Grid[PlayerInput.switch_special.X, PlayerInput.switch_special.Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, PlayerInput.selectedtype1, 1);
			SetColorEffect(effect, PlayerInput.selectedtype2, 2);
			// Line plus explosive: three rows and three columns centred on switch_special, clipped
			// at the edges. Horizontals inside those rows and verticals inside those columns are
			// made plain, so DestroyMatches clears them without firing another blast along a line
			// that is already being cleared.
			for (int h = 0; h < GridWidth; h++)
			{
				if (Grid[h, PlayerInput.switch_special.Y].special == Special.Horizontal)
				{
					Grid[h, PlayerInput.switch_special.Y].special = Special.None;
				}
				tilesToDestroy.Add(new XY(h, PlayerInput.switch_special.Y));
				if (PlayerInput.switch_special.Y - 1 >= 0)
				{
					if (Grid[h, PlayerInput.switch_special.Y - 1].special == Special.Horizontal)
					{
						Grid[h, PlayerInput.switch_special.Y - 1].special = Special.None;
					}
					tilesToDestroy.Add(new XY(h, PlayerInput.switch_special.Y - 1));
				}
				if (PlayerInput.switch_special.Y + 1 < GridHeight)
				{
					if (Grid[h, PlayerInput.switch_special.Y + 1].special == Special.Horizontal)
					{
						Grid[h, PlayerInput.switch_special.Y + 1].special = Special.None;
					}
					tilesToDestroy.Add(new XY(h, PlayerInput.switch_special.Y + 1));
				}
			}
			for (int g = 0; g < GridHeight; g++)
			{
				if (Grid[PlayerInput.switch_special.X, g].special == Special.Vertical)
				{
					Grid[PlayerInput.switch_special.X, g].special = Special.None;
				}
				tilesToDestroy.Add(new XY(PlayerInput.switch_special.X, g));
				if (PlayerInput.switch_special.X - 1 >= 0)
				{
					if (Grid[PlayerInput.switch_special.X - 1, g].special == Special.Vertical)
					{
						Grid[PlayerInput.switch_special.X - 1, g].special = Special.None;
					}
					tilesToDestroy.Add(new XY(PlayerInput.switch_special.X - 1, g));
				}
				if (PlayerInput.switch_special.X + 1 < GridWidth)
				{
					if (Grid[PlayerInput.switch_special.X + 1, g].special == Special.Vertical)
					{
						Grid[PlayerInput.switch_special.X + 1, g].special = Special.None;
					}
					tilesToDestroy.Add(new XY(PlayerInput.switch_special.X + 1, g));
				}
			}
			PlayerInput.is_switchVH_E = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 2;
		}
		else if (PlayerInput.is_switchcolor_VH)
		{
			int tempx = 0;
			int tempy = 0;
			// Two line specials swapped with a colour special: the colour comes from the tile at
			// switch_special.
			int TileType_temp = Grid[PlayerInput.switch_special.X, PlayerInput.switch_special.Y].TileType;
			for (int x = 0; x < GridWidth; x++)
			{
				for (int i = 0; i < GridHeight; i++)
				{
					// Every tile of that colour except the cell at (colorx, colory) becomes a
					// random vertical or horizontal special, is flagged and queued, and gets a
					// trail from switch_special; its sprite changes after SetSpriteFruit's 0.99 s
					// delay, and conversions are 0.05 s apart.
					if (Grid[x, i].TileType == TileType_temp && (x != PlayerInput.colorx || i != PlayerInput.colory))
					{
						tempx = x;
						tempy = i;
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							Grid[x, i].special = Special.Vertical;
							StartCoroutine(SetSpriteFruit(Grid[x, i], Special.Vertical));
						}
						else
						{
							Grid[x, i].special = Special.Horizontal;
							StartCoroutine(SetSpriteFruit(Grid[x, i], Special.Horizontal));
						}
						Grid[x, i].pre_blow_up = true;
						tilesToDestroy.Add(new XY(x, i));
						GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(PlayerInput.switch_special.X - Fixcenter_x, PlayerInput.switch_special.Y - Fixcenter_y, 0f), Quaternion.identity);
						flashcreate.GetComponent<TrailFlash>().destination = new Vector3(x - Fixcenter_x, i - Fixcenter_y, 0f);
						flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
						SetColorTrailFlash(flashcreate, TileType_temp);
						yield return new WaitForSeconds(0.05f);
					}
					// A jewel block of that colour takes one hit instead of being queued.
					if (MapJewelBlock[x, i] == TileType_temp)
					{
						JewelBlockObject[x, i].GetComponent<JewelBlock>().Hit++;
					}
				}
			}
			// The cell at (colorx, colory) becomes a random line special as well and is queued
			// with the rest.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				tilesToDestroy.Add(new XY(PlayerInput.colorx, PlayerInput.colory));
				Grid[PlayerInput.colorx, PlayerInput.colory].special = Special.Horizontal;
				Grid[PlayerInput.colorx, PlayerInput.colory].pre_blow_up = true;
				// The sprite is borrowed from the last converted piece (tempx, tempy). If no
				// piece matched, these stay (0, 0).
				Grid[PlayerInput.colorx, PlayerInput.colory].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[tempx, tempy].TileControl._horizontal;
			}
			else
			{
				tilesToDestroy.Add(new XY(PlayerInput.colorx, PlayerInput.colory));
				Grid[PlayerInput.colorx, PlayerInput.colory].special = Special.Vertical;
				Grid[PlayerInput.colorx, PlayerInput.colory].pre_blow_up = true;
				Grid[PlayerInput.colorx, PlayerInput.colory].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[tempx, tempy].TileControl._vertical;
			}
			PlayerInput.is_switchcolor_VH = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 1;
		}
		else if (PlayerInput.is_switchcolor_color)
		{
			// Two colour specials: every tile coloured 0 to 5, every colour special and every
			// jewel block is cleared, walking from the top row down. Each loses its special so it
			// clears as a plain tile, gets a trail from (colorx, colory), and is destroyed by
			// ThreatShowAddScore 0.4 s later rather than through tilesToDestroy; cells are 0.05 s
			// apart.
			for (int j = GridHeight - 1; j >= 0; j--)
			{
				for (int x = 0; x < GridWidth; x++)
				{
					if (JewelBlockObject[x, j] != null || (Grid[x, j].TileType >= 0 && Grid[x, j].TileType <= 5) || Grid[x, j].TileType == 10)
					{
						Grid[x, j].special = Special.None;
						GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(PlayerInput.colorx - Fixcenter_x, PlayerInput.colory - Fixcenter_y, 0f), Quaternion.identity);
						flashcreate.GetComponent<TrailFlash>().destination = new Vector3(x - Fixcenter_x, j - Fixcenter_y, 0f);
						flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
						SetColorTrailFlash(flashcreate, Grid[x, j].TileType);
						StartCoroutine(ThreatShowAddScore(10, x, j));
						yield return new WaitForSeconds(0.05f);
					}
				}
			}
			// Only one cell goes into tilesToDestroy: the bottom-right cell if it qualifies,
			// otherwise (colorx, colory). Either way the list is non-empty, so the branch below
			// spends the move and starts DestroyMatches, which ends in the refill.
			if (Grid[GridWidth - 1, 0].TileType >= 0 && Grid[GridWidth - 1, 0].TileType <= 5 || Grid[GridWidth - 1, 0].TileType == 10 || JewelBlockObject[GridWidth - 1, 0] != null)
			{
				Grid[GridWidth - 1, 0].special = Special.None;
				tilesToDestroy.Add(new XY(GridWidth - 1, 0));
				GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(PlayerInput.colorx - Fixcenter_x, PlayerInput.colory - Fixcenter_y, 0f), Quaternion.identity);
				flashcreate.GetComponent<TrailFlash>().destination = new Vector3(GridWidth - 1 - Fixcenter_x, 0f - Fixcenter_y, 0f);
				flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
				SetColorTrailFlash(flashcreate, Grid[GridWidth - 1, 0].TileType);
			}
			else
			{
				tilesToDestroy.Add(new XY(PlayerInput.colorx, PlayerInput.colory));
			}
			PlayerInput.is_switchcolor_color = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 2;
		}
		else if (PlayerInput.is_switchcolor_E)
		{
			int tempx = 0;
			int tempy = 0;
			// Colour special plus explosive: every other tile of switch_color1's colour becomes a
			// flagged explosive and is queued, its sprite changing after SetSpriteFruit's delay,
			// while jewel blocks of that colour take one hit. The cell at (colorx, colory) then
			// becomes an explosive too, borrowing the sprite of the last converted tile, which
			// stays (0, 0) when none matched.
			int TileType_temp = Grid[PlayerInput.switch_color1.X, PlayerInput.switch_color1.Y].TileType;
			for (int j = GridHeight - 1; j >= 0; j--)
			{
				for (int x = 0; x < GridWidth; x++)
				{
					if (Grid[x, j].TileType == TileType_temp && (x != PlayerInput.colorx || j != PlayerInput.colory))
					{
						tempx = x;
						tempy = j;
						Grid[x, j].special = Special.Explosive;
						StartCoroutine(SetSpriteFruit(Grid[x, j], Special.Explosive));
						Grid[x, j].pre_blow_up = true;
						tilesToDestroy.Add(new XY(x, j));
						GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(PlayerInput.switch_color2.X - Fixcenter_x, PlayerInput.switch_color2.Y - Fixcenter_y, 0f), Quaternion.identity);
						flashcreate.GetComponent<TrailFlash>().destination = new Vector3(x - Fixcenter_x, j - Fixcenter_y, 0f);
						flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
						SetColorTrailFlash(flashcreate, TileType_temp);
						yield return new WaitForSeconds(0.05f);
					}
					if (MapJewelBlock[x, j] == TileType_temp)
					{
						JewelBlockObject[x, j].GetComponent<JewelBlock>().Hit++;
					}
				}
			}
			tilesToDestroy.Add(new XY(PlayerInput.colorx, PlayerInput.colory));
			Grid[PlayerInput.colorx, PlayerInput.colory].special = Special.Explosive;
			Grid[PlayerInput.colorx, PlayerInput.colory].pre_blow_up = true;
			Grid[PlayerInput.colorx, PlayerInput.colory].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[tempx, tempy].TileControl._explosive;
			PlayerInput.is_switchcolor_E = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 1;
		}
		else if (PlayerInput.is_switchE_E)
		{
			SimplePool.Spawn(Effect[5], Grid[PlayerInput.switch_special.X, PlayerInput.switch_special.Y].GO.transform.position, Quaternion.identity);
			// Two explosives: a block five cells wide and three tall around switch_special, where
			// the loop variable named y walks columns and x walks rows. Example: at (0, 0) only
			// columns 0 to 2 and rows 0 and 1 pass the bounds test, six cells.
			for (int y = PlayerInput.switch_special.X - 2; y < PlayerInput.switch_special.X + 3; y++)
			{
				for (int x = PlayerInput.switch_special.Y - 1; x < PlayerInput.switch_special.Y + 2; x++)
				{
					if (y >= 0 && y < GridWidth && x >= 0 && x < GridHeight)
					{
						tilesToDestroy.Add(new XY(y, x));
					}
				}
			}
			PlayerInput.is_switchE_E = false;
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			delay = 2;
		}
		else
		{
			// No combo, so this is the plain run scan. Columns are walked bottom to top and rows
			// left to right, and a run breaks when the colour changes, at an empty cell (-1), or
			// at a blocked cell without a jewel block. A jewel block takes part with the colour
			// stored in MapJewelBlock.
			List<List<XY>> columnruns = new List<List<XY>>();
			List<List<XY>> rowruns = new List<List<XY>>();
			List<int> countcheck = new List<int>();
			for (int f = 0; f < GridWidth; f++)
			{
				int tiletype = -1;
				int lasttype = -1;
				// A run that reached the top of the previous column never met a breaking cell, so
				// it is saved here, at the start of the next column. Runs are copied because
				// checkingTiles is reused.
				if (checkingTiles.Count >= 3)
				{
					List<XY> templist = new List<XY>();
					for (int i = 0; i < checkingTiles.Count; i++)
					{
						templist.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
					}
					columnruns.Add(templist);
					countcheck.Add(f);
				}
				checkingTiles.Clear();
				int j;
				for (j = 0; j < GridHeight; j++)
				{
					if (MapJewelBlock[f, j] >= 0)
					{
						tiletype = MapJewelBlock[f, j];
					}
					else
					{
						tiletype = Grid[f, j].TileType;
					}
					// Example: colours 2, 2, 2, 4 from the bottom of a column. At y = 3 the colour
					// changes, so cells (f, 0) to (f, 2) are saved as a run, and a new run starts
					// with (f, 3).
					if (tiletype != lasttype || (MapLevel[f, j] != 1 && JewelBlockObject[f, j] == null) || tiletype == -1)
					{
						if (checkingTiles.Count >= 3)
						{
							List<XY> templist = new List<XY>();
							for (int k = 0; k < checkingTiles.Count; k++)
							{
								templist.Add(new XY(checkingTiles[k].X, checkingTiles[k].Y));
							}
							columnruns.Add(templist);
							countcheck.Add(f);
						}
						checkingTiles.Clear();
					}
					checkingTiles.Add(new XY(f, j));
					lasttype = tiletype;
					// The very last cell has no following column to trigger the save, so a run
					// that ends there is saved here.
					if (f == GridWidth - 1 && j == GridHeight - 1 && checkingTiles.Count >= 3)
					{
						List<XY> templist = new List<XY>();
						for (int i = 0; i < checkingTiles.Count; i++)
						{
							templist.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
						}
						columnruns.Add(templist);
						countcheck.Add(f);
					}
				}
			}
			checkingTiles.Clear();
			// Same scan along each row, left to right. The results go to rowruns.
			for (int j = 0; j < GridHeight; j++)
			{
				int tiletype = -1;
				int lasttype = -1;
				// As in the column scan, a run that reached the right edge of the previous row is
				// saved at the start of the next one.
				if (checkingTiles.Count >= 3)
				{
					List<XY> templist = new List<XY>();
					for (int m = 0; m < checkingTiles.Count; m++)
					{
						templist.Add(new XY(checkingTiles[m].X, checkingTiles[m].Y));
					}
					rowruns.Add(templist);
				}
				checkingTiles.Clear();
				int l;
				for (l = 0; l < GridWidth; l++)
				{
					if (MapJewelBlock[l, j] >= 0)
					{
						tiletype = MapJewelBlock[l, j];
					}
					else
					{
						tiletype = Grid[l, j].TileType;
					}
					if (tiletype != lasttype || (MapLevel[l, j] != 1 && JewelBlockObject[l, j] == null) || tiletype == -1)
					{
						if (checkingTiles.Count >= 3)
						{
							List<XY> templist = new List<XY>();
							for (int k = 0; k < checkingTiles.Count; k++)
							{
								templist.Add(new XY(checkingTiles[k].X, checkingTiles[k].Y));
							}
							rowruns.Add(templist);
						}
						checkingTiles.Clear();
					}
					checkingTiles.Add(new XY(l, j));
					lasttype = tiletype;
					if (l == GridWidth - 1 && j == GridHeight - 1 && checkingTiles.Count >= 3)
					{
						List<XY> templist = new List<XY>();
						for (int i = 0; i < checkingTiles.Count; i++)
						{
							templist.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
						}
						rowruns.Add(templist);
					}
				}
			}
			// Marks runs, by their index in columnruns and rowruns, that already produced a
			// special at a crossing, so the line-special passes below skip them.
			int[] tilecreatecount = new int[50];
			int[] tilecreatecount2 = new int[50];
			for (int h = 0; h < tilecreatecount.Length; h++)
			{
				tilecreatecount[h] = 0;
				tilecreatecount2[h] = 0;
			}
			// Every run's cells are queued; a cell in both a row run and a column run is listed
			// twice.
			for (int g = 0; g < columnruns.Count; g++)
			{
				tilesToDestroy.AddRange(columnruns[g]);
			}
			for (int e = 0; e < rowruns.Count; e++)
			{
				tilesToDestroy.AddRange(rowruns[e]);
			}
			// Crossing runs (L, T or plus shapes) create one special at the shared cell: an
			// explosive when both runs have 4 cells or fewer, a colour special (TileType 10) when
			// either has 5 or more. The new object is spawned hidden and parked in
			// posSpecialCreated, while the original tile at that cell is cleared with the rest.
			foreach (List<XY> row in rowruns)
			{
				for (int g = 0; g < row.Count; g++)
				{
					foreach (List<XY> column in columnruns)
					{
						for (int k = 0; k < column.Count; k++)
						{
							if (row[g].X != column[k].X || row[g].Y != column[k].Y)
							{
								continue;
							}
							// The TileType test skips crossings on jewel-block cells, whose Grid
							// entry holds no tile.
							if (row.Count <= 4 && column.Count <= 4 && Grid[column[k].X, column[k].Y].TileType >= 0)
							{
								GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[k].X, column[k].Y].TileType], Grid[column[k].X, column[k].Y].GO.transform.position, Quaternion.identity);
								newTile.GetComponentInChildren<Renderer>().enabled = false;
								TileControl tileControl = newTile.GetComponent<TileControl>();
								tileControl.GridManager = this;
								tileControl.MyXY = new XY(column[k].X, column[k].Y);
								newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._explosive;
								Tile newTileSpecial = new Tile(Grid[column[k].X, column[k].Y].TileType, newTile, tileControl, Special.Explosive, blowup: true);
								posSpecialCreated.Add(new XY(column[k].X, column[k].Y));
								tileSpecialCreated.Add(newTileSpecial);
								tilecreatecount[columnruns.IndexOf(column)] = 1;
								tilecreatecount2[rowruns.IndexOf(row)] = 1;
							}
							if ((row.Count >= 5 || column.Count >= 5) && Grid[column[k].X, column[k].Y].TileType >= 0)
							{
								GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[k].X, column[k].Y].TileType], Grid[column[k].X, column[k].Y].GO.transform.position, Quaternion.identity);
								newTile.GetComponentInChildren<Renderer>().enabled = false;
								TileControl tileControl = newTile.GetComponent<TileControl>();
								tileControl.GridManager = this;
								tileControl.MyXY = new XY(column[k].X, column[k].Y);
								newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
								Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
								posSpecialCreated.Add(new XY(column[k].X, column[k].Y));
								tileSpecialCreated.Add(newTileSpecial);
								tilecreatecount[columnruns.IndexOf(column)] = 1;
								tilecreatecount2[rowruns.IndexOf(row)] = 1;
							}
						}
					}
				}
			}
			// Row runs (rowruns) of 4 create a Vertical special, and column runs
			// (columnruns) of 4 create a Horizontal one. Runs of 5 or more create a colour
			// special. A run of 3 creates nothing.
			foreach (List<XY> row in rowruns)
			{
				// A run that already formed a crossing special creates no line special.
				if (tilecreatecount2[rowruns.IndexOf(row)] != 0)
				{
					continue;
				}
				// Player move: the special goes on the swapped cell (selected_xy or hit_xy) when
				// it lies in the run. The loop stops at the first such cell and creates at most
				// one special; runs of 3 stop there without creating one, and a run holding
				// neither cell creates nothing.
				if (PlayerInput.is_selected)
				{
					bool IsFindDiamond = false;
					for (int d = 0; d < row.Count; d++)
					{
						if (row[d].X == PlayerInput.selected_xy.X && row[d].Y == PlayerInput.selected_xy.Y)
						{
							IsFindDiamond = true;
						}
						if (row[d].X == PlayerInput.hit_xy.X && row[d].Y == PlayerInput.hit_xy.Y)
						{
							IsFindDiamond = true;
						}
						if (!IsFindDiamond)
						{
							continue;
						}
						if (row.Count == 4)
						{
							GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[row[d].X, row[d].Y].TileType], Grid[row[d].X, row[d].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(row[d].X, row[d].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._vertical;
							Tile newTileSpecial = new Tile(Grid[row[d].X, row[d].Y].TileType, newTile, tileControl, Special.Vertical, blowup: true);
							posSpecialCreated.Add(new XY(row[d].X, row[d].Y));
							tileSpecialCreated.Add(newTileSpecial);
						}
						else if (row.Count >= 5)
						{
							GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[row[d].X, row[d].Y].TileType], Grid[row[d].X, row[d].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(row[d].X, row[d].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
							Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
							posSpecialCreated.Add(new XY(row[d].X, row[d].Y));
							tileSpecialCreated.Add(newTileSpecial);
						}
						break;
					}
					continue;
				}
				// Cascade: a random cell of the run, re-rolled until it holds a real tile, because
				// jewel-block cells in a run carry a negative TileType in Grid.
				int randomtile = UnityEngine.Random.Range(0, row.Count);
				while (Grid[row[randomtile].X, row[randomtile].Y].TileType < 0)
				{
					randomtile = UnityEngine.Random.Range(0, row.Count);
				}
				if (row.Count == 4)
				{
					GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[row[randomtile].X, row[randomtile].Y].TileType], Grid[row[randomtile].X, row[randomtile].Y].GO.transform.position, Quaternion.identity);
					newTile.GetComponentInChildren<Renderer>().enabled = false;
					TileControl tileControl = newTile.GetComponent<TileControl>();
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(row[randomtile].X, row[randomtile].Y);
					newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._vertical;
					Tile newTileSpecial = new Tile(Grid[row[randomtile].X, row[randomtile].Y].TileType, newTile, tileControl, Special.Vertical, blowup: true);
					posSpecialCreated.Add(new XY(row[randomtile].X, row[randomtile].Y));
					tileSpecialCreated.Add(newTileSpecial);
				}
				else if (row.Count >= 5)
				{
					GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[row[randomtile].X, row[randomtile].Y].TileType], Grid[row[randomtile].X, row[randomtile].Y].GO.transform.position, Quaternion.identity);
					newTile.GetComponentInChildren<Renderer>().enabled = false;
					TileControl tileControl = newTile.GetComponent<TileControl>();
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(row[randomtile].X, row[randomtile].Y);
					newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
					Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
					posSpecialCreated.Add(new XY(row[randomtile].X, row[randomtile].Y));
					tileSpecialCreated.Add(newTileSpecial);
				}
			}
			foreach (List<XY> column in columnruns)
			{
				if (tilecreatecount[columnruns.IndexOf(column)] != 0)
				{
					continue;
				}
				if (PlayerInput.is_selected)
				{
					bool IsFindDiamond = false;
					for (int c = 0; c < column.Count; c++)
					{
						if (column[c].X == PlayerInput.selected_xy.X && column[c].Y == PlayerInput.selected_xy.Y)
						{
							IsFindDiamond = true;
						}
						if (column[c].X == PlayerInput.hit_xy.X && column[c].Y == PlayerInput.hit_xy.Y)
						{
							IsFindDiamond = true;
						}
						if (!IsFindDiamond)
						{
							continue;
						}
						if (column.Count == 4)
						{
							GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[c].X, column[c].Y].TileType], Grid[column[c].X, column[c].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(column[c].X, column[c].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._horizontal;
							Tile newTileSpecial = new Tile(Grid[column[c].X, column[c].Y].TileType, newTile, tileControl, Special.Horizontal, blowup: true);
							posSpecialCreated.Add(new XY(column[c].X, column[c].Y));
							tileSpecialCreated.Add(newTileSpecial);
						}
						else if (column.Count >= 5)
						{
							GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[c].X, column[c].Y].TileType], Grid[column[c].X, column[c].Y].GO.transform.position, Quaternion.identity);
							newTile.GetComponentInChildren<Renderer>().enabled = false;
							TileControl tileControl = newTile.GetComponent<TileControl>();
							tileControl.GridManager = this;
							tileControl.MyXY = new XY(column[c].X, column[c].Y);
							newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
							Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
							posSpecialCreated.Add(new XY(column[c].X, column[c].Y));
							tileSpecialCreated.Add(newTileSpecial);
						}
						break;
					}
					continue;
				}
				int randomtile = UnityEngine.Random.Range(0, column.Count);
				while (Grid[column[randomtile].X, column[randomtile].Y].TileType < 0)
				{
					randomtile = UnityEngine.Random.Range(0, column.Count);
				}
				if (column.Count == 4)
				{
					GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[randomtile].X, column[randomtile].Y].TileType], Grid[column[randomtile].X, column[randomtile].Y].GO.transform.position, Quaternion.identity);
					newTile.GetComponentInChildren<Renderer>().enabled = false;
					TileControl tileControl = newTile.GetComponent<TileControl>();
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(column[randomtile].X, column[randomtile].Y);
					newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._horizontal;
					Tile newTileSpecial = new Tile(Grid[column[randomtile].X, column[randomtile].Y].TileType, newTile, tileControl, Special.Horizontal, blowup: true);
					posSpecialCreated.Add(new XY(column[randomtile].X, column[randomtile].Y));
					tileSpecialCreated.Add(newTileSpecial);
				}
				else if (column.Count >= 5)
				{
					GameObject newTile = SimplePool.Spawn(TilePrefabs[Grid[column[randomtile].X, column[randomtile].Y].TileType], Grid[column[randomtile].X, column[randomtile].Y].GO.transform.position, Quaternion.identity);
					newTile.GetComponentInChildren<Renderer>().enabled = false;
					TileControl tileControl = newTile.GetComponent<TileControl>();
					tileControl.GridManager = this;
					tileControl.MyXY = new XY(column[randomtile].X, column[randomtile].Y);
					newTile.GetComponentInChildren<SpriteRenderer>().sprite = tileControl._color;
					Tile newTileSpecial = new Tile(10, newTile, tileControl, Special.Color, blowup: true);
					posSpecialCreated.Add(new XY(column[randomtile].X, column[randomtile].Y));
					tileSpecialCreated.Add(newTileSpecial);
				}
			}
		}
		// The fruit leaves the board when it stands on row 0. On a cascade check it is handled
		// here, before the decision below, so its removal alone counts as something to clear; on
		// the check right after a player move it is handled further down, and only if that check
		// cleared something.
		bool isdestroyfruit = false;
		if (!PlayerInput.is_selected && fruitinmap != null && fruitinmap.GetComponent<TileControl>().MyXY.Y == 0)
		{
			// If FruitsCountdown is still above zero after the decrement, another fruit is
			// requested for the next refill.
			_levelmanager.FruitsCountdown--;
			if (_levelmanager.FruitsCountdown > 0)
			{
				create_new_fruit = true;
			}
			else
			{
				create_new_fruit = false;
			}
			// The cell is emptied in Grid before it is queued, so ShowAddScore finds no tile
			// object there and only hits what lies under it.
			Grid[fruitinmap.GetComponent<TileControl>().MyXY.X, fruitinmap.GetComponent<TileControl>().MyXY.Y] = new Tile();
			fruitinmap.GetComponent<FruitDestroyAnimation>().DestroyFruit();
			tilesToDestroy.Add(new XY(fruitinmap.GetComponent<TileControl>().MyXY.X, fruitinmap.GetComponent<TileControl>().MyXY.Y));
			isdestroyfruit = true;
		}
		if (tilesToDestroy.Count != 0)
		{
			// Something will be cleared, so the pending swap check is closed and the chain
			// continues.
			PlayerInput.checkswap = false;
			PlayerInput.checkswap_match = false;
			matched = true;
			if (PlayerInput.is_selected)
			{
				// Counts checks that cleared something: 1 for the player's move, plus one per
				// cascade.
				countcheckmatch = 1;
			}
			else
			{
				countcheckmatch++;
			}
			// isdestroyfruit is only set on the cascade path, so every player move that clears
			// something spends one move here.
			if (PlayerInput.is_selected && !isdestroyfruit)
			{
				_levelmanager.MovesCountDown--;
			}
			// The combo branches set delay so their trails and effects can play before tiles
			// vanish.
			if (delay == 1)
			{
				yield return new WaitForSeconds(0.6f);
			}
			if (delay == 2)
			{
				yield return new WaitForSeconds(0.2f);
			}
			// Box hit flags start clear for the first wave of this clear.
			for (int j = 0; j < GridWidth; j++)
			{
				for (int i = 0; i < GridHeight; i++)
				{
					BreakBoxIsHit[j, i] = false;
					BoxJewelIsHit[j, i] = false;
				}
			}
			if (PlayerInput.is_selected && fruitinmap != null && fruitinmap.GetComponent<TileControl>().MyXY.Y == 0)
			{
				_levelmanager.FruitsCountdown--;
				if (_levelmanager.FruitsCountdown > 0)
				{
					create_new_fruit = true;
				}
				else
				{
					create_new_fruit = false;
				}
				Grid[fruitinmap.GetComponent<TileControl>().MyXY.X, fruitinmap.GetComponent<TileControl>().MyXY.Y] = new Tile();
				fruitinmap.GetComponent<FruitDestroyAnimation>().DestroyFruit();
				tilesToDestroy.Add(new XY(fruitinmap.GetComponent<TileControl>().MyXY.X, fruitinmap.GetComponent<TileControl>().MyXY.Y));
			}
			// DestroyMatches runs the clearing, any further waves and then MoveZigZag, which leads
			// back here through CheckMatches.
			StartCoroutine(DestroyMatches(tilesToDestroy));
			if (!ButtonClick.offsound)
			{
				// combo3 is spawned only when sound is on.
				SimplePool.Spawn(combo3, Vector3.zero, Quaternion.identity);
			}
			// Cascades are flagged so the rest of the game can tell them from the player's own
			// clear.
			if (!PlayerInput.is_selected)
			{
				continuematched = true;
			}
		}
		else
		{
			continuematched = false;
			// addscore has gained 10 for every check in this chain, so it reflects the chain's
			// length. Example: a move with two cascades gives checks at 10, 20 and 30 and a final
			// empty check at 40, which shows Message_Animation[0]. Chains that start from a preset
			// addscore reach these values sooner.
			if (addscore == 40)
			{
				SimplePool.Spawn(Message_Animation[0], new Vector3(0f, -1f, 0f), Quaternion.identity);
			}
			else if (addscore == 50)
			{
				SimplePool.Spawn(Message_Animation[1], new Vector3(0f, -1f, 0f), Quaternion.identity);
			}
			else if (addscore == 60)
			{
				SimplePool.Spawn(Message_Animation[2], new Vector3(0f, -1f, 0f), Quaternion.identity);
			}
			else if (addscore >= 70)
			{
				SimplePool.Spawn(Message_Animation[3], new Vector3(0f, -1f, 0f), Quaternion.identity);
			}
			// The next chain starts again from 0.
			addscore = 0;
			GameManager.is_move_down = false;
			matched = false;
			// The check that follows directly from the player's move skips the level status check
			// when it clears nothing.
			if (!PlayerInput.is_selected)
			{
				_levelmanager.CheckLevelStatus();
			}
			if (!LevelDone)
			{
				// Reshuffle only when no swap makes a run, no colour special exists and no two
				// specials touch. The check right after a player move also requires that the last
				// refill moved nothing.
				if (!PlayerInput.is_selected && CheckNoMoveMatched() && CheckNoTileColor() && CheckNoComboSpecial())
				{
					StartCoroutine(ShowNoPossible());
				}
				if (PlayerInput.is_selected && CheckNoMoveMatched() && CheckNoTileColor() && CheckNoComboSpecial() && alltilenomove)
				{
					StartCoroutine(ShowNoPossible());
				}
			}
		}
		// Cleared at the end of every check, so any check that follows counts as a cascade.
		PlayerInput.is_selected = false;
		specialNewCreate = new XY(-4, -7);
		checkmatchdone = true;
	}

	/// <summary>
	/// Shows the no-moves message, waits 0.3 s, despawns every plain, non-fruit tile object, and
	/// lets MixTile deal new colours to exactly those cells; specials and the fruit keep their
	/// objects and places.
	/// </summary>
	private IEnumerator ShowNoPossible()
	{
		NoMatchedText.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (Grid[i, j].TileType >= 0 && Grid[i, j].special == Special.None && Grid[i, j].TileType != 50)
				{
					SimplePool.Despawn(Grid[i, j].GO);
				}
			}
		}
		MixTile();
	}

	private IEnumerator DestroyMatches2(List<XY> tilesToDestroy)
	{
		List<XY> tileToDestroy2 = new List<XY>();
		for (int k = 0; k < tilesToDestroy.Count; k++)
		{
			if (Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].special == Special.None)
			{
				ShowAddScore(addscore, tilesToDestroy[k].X, tilesToDestroy[k].Y);
				continue;
			}
			if (Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].special == Special.Vertical)
			{
				if (!Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].pre_blow_up)
				{
					continue;
				}
				delay = 2;
				GameObject effect = SimplePool.Spawn(Effect[0], Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].TileType, 1);
				for (int l2 = 0; l2 < GridHeight; l2++)
				{
					if (l2 == tilesToDestroy[k].Y)
					{
						ShowAddScore(addscore, tilesToDestroy[k].X, l2);
					}
					if (Grid[tilesToDestroy[k].X, l2].special == Special.None || Grid[tilesToDestroy[k].X, l2].special == Special.Vertical)
					{
						ShowAddScore(addscore, tilesToDestroy[k].X, l2);
					}
					else if (Grid[tilesToDestroy[k].X, l2].special != Special.Color)
					{
						tileToDestroy2.Add(new XY(tilesToDestroy[k].X, l2));
					}
					if (Grid[tilesToDestroy[k].X, l2].special == Special.Color)
					{
						Grid[tilesToDestroy[k].X, l2].pre_blow_up = true;
						tileToDestroy2.Add(new XY(tilesToDestroy[k].X, l2));
					}
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
			else if (Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].special == Special.Horizontal)
			{
				if (!Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].pre_blow_up)
				{
					continue;
				}
				delay = 2;
				GameObject effect = SimplePool.Spawn(Effect[1], Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].TileType, 1);
				for (int l2 = 0; l2 < GridWidth; l2++)
				{
					if (l2 == tilesToDestroy[k].X)
					{
						ShowAddScore(addscore, l2, tilesToDestroy[k].Y);
					}
					if (Grid[l2, tilesToDestroy[k].Y].special == Special.None || Grid[l2, tilesToDestroy[k].Y].special == Special.Horizontal)
					{
						if (Grid[l2, tilesToDestroy[k].Y].special == Special.None)
						{
							ShowAddScore(addscore, l2, tilesToDestroy[k].Y);
						}
						else if (Grid[l2, tilesToDestroy[k].Y].pre_blow_up)
						{
							ShowAddScore(addscore, l2, tilesToDestroy[k].Y);
						}
						continue;
					}
					if (Grid[l2, tilesToDestroy[k].Y].special != Special.Color)
					{
						tileToDestroy2.Add(new XY(l2, tilesToDestroy[k].Y));
					}
					if (Grid[l2, tilesToDestroy[k].Y].special == Special.Color && Grid[l2, tilesToDestroy[k].Y].pre_blow_up)
					{
						tileToDestroy2.Add(new XY(l2, tilesToDestroy[k].Y));
					}
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
			else if (Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].special == Special.Explosive)
			{
				if (!Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].pre_blow_up)
				{
					continue;
				}
				delay = 2;
				if (!ButtonClick.offsound)
				{
					combo_bom.Play();
				}
				SimplePool.Spawn(Effect[2], Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].GO.transform.position, Quaternion.identity);
				for (int x = tilesToDestroy[k].X - 1; x < tilesToDestroy[k].X + 2; x++)
				{
					for (int i = tilesToDestroy[k].Y - 1; i < tilesToDestroy[k].Y + 2; i++)
					{
						if (x < GridWidth && x >= 0 && i >= 0 && i < GridHeight)
						{
							if (x == tilesToDestroy[k].X && i == tilesToDestroy[k].Y)
							{
								ShowAddScore(addscore, x, i);
							}
							if (Grid[x, i].special == Special.Color && Grid[x, i].pre_blow_up)
							{
								tileToDestroy2.Add(new XY(x, i));
							}
							if (Grid[x, i].special == Special.None)
							{
								ShowAddScore(addscore, x, i);
							}
							else
							{
								tileToDestroy2.Add(new XY(x, i));
							}
						}
					}
				}
			}
			else
			{
				if (Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].special != Special.Color || !Grid[tilesToDestroy[k].X, tilesToDestroy[k].Y].pre_blow_up)
				{
					continue;
				}
				int randomtype2 = UnityEngine.Random.Range(0, TilePrefabs.Length);
				for (int l = 0; l < GridWidth; l++)
				{
					for (int j = 0; j < GridHeight; j++)
					{
						if (Grid[l, j].TileType == randomtype2)
						{
							GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(tilesToDestroy[k].X - Fixcenter_x, tilesToDestroy[k].Y - Fixcenter_y, 0f), Quaternion.identity);
							flashcreate.GetComponent<TrailFlash>().destination = new Vector3(l - Fixcenter_x, j - Fixcenter_y, 0f);
							flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
							SetColorTrailFlash(flashcreate, randomtype2);
						}
					}
				}
				yield return new WaitForSeconds(0.5f);
				for (int l = 0; l < GridWidth; l++)
				{
					for (int j = 0; j < GridHeight; j++)
					{
						if (Grid[l, j].TileType == randomtype2 && (l != tilesToDestroy[k].X || j != tilesToDestroy[k].Y))
						{
							if (Grid[l, j].special == Special.None)
							{
								ShowAddScore(addscore, l, j);
							}
							else
							{
								tileToDestroy2.Add(new XY(l, j));
							}
						}
						if (l == tilesToDestroy[k].X && j == tilesToDestroy[k].Y)
						{
							ShowAddScore(addscore, l, j);
						}
					}
				}
			}
		}
		if (tileToDestroy2.Count != 0)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(DestroyMatches(tileToDestroy2));
			yield break;
		}
		if (posSpecialCreated.Count > 0)
		{
			for (int m = 0; m < posSpecialCreated.Count; m++)
			{
				Grid[posSpecialCreated[m].X, posSpecialCreated[m].Y] = tileSpecialCreated[m];
				SimplePool.Spawn(createspecialAnimation, new Vector3(posSpecialCreated[m].X - Fixcenter_x, posSpecialCreated[m].Y - Fixcenter_y, 0f), Quaternion.identity);
			}
			posSpecialCreated.Clear();
			tileSpecialCreated.Clear();
		}
		StartCoroutine(MoveZigZag());
	}

	/// <summary>
	/// One wave of clearing. Plain cells are destroyed at once through ShowAddScore. A special in
	/// the list fires its pattern, destroying the plain cells and same-direction specials it
	/// reaches and queuing other specials into tileToDestroy2. If anything was queued, the method
	/// calls itself on that list after 0.25 s, so chained specials go off in waves; otherwise the
	/// specials created by the match scan are placed into Grid and MoveZigZag refills the board.
	/// </summary>
	private IEnumerator DestroyMatches(List<XY> tilesToDestroy)
	{
		List<XY> tileToDestroy2 = new List<XY>();
		foreach (XY item in tilesToDestroy)
		{
			// A cell cleared earlier in the same wave reads as an empty Tile, so its special is
			// None and it falls through here again.
			if (Grid[item.X, item.Y].special == Special.None)
			{
				ShowAddScore(addscore, item.X, item.Y);
				continue;
			}
			if (Grid[item.X, item.Y].special == Special.Vertical)
			{
				delay = 2;
				GameObject effect = SimplePool.Spawn(Effect[0], Grid[item.X, item.Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[item.X, item.Y].TileType, 1);
				for (int k = 0; k < GridHeight; k++)
				{
					// A vertical clears its own column, itself included. Plain tiles and other
					// verticals are destroyed now, since another vertical would only clear the
					// same column again; any other special is queued to fire in the next wave.
					if (Grid[item.X, k].special == Special.None || Grid[item.X, k].special == Special.Vertical)
					{
						ShowAddScore(addscore, item.X, k);
					}
					else
					{
						tileToDestroy2.Add(new XY(item.X, k));
					}
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
			else if (Grid[item.X, item.Y].special == Special.Horizontal)
			{
				delay = 2;
				GameObject effect = SimplePool.Spawn(Effect[1], Grid[item.X, item.Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[item.X, item.Y].TileType, 1);
				for (int k2 = 0; k2 < GridWidth; k2++)
				{
					// The horizontal case mirrors the vertical one along the row: other
					// horizontals are destroyed directly and other specials are queued.
					if (Grid[k2, item.Y].special == Special.None || Grid[k2, item.Y].special == Special.Horizontal)
					{
						ShowAddScore(addscore, k2, item.Y);
					}
					else
					{
						tileToDestroy2.Add(new XY(k2, item.Y));
					}
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
			else if (Grid[item.X, item.Y].special == Special.Explosive)
			{
				// An explosive clears the 3 by 3 block around itself, clipped at the board edges.
				delay = 2;
				if (!ButtonClick.offsound)
				{
					combo_bom.Play();
				}
				SimplePool.Spawn(Effect[2], Grid[item.X, item.Y].GO.transform.position, Quaternion.identity);
				for (int x = item.X - 1; x < item.X + 2; x++)
				{
					for (int i = item.Y - 1; i < item.Y + 2; i++)
					{
						if (x < GridWidth && x >= 0 && i >= 0 && i < GridHeight)
						{
							// The centre is cleared first, so the test below sees an empty cell
							// there instead of queuing the same explosive again.
							if (x == item.X && i == item.Y)
							{
								ShowAddScore(addscore, x, i);
							}
							// Every other special in the block, colour specials included, is
							// queued for the next wave.
							if (Grid[x, i].special == Special.None)
							{
								ShowAddScore(addscore, x, i);
							}
							else
							{
								tileToDestroy2.Add(new XY(x, i));
							}
						}
					}
				}
			}
			else
			{
				if (Grid[item.X, item.Y].special != Special.Color)
				{
					continue;
				}
				// The target colour is rolled at random rather than taken from a swap partner;
				// Range covers 0 up to the colour count minus one.
				int randomtype = UnityEngine.Random.Range(0, TilePrefabs.Length);
				for (int j = 0; j < GridWidth; j++)
				{
					for (int i2 = 0; i2 < GridHeight; i2++)
					{
						// A trail is sent to every tile or jewel block of the rolled colour, 0.04
						// s apart, before anything is cleared.
						if (Grid[j, i2].TileType == randomtype || MapJewelBlock[j, i2] == randomtype)
						{
							GameObject flashcreate = SimplePool.Spawn(flash, new Vector3(item.X - Fixcenter_x, item.Y - Fixcenter_y, 0f), Quaternion.identity);
							flashcreate.GetComponent<TrailFlash>().destination = new Vector3(j - Fixcenter_x, i2 - Fixcenter_y, 0f);
							flashcreate.GetComponent<TrailFlash>().timefly = 0.3f;
							SetColorTrailFlash(flashcreate, randomtype);
							yield return new WaitForSeconds(0.04f);
						}
					}
				}
				// The colour special's own cell is cleared before the 0.7 s pause.
				ShowAddScore(addscore, item.X, item.Y);
				yield return new WaitForSeconds(0.7f);
				for (int j = 0; j < GridWidth; j++)
				{
					for (int i2 = 0; i2 < GridHeight; i2++)
					{
						// Tiles and jewel blocks of the rolled colour: plain tiles clear now, and
						// specials of that colour are queued for the next wave.
						if (Grid[j, i2].TileType != randomtype && MapJewelBlock[j, i2] != randomtype)
						{
							continue;
						}
						if (j == item.X && i2 == item.Y)
						{
							ShowAddScore(addscore, j, i2);
						}
						else if (Grid[j, i2].special == Special.None)
						{
							ShowAddScore(addscore, j, i2);
						}
						else
						{
							tileToDestroy2.Add(new XY(j, i2));
						}
					}
				}
			}
		}
		// Reset so boxes can take one hit again in the next wave.
		for (int x = 0; x < GridWidth; x++)
		{
			for (int i = 0; i < GridHeight; i++)
			{
				BreakBoxIsHit[x, i] = false;
				BoxJewelIsHit[x, i] = false;
			}
		}
		// Specials reached in this wave fire in the next one, 0.25 s later; this instance ends
		// there, and the recursive call carries the chain on.
		if (tileToDestroy2.Count > 0)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(DestroyMatches(tileToDestroy2));
			yield break;
		}
		// Only reached once a wave queues nothing, so the new specials are placed after every wave
		// has cleared the cells they replace.
		if (posSpecialCreated.Count > 0)
		{
			for (int i3 = 0; i3 < posSpecialCreated.Count; i3++)
			{
				Grid[posSpecialCreated[i3].X, posSpecialCreated[i3].Y] = tileSpecialCreated[i3];
				if (tileSpecialCreated[i3].GO != null)
				{
					// The special was spawned hidden by StartCheckMatches and only becomes visible
					// now.
					tileSpecialCreated[i3].GO.GetComponentInChildren<Renderer>().enabled = true;
					GameObject newcreateparticle = SimplePool.Spawn(createspecialAnimation, new Vector3(posSpecialCreated[i3].X - Fixcenter_x, posSpecialCreated[i3].Y - Fixcenter_y, 0f), Quaternion.identity);
					// The creation particle is parented to the new tile, so it moves with it when
					// the refill starts.
					newcreateparticle.transform.parent = Grid[posSpecialCreated[i3].X, posSpecialCreated[i3].Y].GO.transform;
				}
			}
			posSpecialCreated.Clear();
			tileSpecialCreated.Clear();
		}
		// A short pause before the refill plans its moves.
		yield return new WaitForSeconds(0.13f);
		StartCoroutine(MoveZigZag());
	}

	/// <summary>
	/// Clears one cell for 10 points through the normal destroy chain, so a special there fires and
	/// the refill follows. A box jewel on the cell takes a hit first, since ShowAddScore only hits
	/// box jewels next to a cleared tile.
	/// </summary>
	public void HammerHitDestroy(int hammerx, int hammery)
	{
		addscore = 10;
		if (BoxJewelObject[hammerx, hammery] != null)
		{
			BoxJewelObject[hammerx, hammery].GetComponent<BoxJewels>().Hit++;
		}
		List<XY> templist = new List<XY>();
		templist.Add(new XY(hammerx, hammery));
		StartCoroutine(DestroyMatches(templist));
	}

	/// <summary>
	/// Destroys whatever is on one cell, with all side effects; fruit cells (TileType 50) are
	/// skipped. Otherwise nearby puzzle pieces may turn and jelly on the cell takes a hit. A tile
	/// object present on the cell counts down its colour goal, hits neighbouring break boxes and
	/// matching box jewels, shows popups, returns to the pool, adds points and leaves the cell
	/// empty (-1) for the refill. With no tile object, a break box on the cell takes one hit
	/// instead. A jewel block on the cell is hit in both cases.
	/// </summary>
	public void ShowAddScore(int scorebonus, int x, int y)
	{
		if (Grid[x, y].TileType != 50)
		{
			// Runs before the cell is emptied, since CheckTileBreakAroundPuzzle reads the
			// neighbour's tile object.
			CheckAllPuzzleRotate(x, y);
			if (jellyobject[x, y] != null)
			{
				jellyobject[x, y].GetComponent<JellyBreak>().Hit++;
			}
			if (Grid[x, y].GO != null)
			{
				// Colours 0 to 5 count down Jewel1 to Jewel6 only when goals 3 to 8 are switched
				// on.
				switch (Grid[x, y].TileType)
				{
				case 0:
					if (_levelmanager.allrequire[3])
					{
						_levelmanager.Jewel1Countdown--;
					}
					break;
				case 1:
					if (_levelmanager.allrequire[4])
					{
						_levelmanager.Jewel2Countdown--;
					}
					break;
				case 2:
					if (_levelmanager.allrequire[5])
					{
						_levelmanager.Jewel3Countdown--;
					}
					break;
				case 3:
					if (_levelmanager.allrequire[6])
					{
						_levelmanager.Jewel4Countdown--;
					}
					break;
				case 4:
					if (_levelmanager.allrequire[7])
					{
						_levelmanager.Jewel5Countdown--;
					}
					break;
				case 5:
					if (_levelmanager.allrequire[8])
					{
						_levelmanager.Jewel6Countdown--;
					}
					break;
				}
				if (Grid[x, y].TileType >= 0 && Grid[x, y].TileType <= 5)
				{
					SimplePool.Spawn(particle_FruitBreak[Grid[x, y].TileType], Grid[x, y].GO.transform.position, Quaternion.identity);
				}
				// Both neighbour checks run before the cell is emptied, because
				// CheckBoxJewelAroundTile reads the cleared cell's special from Grid.
				CheckBoxAroundTile(x, y);
				CheckBoxJewelAroundTile(x, y, Grid[x, y].TileType);
				// Example: scorebonus 30 gives Score_Animation[2]; 100 gives [9], and anything
				// larger also uses [9].
				if (scorebonus <= 100)
				{
					SimplePool.Spawn(Score_Animation[scorebonus / 10 - 1], Grid[x, y].GO.transform.position, Quaternion.identity);
				}
				else
				{
					SimplePool.Spawn(Score_Animation[9], Grid[x, y].GO.transform.position, Quaternion.identity);
				}
				SimplePool.Spawn(fruitlight_animation, Grid[x, y].GO.transform.position, Quaternion.identity);
				SimplePool.Despawn(Grid[x, y].GO);
				// The points come from the addscore field; scorebonus only picks the popup.
				AddScore(addscore);
				// An empty record (TileType -1) is what FindRoadTile fills.
				Grid[x, y] = new Tile();
			}
			else if (!BreakBoxIsHit[x, y] && breakboxobject[x, y] != null)
			{
				// A cell with no tile object can still carry a break box, which takes at most one
				// hit per wave here.
				BreakBoxIsHit[x, y] = true;
				breakboxobject[x, y].GetComponent<BreakBox>().Hit++;
			}
			if (JewelBlockObject[x, y] != null)
			{
				JewelBlockObject[x, y].GetComponent<JewelBlock>().Hit++;
			}
		}
	}

	/// <summary>
	/// Points go to the level's score and, where a GameManager is wired (the classic modes), to its
	/// score too.
	/// </summary>
	private void AddScore(int points)
	{
		_levelmanager.Score += points;
		if (_GameManager != null)
		{
			_GameManager.Score += points;
		}
	}

	/// <summary>
	/// ShowAddScore with a 0.4 s delay, used by the two-colour-special combo. Grid is read after
	/// the wait, so whatever is on the cell at that moment is cleared, and the points follow
	/// addscore at that time.
	/// </summary>
	private IEnumerator ThreatShowAddScore(int scorebonus, int x, int y)
	{
		yield return new WaitForSeconds(0.4f);
		if (Grid[x, y].TileType == 50)
		{
			yield break;
		}
		CheckAllPuzzleRotate(x, y);
		if (jellyobject[x, y] != null)
		{
			jellyobject[x, y].GetComponent<JellyBreak>().Hit++;
		}
		if (Grid[x, y].GO != null)
		{
			switch (Grid[x, y].TileType)
			{
			case 0:
				if (_levelmanager.allrequire[3])
				{
					_levelmanager.Jewel1Countdown--;
				}
				break;
			case 1:
				if (_levelmanager.allrequire[4])
				{
					_levelmanager.Jewel2Countdown--;
				}
				break;
			case 2:
				if (_levelmanager.allrequire[5])
				{
					_levelmanager.Jewel3Countdown--;
				}
				break;
			case 3:
				if (_levelmanager.allrequire[6])
				{
					_levelmanager.Jewel4Countdown--;
				}
				break;
			case 4:
				if (_levelmanager.allrequire[7])
				{
					_levelmanager.Jewel5Countdown--;
				}
				break;
			case 5:
				if (_levelmanager.allrequire[8])
				{
					_levelmanager.Jewel6Countdown--;
				}
				break;
			}
			if (Grid[x, y].TileType >= 0 && Grid[x, y].TileType <= 5)
			{
				SimplePool.Spawn(particle_FruitBreak[Grid[x, y].TileType], Grid[x, y].GO.transform.position, Quaternion.identity);
			}
			CheckBoxAroundTile(x, y);
			CheckBoxJewelAroundTile(x, y, Grid[x, y].TileType);
			if (scorebonus <= 100)
			{
				SimplePool.Spawn(Score_Animation[scorebonus / 10 - 1], Grid[x, y].GO.transform.position, Quaternion.identity);
			}
			else
			{
				SimplePool.Spawn(Score_Animation[9], Grid[x, y].GO.transform.position, Quaternion.identity);
			}
			SimplePool.Spawn(fruitlight_animation, Grid[x, y].GO.transform.position, Quaternion.identity);
			SimplePool.Despawn(Grid[x, y].GO);
			AddScore(addscore);
			Grid[x, y] = new Tile();
		}
		else if (!BreakBoxIsHit[x, y] && breakboxobject[x, y] != null)
		{
			BreakBoxIsHit[x, y] = true;
			breakboxobject[x, y].GetComponent<BreakBox>().Hit++;
		}
		if (JewelBlockObject[x, y] != null)
		{
			JewelBlockObject[x, y].GetComponent<JewelBlock>().Hit++;
		}
	}

	/// <summary>
	/// Applies the scoring side effects of clearing a cell without clearing it: jelly and
	/// jewel-block hits, the colour goal, neighbouring break boxes, popup, particles and points.
	/// The tile object and the Grid entry are left to the caller. It reads Grid[x, y].GO directly,
	/// so the cell must hold a tile object.
	/// </summary>
	public void ShowAddScore2(int scorebonus, int x, int y)
	{
		if (jellyobject[x, y] != null)
		{
			jellyobject[x, y].GetComponent<JellyBreak>().Hit++;
		}
		switch (Grid[x, y].TileType)
		{
		case 0:
			if (_levelmanager.allrequire[3])
			{
				_levelmanager.Jewel1Countdown--;
			}
			break;
		case 1:
			if (_levelmanager.allrequire[4])
			{
				_levelmanager.Jewel2Countdown--;
			}
			break;
		case 2:
			if (_levelmanager.allrequire[5])
			{
				_levelmanager.Jewel3Countdown--;
			}
			break;
		case 3:
			if (_levelmanager.allrequire[6])
			{
				_levelmanager.Jewel4Countdown--;
			}
			break;
		case 4:
			if (_levelmanager.allrequire[7])
			{
				_levelmanager.Jewel5Countdown--;
			}
			break;
		case 5:
			if (_levelmanager.allrequire[8])
			{
				_levelmanager.Jewel6Countdown--;
			}
			break;
		}
		CheckBoxAroundTile(x, y);
		SimplePool.Spawn(Score_Animation[scorebonus / 10 - 1], Grid[x, y].GO.transform.position, Quaternion.identity);
		SimplePool.Spawn(particlefruit, Grid[x, y].GO.transform.position, Quaternion.identity);
		AddScore(addscore);
		if (JewelBlockObject[x, y] != null)
		{
			JewelBlockObject[x, y].GetComponent<JewelBlock>().Hit++;
		}
	}

	/// <summary>
	/// Starts one turn of a piece when the cleared cell is the piece's own cell, or an orthogonal
	/// neighbour that still holds a tile object. isrotating is set before PuzzleRotate, so a piece
	/// already turning is not turned again by other clears in the same wave.
	/// </summary>
	private void CheckTileBreakAroundPuzzle(PuzzleData puzzlepart, int x, int y)
	{
		if (x == puzzlepart.x && y == puzzlepart.y && !puzzlepart.isrotating)
		{
			puzzlepart.isrotating = true;
			puzzlepart.PuzzleRotate();
		}
		else if (x == puzzlepart.x + 1 && y == puzzlepart.y && !puzzlepart.isrotating && Grid[x, y].GO != null)
		{
			puzzlepart.isrotating = true;
			puzzlepart.PuzzleRotate();
		}
		else if (x == puzzlepart.x - 1 && y == puzzlepart.y && !puzzlepart.isrotating && Grid[x, y].GO != null)
		{
			puzzlepart.isrotating = true;
			puzzlepart.PuzzleRotate();
		}
		else if (x == puzzlepart.x && y == puzzlepart.y - 1 && !puzzlepart.isrotating && Grid[x, y].GO != null)
		{
			puzzlepart.isrotating = true;
			puzzlepart.PuzzleRotate();
		}
		else if (x == puzzlepart.x && y == puzzlepart.y + 1 && !puzzlepart.isrotating && Grid[x, y].GO != null)
		{
			puzzlepart.isrotating = true;
			puzzlepart.PuzzleRotate();
		}
	}

	/// <summary>
	/// Offers a cleared cell to every unsolved piece of every collection; solved collections are
	/// emptied and cost nothing here.
	/// </summary>
	private void CheckAllPuzzleRotate(int x, int y)
	{
		for (int i = 0; i < AllCollectionPuzzle.Length; i++)
		{
			if (AllCollectionPuzzle[i].Count <= 0)
			{
				continue;
			}
			for (int j = 0; j < AllCollectionPuzzle[i].Count; j++)
			{
				if (!AllCollectionPuzzle[i][j].isblock)
				{
					CheckTileBreakAroundPuzzle(AllCollectionPuzzle[i][j], x, y);
				}
			}
		}
	}

	/// <summary>
	/// Calls have to be paired with ReportPuzzleStoptRotate, one start for every stop.
	/// </summary>
	public void ReportPuzzleStartRotate()
	{
		totalpuzzlerotate++;
	}

	/// <summary>
	/// Completion is evaluated only when the last turning piece stops, so pieces seen mid-turn are
	/// never counted.
	/// </summary>
	public void ReportPuzzleStoptRotate()
	{
		totalpuzzlerotate--;
		if (totalpuzzlerotate == 0)
		{
			CheckCollectionPuzzleComplete();
		}
	}

	/// <summary>
	/// A collection is solved when every piece has RotateValue 0: its pieces are locked through
	/// isblock, the list is cleared so it is not counted again, and PuzzleCountdown drops by one.
	/// Example: a 2 by 2 collection with rotations 0, 0, 0, 2 stays open.
	/// </summary>
	private void CheckCollectionPuzzleComplete()
	{
		for (int i = 0; i < AllCollectionPuzzle.Length; i++)
		{
			if (AllCollectionPuzzle[i].Count > 0)
			{
				int totalpuzzlecomplete = 0;
				for (int j = 0; j < AllCollectionPuzzle[i].Count; j++)
				{
					if (AllCollectionPuzzle[i][j].RotateValue == 0)
					{
						totalpuzzlecomplete++;
					}
				}
				if (totalpuzzlecomplete == AllCollectionPuzzle[i].Count)
				{
					for (int k = 0; k < AllCollectionPuzzle[i].Count; k++)
					{
						AllCollectionPuzzle[i][k].isblock = true;
					}
					AllCollectionPuzzle[i].Clear();
					_levelmanager.PuzzleCountdown--;
				}
			}
		}
		// Skipped while GameManager.is_move_down is set; StartCheckMatches clears that flag at the
		// end of a chain and runs the level check there.
		if (!GameManager.is_move_down)
		{
			_levelmanager.CheckLevelStatus();
		}
	}

	/// <summary>
	/// Hits break boxes in the four orthogonal neighbours. BreakBoxIsHit lets a box count only once
	/// per wave even when several cleared neighbours touch it.
	/// </summary>
	private void CheckBoxAroundTile(int x, int y)
	{
		if (x - 1 >= 0 && !BreakBoxIsHit[x - 1, y] && breakboxobject[x - 1, y] != null)
		{
			BreakBoxIsHit[x - 1, y] = true;
			breakboxobject[x - 1, y].GetComponent<BreakBox>().Hit++;
		}
		if (x + 1 < GridWidth && !BreakBoxIsHit[x + 1, y] && breakboxobject[x + 1, y] != null)
		{
			BreakBoxIsHit[x + 1, y] = true;
			breakboxobject[x + 1, y].GetComponent<BreakBox>().Hit++;
		}
		if (y - 1 >= 0 && !BreakBoxIsHit[x, y - 1] && breakboxobject[x, y - 1] != null)
		{
			BreakBoxIsHit[x, y - 1] = true;
			breakboxobject[x, y - 1].GetComponent<BreakBox>().Hit++;
		}
		if (y + 1 < GridHeight && !BreakBoxIsHit[x, y + 1] && breakboxobject[x, y + 1] != null)
		{
			BreakBoxIsHit[x, y + 1] = true;
			breakboxobject[x, y + 1].GetComponent<BreakBox>().Hit++;
		}
	}

	/// <summary>
	/// Hits box jewels in the four neighbours whose colour equals jeweltype, or any neighbouring
	/// box jewel when the cleared cell holds a colour special, once per wave through BoxJewelIsHit.
	/// </summary>
	private void CheckBoxJewelAroundTile(int x, int y, int jeweltype)
	{
		if (x - 1 >= 0 && !BoxJewelIsHit[x - 1, y] && BoxJewelObject[x - 1, y] != null && (Grid[x, y].special == Special.Color || BoxJewelObject[x - 1, y].GetComponent<BoxJewels>().BoxJewelType == jeweltype))
		{
			BoxJewelIsHit[x - 1, y] = true;
			BoxJewelObject[x - 1, y].GetComponent<BoxJewels>().Hit++;
		}
		if (x + 1 < GridWidth && !BoxJewelIsHit[x + 1, y] && BoxJewelObject[x + 1, y] != null && (Grid[x, y].special == Special.Color || BoxJewelObject[x + 1, y].GetComponent<BoxJewels>().BoxJewelType == jeweltype))
		{
			BoxJewelIsHit[x + 1, y] = true;
			BoxJewelObject[x + 1, y].GetComponent<BoxJewels>().Hit++;
		}
		if (y - 1 >= 0 && !BoxJewelIsHit[x, y - 1] && BoxJewelObject[x, y - 1] != null && (Grid[x, y].special == Special.Color || BoxJewelObject[x, y - 1].GetComponent<BoxJewels>().BoxJewelType == jeweltype))
		{
			BoxJewelIsHit[x, y - 1] = true;
			BoxJewelObject[x, y - 1].GetComponent<BoxJewels>().Hit++;
		}
		if (y + 1 < GridHeight && !BoxJewelIsHit[x, y + 1] && BoxJewelObject[x, y + 1] != null && (Grid[x, y].special == Special.Color || BoxJewelObject[x, y + 1].GetComponent<BoxJewels>().BoxJewelType == jeweltype))
		{
			BoxJewelIsHit[x, y + 1] = true;
			BoxJewelObject[x, y + 1].GetComponent<BoxJewels>().Hit++;
		}
	}

	/// <summary>
	/// Returns false as soon as any single swap would form three in a line, and true when none
	/// exists. The first loop covers horizontal lines and the second vertical ones, eight shapes
	/// each, and a cell counts with its tile colour or its jewel block's colour. The MapLevel tests
	/// reject shapes whose moving piece sits on a blocked cell, so a jewel block can complete a
	/// line but never be the piece moved. Every Grid and MapLevel read follows a CheckForTileType
	/// that has already proved that row and column index in range.
	/// </summary>
	public bool CheckNoMoveMatched()
	{
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				// Cells with neither a tile nor a jewel block are skipped.
				int jwType = 0;
				if (MapLevel[i, j] == 1 && Grid[i, j].TileType >= 0)
				{
					jwType = Grid[i, j].TileType;
				}
				else if (JewelBlockObject[i, j] != null)
				{
					jwType = MapJewelBlock[i, j];
				}
				else
				{
					continue;
				}
				// Example: colour 3 at (0, 4), (1, 4) and (2, 3), with a tile at (2, 4). Swapping
				// (2, 3) up with (2, 4) makes three in row 4, so a move exists.
				if (CheckForTileType(i + 1, j, jwType) && CheckForTileType(i + 2, j - 1, jwType) && Grid[i + 2, j].TileType >= 0 && MapLevel[i + 2, j - 1] != 0)
				{
					return false;
				}
				if (CheckForTileType(i + 1, j, jwType) && CheckForTileType(i + 2, j + 1, jwType) && Grid[i + 2, j].TileType >= 0 && MapLevel[i + 2, j + 1] != 0)
				{
					return false;
				}
				if (CheckForTileType(i + 2, j, jwType) && CheckForTileType(i + 1, j + 1, jwType) && Grid[i + 1, j].TileType >= 0 && MapLevel[i + 1, j + 1] != 0)
				{
					return false;
				}
				if (CheckForTileType(i + 2, j, jwType) && CheckForTileType(i + 1, j - 1, jwType) && Grid[i + 1, j].TileType >= 0 && MapLevel[i + 1, j - 1] != 0)
				{
					return false;
				}
				// Four more shapes: two matching cells diagonally below or above the next two
				// columns, with (i, j) moving down or up; a gap at i + 1 filled by (i, j) moving
				// right; and a gap at i + 2 filled by (i + 3, j) moving left.
				if ((CheckForTileType(i + 1, j - 1, jwType) && CheckForTileType(i + 2, j - 1, jwType) && Grid[i, j - 1].TileType >= 0 && MapLevel[i, j] != 0) || (CheckForTileType(i + 1, j + 1, jwType) && CheckForTileType(i + 2, j + 1, jwType) && Grid[i, j + 1].TileType >= 0 && MapLevel[i, j] != 0) || (CheckForTileType(i + 2, j, jwType) && CheckForTileType(i + 3, j, jwType) && Grid[i + 1, j].TileType >= 0 && MapLevel[i, j] != 0) || (CheckForTileType(i + 1, j, jwType) && CheckForTileType(i + 3, j, jwType) && Grid[i + 2, j].TileType >= 0 && MapLevel[i + 3, j] != 0))
				{
					return false;
				}
			}
		}
		// The same eight shapes turned for vertical lines, with x and y swapped.
		for (int k = 0; k < GridHeight; k++)
		{
			for (int l = 0; l < GridWidth; l++)
			{
				int jwType2 = 0;
				if (MapLevel[l, k] == 1 && Grid[l, k].TileType >= 0)
				{
					jwType2 = Grid[l, k].TileType;
				}
				else if (JewelBlockObject[l, k] != null)
				{
					jwType2 = MapJewelBlock[l, k];
				}
				else
				{
					continue;
				}
				if (CheckForTileType(l, k + 1, jwType2) && CheckForTileType(l - 1, k + 2, jwType2) && Grid[l, k + 2].TileType >= 0 && MapLevel[l - 1, k + 2] != 0)
				{
					return false;
				}
				if (CheckForTileType(l, k + 1, jwType2) && CheckForTileType(l + 1, k + 2, jwType2) && Grid[l, k + 2].TileType >= 0 && MapLevel[l + 1, k + 2] != 0)
				{
					return false;
				}
				if (CheckForTileType(l, k + 2, jwType2) && CheckForTileType(l + 1, k + 1, jwType2) && Grid[l, k + 1].TileType >= 0 && MapLevel[l + 1, k + 1] != 0)
				{
					return false;
				}
				if (CheckForTileType(l, k + 2, jwType2) && CheckForTileType(l - 1, k + 1, jwType2) && Grid[l, k + 1].TileType >= 0 && MapLevel[l - 1, k + 1] != 0)
				{
					return false;
				}
				if ((CheckForTileType(l - 1, k + 1, jwType2) && CheckForTileType(l - 1, k + 2, jwType2) && Grid[l - 1, k].TileType >= 0 && MapLevel[l, k] != 0) || (CheckForTileType(l + 1, k + 1, jwType2) && CheckForTileType(l + 1, k + 2, jwType2) && Grid[l + 1, k].TileType >= 0 && MapLevel[l, k] != 0) || (CheckForTileType(l, k + 2, jwType2) && CheckForTileType(l, k + 3, jwType2) && Grid[l, k + 1].TileType >= 0 && MapLevel[l, k] != 0) || (CheckForTileType(l, k + 1, jwType2) && CheckForTileType(l, k + 3, jwType2) && Grid[l, k + 2].TileType >= 0 && MapLevel[l, k + 3] != 0))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Finds the first possible move using the same shapes as CheckNoMoveMatched, horizontal shapes
	/// first and then vertical ones, and returns the three same-coloured cells of that shape. Jewel
	/// blocks and blocked movers are not considered here. Returns null when no shape fits.
	/// </summary>
	public List<XY> SuggestMatched()
	{
		List<XY> suggestMatch = new List<XY>();
		for (int i = 0; i < GridWidth; i++)
		{
			for (int j = 0; j < GridHeight; j++)
			{
				if (MapLevel[i, j] != 1 || Grid[i, j].TileType < 0)
				{
					continue;
				}
				int jwType = Grid[i, j].TileType;
				if (CheckForTileType2(i + 1, j, jwType) && CheckForTileType2(i + 2, j - 1, jwType) && Grid[i + 2, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 1, j));
					suggestMatch.Add(new XY(i + 2, j - 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 1, j, jwType) && CheckForTileType2(i + 2, j + 1, jwType) && Grid[i + 2, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 1, j));
					suggestMatch.Add(new XY(i + 2, j + 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 2, j, jwType) && CheckForTileType2(i + 1, j + 1, jwType) && Grid[i + 1, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 2, j));
					suggestMatch.Add(new XY(i + 1, j + 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 2, j, jwType) && CheckForTileType2(i + 1, j - 1, jwType) && Grid[i + 1, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 2, j));
					suggestMatch.Add(new XY(i + 1, j - 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 1, j - 1, jwType) && CheckForTileType2(i + 2, j - 1, jwType) && Grid[i, j - 1].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 1, j - 1));
					suggestMatch.Add(new XY(i + 2, j - 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 1, j + 1, jwType) && CheckForTileType2(i + 2, j + 1, jwType) && Grid[i, j + 1].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 1, j + 1));
					suggestMatch.Add(new XY(i + 2, j + 1));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 2, j, jwType) && CheckForTileType2(i + 3, j, jwType) && Grid[i + 1, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 2, j));
					suggestMatch.Add(new XY(i + 3, j));
					return suggestMatch;
				}
				if (CheckForTileType2(i + 1, j, jwType) && CheckForTileType2(i + 3, j, jwType) && Grid[i + 2, j].TileType >= 0)
				{
					suggestMatch.Add(new XY(i, j));
					suggestMatch.Add(new XY(i + 1, j));
					suggestMatch.Add(new XY(i + 3, j));
					return suggestMatch;
				}
			}
		}
		for (int k = 0; k < GridHeight; k++)
		{
			for (int l = 0; l < GridWidth; l++)
			{
				if (MapLevel[l, k] != 1 || Grid[l, k].TileType < 0)
				{
					continue;
				}
				int jwType2 = Grid[l, k].TileType;
				if (CheckForTileType2(l, k + 1, jwType2) && CheckForTileType2(l - 1, k + 2, jwType2) && Grid[l, k + 2].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 1));
					suggestMatch.Add(new XY(l - 1, k + 2));
					return suggestMatch;
				}
				if (CheckForTileType2(l, k + 1, jwType2) && CheckForTileType2(l + 1, k + 2, jwType2) && Grid[l, k + 2].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 1));
					suggestMatch.Add(new XY(l + 1, k + 2));
					return suggestMatch;
				}
				if (CheckForTileType2(l, k + 2, jwType2) && CheckForTileType2(l + 1, k + 1, jwType2) && Grid[l, k + 1].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 2));
					suggestMatch.Add(new XY(l + 1, k + 1));
					return suggestMatch;
				}
				if (CheckForTileType2(l, k + 2, jwType2) && CheckForTileType2(l - 1, k + 1, jwType2) && Grid[l, k + 1].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 2));
					suggestMatch.Add(new XY(l - 1, k + 1));
					return suggestMatch;
				}
				if (CheckForTileType2(l - 1, k + 1, jwType2) && CheckForTileType2(l - 1, k + 2, jwType2) && Grid[l - 1, k].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l - 1, k + 1));
					suggestMatch.Add(new XY(l - 1, k + 2));
					return suggestMatch;
				}
				if (CheckForTileType2(l + 1, k + 1, jwType2) && CheckForTileType2(l + 1, k + 2, jwType2) && Grid[l + 1, k].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l + 1, k + 1));
					suggestMatch.Add(new XY(l + 1, k + 2));
					return suggestMatch;
				}
				if (CheckForTileType2(l, k + 2, jwType2) && CheckForTileType2(l, k + 3, jwType2) && Grid[l, k + 1].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 2));
					suggestMatch.Add(new XY(l, k + 3));
					return suggestMatch;
				}
				if (CheckForTileType2(l, k + 1, jwType2) && CheckForTileType2(l, k + 3, jwType2) && Grid[l, k + 2].TileType >= 0)
				{
					suggestMatch.Add(new XY(l, k));
					suggestMatch.Add(new XY(l, k + 1));
					suggestMatch.Add(new XY(l, k + 3));
					return suggestMatch;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when the grid already contains a run of three or more, by the same run rules as
	/// StartCheckMatches, jewel blocks included. Only whether anything was collected matters, and
	/// both lists are emptied before returning.
	/// </summary>
	public bool CheckCreateMatched()
	{
		List<XY> checkingTiles = new List<XY>();
		List<XY> tilesToDestroy = new List<XY>();
		for (int j = 0; j < GridWidth; j++)
		{
			int tile2 = -1;
			int jwType5 = -1;
			// As in StartCheckMatches, a run that reached the top of the previous column is
			// collected at the start of the next one.
			if (checkingTiles.Count >= 3)
			{
				tilesToDestroy.AddRange(checkingTiles);
			}
			checkingTiles.Clear();
			for (int i = 0; i < GridHeight; i++)
			{
				if (MapJewelBlock[j, i] >= 0)
				{
					tile2 = MapJewelBlock[j, i];
				}
				else
				{
					tile2 = Grid[j, i].TileType;
				}
				if (tile2 != jwType5 || (MapLevel[j, i] != 1 && JewelBlockObject[j, i] == null) || tile2 == -1)
				{
					if (checkingTiles.Count >= 3)
					{
						tilesToDestroy.AddRange(checkingTiles);
					}
					checkingTiles.Clear();
				}
				checkingTiles.Add(new XY(j, i));
				jwType5 = tile2;
				if (i == GridHeight - 1 && j == GridWidth - 1 && checkingTiles.Count >= 3)
				{
					tilesToDestroy.AddRange(checkingTiles);
				}
			}
		}
		checkingTiles.Clear();
		for (int k = 0; k < GridHeight; k++)
		{
			int tile = -1;
			int jwType4 = -1;
			if (checkingTiles.Count >= 3)
			{
				foreach (XY item in checkingTiles)
				{
					if (!tilesToDestroy.Contains(item))
					{
						tilesToDestroy.Add(item);
					}
				}
			}
			checkingTiles.Clear();
			for (int l = 0; l < GridWidth; l++)
			{
				if (MapJewelBlock[l, k] >= 0)
				{
					tile = MapJewelBlock[l, k];
				}
				else
				{
					tile = Grid[l, k].TileType;
				}
				if (tile != jwType4 || (MapLevel[l, k] != 1 && JewelBlockObject[l, k] == null) || tile == -1)
				{
					if (checkingTiles.Count >= 3)
					{
						foreach (XY item2 in checkingTiles)
						{
							if (!tilesToDestroy.Contains(item2))
							{
								tilesToDestroy.Add(item2);
							}
						}
					}
					checkingTiles.Clear();
				}
				checkingTiles.Add(new XY(l, k));
				jwType4 = tile;
				if (k == GridHeight - 1 && l == GridWidth - 1 && checkingTiles.Count >= 3)
				{
					foreach (XY item3 in checkingTiles)
					{
						if (!tilesToDestroy.Contains(item3))
						{
							tilesToDestroy.Add(item3);
						}
					}
				}
			}
		}
		if (tilesToDestroy.Count != 0)
		{
			checkingTiles.Clear();
			tilesToDestroy.Clear();
			return true;
		}
		checkingTiles.Clear();
		tilesToDestroy.Clear();
		return false;
	}

	/// <summary>
	/// Colour test for the move search: false off the board, the jewel block's colour where a block
	/// sits, false on other blocked cells, and otherwise the tile's colour.
	/// </summary>
	private bool CheckForTileType(int x, int y, int tileType)
	{
		if (x >= 0 && x < GridWidth && y >= 0 && y < GridHeight)
		{
			if (JewelBlockObject[x, y] != null)
			{
				return MapJewelBlock[x, y] == tileType;
			}
			if (MapLevel[x, y] == 0)
			{
				return false;
			}
			return Grid[x, y].TileType == tileType;
		}
		return false;
	}

	/// <summary>
	/// Same test without the jewel-block case, so a cell coded 0 never matches.
	/// </summary>
	private bool CheckForTileType2(int x, int y, int tileType)
	{
		if (x >= 0 && x < GridWidth && y >= 0 && y < GridHeight)
		{
			if (MapLevel[x, y] == 0)
			{
				return false;
			}
			return Grid[x, y].TileType == tileType;
		}
		return false;
	}

	private IEnumerator GravityCheck()
	{
		for (int j = 0; j < GridWidth; j++)
		{
			StartCoroutine(GravityCheck1column(j));
		}
		yield return 0;
	}

	private IEnumerator GravityCheck1column(int index)
	{
		int missingTileCount = 0;
		for (int i = 0; i < GridHeight; i++)
		{
			if (Grid[index, i].TileType == -1)
			{
				missingTileCount++;
				continue;
			}
			if (missingTileCount >= 1)
			{
				Grid[index, i].TileControl.MoveBack(new XY(index, i - missingTileCount));
				Grid[index, i - missingTileCount] = Grid[index, i];
				Grid[index, i] = new Tile();
				yield return new WaitForSeconds(0.04f);
			}
		}
		StartCoroutine(ReplaceTile1Column(index));
		yield return 0;
	}

	private IEnumerator ReplaceTiles()
	{
		for (int j = 0; j < GridWidth; j++)
		{
			StartCoroutine(ReplaceTile1Column(j));
		}
		yield return 0;
	}

	private IEnumerator ReplaceTile1Column(int index)
	{
		int missingTileCount = 0;
		for (int j = 0; j < GridHeight; j++)
		{
			if (Grid[index, j].TileType == -1)
			{
				missingTileCount++;
			}
		}
		for (int i = 0; i < missingTileCount; i++)
		{
			int tileY = GridHeight - missingTileCount + i;
			int randomTileType = UnityEngine.Random.Range(0, TilePrefabs.Length);
			if (tileY - 1 >= 0)
			{
				while (randomTileType == Grid[index, tileY - 1].TileType)
				{
					randomTileType = UnityEngine.Random.Range(0, TilePrefabs.Length);
				}
			}
			GameObject newTile = SimplePool.Spawn(TilePrefabs[randomTileType], new Vector2(index - Fixcenter_x, GridHeight + i - Fixcenter_y), Quaternion.identity);
			newTile.transform.SetParent(map);
			TileControl tileControl = newTile.GetComponent<TileControl>();
			tileControl.GridManager = this;
			Grid[index, tileY] = new Tile(randomTileType, newTile, tileControl, Special.None, blowup: false);
			newTile.name = index + "/" + tileY;
			yield return new WaitForSeconds(0.04f);
		}
		yield return 0;
	}

	/// <summary>
	/// Pairs with ReportTileStopped: every started movement has to be reported once, and every stop
	/// once.
	/// </summary>
	public void ReportTileMovement()
	{
		movingTiles++;
	}

	/// <summary>
	/// Reaching zero means the board has settled, so the next check starts.
	/// </summary>
	public void ReportTileStopped()
	{
		movingTiles--;
		if (movingTiles == 0)
		{
			// In the plain-scan case StartCheckMatches reaches its verdict before it first yields,
			// so when it found a match checkswap is already false and only the arming below takes
			// effect.
			CheckMatches();
			for (int j = 0; j < GridWidth; j++)
			{
				for (int i = 0; i < GridHeight; i++)
				{
					if (Grid[j, i].special != Special.None)
					{
						Grid[j, i].pre_blow_up = true;
					}
				}
			}
			if (PlayerInput.checkswap)
			{
				PlayerInput.checkswap_match = true;
			}
		}
	}

	/// <summary>
	/// Converts the tile at checkingTiles[i] into a horizontal special whatever it was, letting its
	/// old special act first: an old vertical queues its column, an old horizontal its row, an old
	/// explosive its 3 by 3 block, and a tile with no line or explosive special queues the whole
	/// run. The record is then scored with ShowAddScore2, its flag cleared, taken out of Grid and
	/// parked in posSpecialCreated, so DestroyMatches puts it back after the waves end.
	/// </summary>
	public void SpecialDiamondVertical(List<XY> checkingTiles, List<XY> tilesToDestroy, int i)
	{
		if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Vertical)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Horizontal;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._horizontal;
			GameObject effect = SimplePool.Spawn(Effect[0], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int j = 0; j < GridHeight; j++)
			{
				tilesToDestroy.Add(new XY(checkingTiles[i].X, j));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Horizontal)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Horizontal;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._horizontal;
			GameObject effect = SimplePool.Spawn(Effect[1], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int k = 0; k < GridWidth; k++)
			{
				tilesToDestroy.Add(new XY(k, checkingTiles[i].Y));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			// Remove takes out the first entry that is this very XY object; other entries for the
			// same cell stay in the list.
			tilesToDestroy.AddRange(checkingTiles);
			tilesToDestroy.Remove(checkingTiles[i]);
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Explosive)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Horizontal;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._horizontal;
			SimplePool.Spawn(Effect[2], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			for (int l = checkingTiles[i].X - 1; l < checkingTiles[i].X + 2; l++)
			{
				for (int j = checkingTiles[i].Y - 1; j < checkingTiles[i].Y + 2; j++)
				{
					if (l >= 0 && l < GridWidth && j >= 0 && j < GridHeight)
					{
						tilesToDestroy.Add(new XY(l, j));
					}
				}
			}
			if (!ButtonClick.offsound)
			{
				combo_bom.Play();
			}
			tilesToDestroy.AddRange(checkingTiles);
			tilesToDestroy.Remove(checkingTiles[i]);
		}
		else
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Horizontal;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._horizontal;
			tilesToDestroy.AddRange(checkingTiles);
		}
		// Common tail: score the cell, clear the flag, park the record with its object, and leave
		// an empty Tile in Grid.
		ShowAddScore2(addscore, checkingTiles[i].X, checkingTiles[i].Y);
		Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up = false;
		posSpecialCreated.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
		tileSpecialCreated.Add(Grid[checkingTiles[i].X, checkingTiles[i].Y]);
		Grid[checkingTiles[i].X, checkingTiles[i].Y] = new Tile();
	}

	/// <summary>
	/// Converts checkingTiles[i] into a vertical special. An old vertical queues its column only
	/// when pre_blow_up is set, an old horizontal queues its row, and an old explosive its 3 by 3
	/// block; none of these cases queue the run itself, and a tile without such a special only
	/// changes sprite. The record is then scored, its flag cleared and parked the same way.
	/// </summary>
	public void SpecialDiamondHorizontal(List<XY> checkingTiles, List<XY> tilesToDestroy, int i)
	{
		if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Vertical)
		{
			if (Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up)
			{
				Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Vertical;
				Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._vertical;
				GameObject effect = SimplePool.Spawn(Effect[0], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
				for (int k = 0; k < GridHeight; k++)
				{
					tilesToDestroy.Add(new XY(checkingTiles[i].X, k));
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Horizontal)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Vertical;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._vertical;
			GameObject effect = SimplePool.Spawn(Effect[1], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int l = 0; l < GridWidth; l++)
			{
				tilesToDestroy.Add(new XY(l, checkingTiles[i].Y));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
			tilesToDestroy.Remove(checkingTiles[i]);
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Explosive)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Vertical;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._vertical;
			SimplePool.Spawn(Effect[2], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			for (int m = checkingTiles[i].X - 1; m < checkingTiles[i].X + 2; m++)
			{
				for (int j = checkingTiles[i].Y - 1; j < checkingTiles[i].Y + 2; j++)
				{
					if (m >= 0 && m < GridWidth && j >= 0 && j < GridHeight)
					{
						tilesToDestroy.Add(new XY(m, j));
					}
				}
			}
			if (!ButtonClick.offsound)
			{
				combo_bom.Play();
			}
			tilesToDestroy.Remove(checkingTiles[i]);
		}
		else
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Vertical;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._vertical;
		}
		ShowAddScore2(addscore, checkingTiles[i].X, checkingTiles[i].Y);
		Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up = false;
		posSpecialCreated.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
		tileSpecialCreated.Add(Grid[checkingTiles[i].X, checkingTiles[i].Y]);
		Grid[checkingTiles[i].X, checkingTiles[i].Y] = new Tile();
	}

	/// <summary>
	/// Converts checkingTiles[i] into a colour special with TileType 10. An old vertical,
	/// horizontal or explosive first queues its column, row or block, and a tile without one queues
	/// the run. The cell is then taken out of the list, scored, its flag cleared and parked like
	/// the other converters.
	/// </summary>
	public void SpecialDiamondColor(List<XY> checkingTiles, List<XY> tilesToDestroy, int i)
	{
		if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Vertical)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Color;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].TileType = 10;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._color;
			GameObject effect = SimplePool.Spawn(Effect[0], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int j = 0; j < GridHeight; j++)
			{
				tilesToDestroy.Add(new XY(checkingTiles[i].X, j));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Horizontal)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Color;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].TileType = 10;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._color;
			GameObject effect = SimplePool.Spawn(Effect[1], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int k = 0; k < GridWidth; k++)
			{
				tilesToDestroy.Add(new XY(k, checkingTiles[i].Y));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Explosive)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Color;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].TileType = 10;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._color;
			SimplePool.Spawn(Effect[2], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			for (int l = checkingTiles[i].X - 1; l < checkingTiles[i].X + 2; l++)
			{
				for (int j = checkingTiles[i].Y - 1; j < checkingTiles[i].Y + 2; j++)
				{
					if (l >= 0 && l < GridWidth && j >= 0 && j < GridHeight)
					{
						tilesToDestroy.Add(new XY(l, j));
					}
				}
			}
			if (!ButtonClick.offsound)
			{
				combo_bom.Play();
			}
		}
		else
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].TileType = 10;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Color;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._color;
			tilesToDestroy.AddRange(checkingTiles);
		}
		tilesToDestroy.Remove(checkingTiles[i]);
		ShowAddScore2(addscore, checkingTiles[i].X, checkingTiles[i].Y);
		Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up = false;
		posSpecialCreated.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
		tileSpecialCreated.Add(Grid[checkingTiles[i].X, checkingTiles[i].Y]);
		Grid[checkingTiles[i].X, checkingTiles[i].Y] = new Tile();
	}

	/// <summary>
	/// Converts checkingTiles[i] into an explosive. An old vertical queues its column only when
	/// pre_blow_up is set, an old horizontal queues its row, an old explosive its block, and a tile
	/// without one only changes sprite. The cell is then taken out of the list, scored, its flag
	/// cleared and parked.
	/// </summary>
	public void SpecialDiamondExplosive(List<XY> checkingTiles, List<XY> tilesToDestroy, int i)
	{
		if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Vertical)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Explosive;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._explosive;
			if (Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up)
			{
				GameObject effect = SimplePool.Spawn(Effect[0], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
				SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
				for (int k = 0; k < GridHeight; k++)
				{
					tilesToDestroy.Add(new XY(checkingTiles[i].X, k));
				}
				if (!ButtonClick.offsound)
				{
					combo_thunder.Play();
				}
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Horizontal)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Explosive;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._explosive;
			GameObject effect = SimplePool.Spawn(Effect[1], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			SetColorEffect(effect, Grid[tilesToDestroy[i].X, tilesToDestroy[i].Y].TileType, 1);
			for (int l = 0; l < GridWidth; l++)
			{
				tilesToDestroy.Add(new XY(l, checkingTiles[i].Y));
			}
			if (!ButtonClick.offsound)
			{
				combo_thunder.Play();
			}
		}
		else if (Grid[checkingTiles[i].X, checkingTiles[i].Y].special == Special.Explosive)
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Explosive;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._explosive;
			SimplePool.Spawn(Effect[2], Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.transform.position, Quaternion.identity);
			for (int m = checkingTiles[i].X - 1; m < checkingTiles[i].X + 2; m++)
			{
				for (int j = checkingTiles[i].Y - 1; j < checkingTiles[i].Y + 2; j++)
				{
					if (m >= 0 && m < GridWidth && j >= 0 && j < GridHeight)
					{
						tilesToDestroy.Add(new XY(m, j));
					}
				}
			}
			if (!ButtonClick.offsound)
			{
				combo_bom.Play();
			}
		}
		else
		{
			Grid[checkingTiles[i].X, checkingTiles[i].Y].special = Special.Explosive;
			Grid[checkingTiles[i].X, checkingTiles[i].Y].GO.GetComponentInChildren<SpriteRenderer>().sprite = Grid[checkingTiles[i].X, checkingTiles[i].Y].TileControl._explosive;
		}
		tilesToDestroy.Remove(checkingTiles[i]);
		ShowAddScore2(addscore, checkingTiles[i].X, checkingTiles[i].Y);
		Grid[checkingTiles[i].X, checkingTiles[i].Y].pre_blow_up = false;
		posSpecialCreated.Add(new XY(checkingTiles[i].X, checkingTiles[i].Y));
		tileSpecialCreated.Add(Grid[checkingTiles[i].X, checkingTiles[i].Y]);
		Grid[checkingTiles[i].X, checkingTiles[i].Y] = new Tile();
	}

	/// <summary>
	/// Gives an effect the trail colours of tile colour jeweltype, in slot 1 of
	/// SetColorTrailRenderer when colornumber is 1 and in slot 2 otherwise. Colours 0 to 5 each
	/// have a fixed start and end Color32 pair; other values leave the slot as it was.
	/// SetColorTrail is called in every case.
	/// </summary>
	private void SetColorEffect(GameObject effect, int jeweltype, int colornumber)
	{
		switch (jeweltype)
		{
		case 1:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(byte.MaxValue, 26, 26, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(byte.MaxValue, 100, 100, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(byte.MaxValue, 26, 26, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(byte.MaxValue, 100, 100, byte.MaxValue);
			}
			break;
		case 4:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(byte.MaxValue, 153, 0, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(byte.MaxValue, 205, 129, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(byte.MaxValue, 153, 0, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(byte.MaxValue, 205, 129, byte.MaxValue);
			}
			break;
		case 5:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(byte.MaxValue, 0, 237, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(byte.MaxValue, 107, 245, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(byte.MaxValue, 0, 237, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(byte.MaxValue, 107, 245, byte.MaxValue);
			}
			break;
		case 2:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(49, 93, byte.MaxValue, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(114, 144, byte.MaxValue, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(49, 93, byte.MaxValue, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(114, 144, byte.MaxValue, byte.MaxValue);
			}
			break;
		case 0:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(0, 189, 1, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(103, 212, 103, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(0, 189, 1, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(103, 212, 103, byte.MaxValue);
			}
			break;
		case 3:
			if (colornumber == 1)
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor1 = new Color32(251, byte.MaxValue, 0, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor1 = new Color32(253, byte.MaxValue, 135, byte.MaxValue);
			}
			else
			{
				effect.GetComponent<SetColorTrailRenderer>().startcolor2 = new Color32(251, byte.MaxValue, 0, byte.MaxValue);
				effect.GetComponent<SetColorTrailRenderer>().endcolor2 = new Color32(253, byte.MaxValue, 135, byte.MaxValue);
			}
			break;
		}
		effect.GetComponent<SetColorTrailRenderer>().SetColorTrail();
	}

	/// <summary>
	/// Sets one TrailFlash to the same start and end pair per colour as SetColorEffect; other
	/// colour values leave its colours unchanged, and SetTrailColor is called in every case.
	/// </summary>
	private void SetColorTrailFlash(GameObject trail, int jeweltype)
	{
		switch (jeweltype)
		{
		case 1:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(byte.MaxValue, 26, 26, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(byte.MaxValue, 100, 100, byte.MaxValue);
			break;
		case 4:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(byte.MaxValue, 153, 0, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(byte.MaxValue, 205, 129, byte.MaxValue);
			break;
		case 5:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(byte.MaxValue, 0, 237, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(byte.MaxValue, 107, 245, byte.MaxValue);
			break;
		case 2:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(49, 93, byte.MaxValue, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(114, 144, byte.MaxValue, byte.MaxValue);
			break;
		case 0:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(0, 189, 1, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(103, 212, 103, byte.MaxValue);
			break;
		case 3:
			trail.GetComponent<TrailFlash>().startcolor = new Color32(251, byte.MaxValue, 0, byte.MaxValue);
			trail.GetComponent<TrailFlash>().endcolor = new Color32(253, byte.MaxValue, 135, byte.MaxValue);
			break;
		}
		trail.GetComponent<TrailFlash>().SetTrailColor();
	}
}
