// The level scene (3) of the level-map game and the prefabs the level code spawns, made once at
// start with the inspector values the code relies on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player
{
	public static partial class LevelMapBuild
	{
		/// <summary>
		/// These hold the prefabs MakePrefabs makes. They are static, so every scene and both
		/// builds share the same objects.
		/// </summary>
		public static GameObject[] Pieces, ScoreAnimation, MessageAnimation, Effects, FruitBreak, BreakBoxes, Jellies, BoxJewelPrefabs;
		public static GameObject[][] JewelBlocks, Puzzles;
		public static GameObject Cherry, TileWhite, TileBlack, Brick, Flash, ParticleFruit, FruitLight, Combo3, CreateSpecial, ParticleBreak, Pin;

		/// <summary>
		/// Names run from name0 to name(n-1): Sprites("rock", 2) gives rock0 and rock1. With n = 0
		/// the array is empty.
		/// </summary>
		static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => new Sprite(name + i)).ToArray();

		static GameObject Prefab(string name, string tag = "Untagged")
		{
			GameObject go = new GameObject(name) { tag = tag };
			go.AddComponent<SpriteRenderer>();
			return go;
		}

		// A piece: TileControl with its sprite child, an Animator and a collider on the tile layer.
		static GameObject Piece(string name)
		{
			// Every piece gets the same tag and sits on the tile layer, which is the layer in
			// PlayerInput's Tiles mask.
			GameObject go = new GameObject(name) { tag = "gem1", layer = TileLayer };
			GameObject sprite = new GameObject("sprite");
			sprite.AddComponent<SpriteRenderer>();
			sprite.transform.SetParent(go.transform, false);
			go.AddComponent<Animator>();
			// A collider slightly under one unit wide.
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
			TileControl tile = go.AddComponent<TileControl>();
			// The sprite child, set up above, is what TileControl is given as its child.
			tile.child = sprite.transform;
			// The plain and special sprites are named after the piece. The colour sprite is one
			// name shared by all pieces.
			tile._nomal = new Sprite(name);
			tile._horizontal = new Sprite(name + " horizontal");
			tile._vertical = new Sprite(name + " vertical");
			tile._explosive = new Sprite(name + " bomb");
			tile._color = new Sprite("colour");
			return go;
		}

		static GameObject Popup(string name)
		{
			GameObject go = Prefab(name);
			go.AddComponent<AutoDestroyParticle>();
			return go;
		}

		// A break particle: it plays when made and is despawned (or destroyed) when it stops.
		static GameObject Particle(string name)
		{
			GameObject go = new GameObject(name);
			// Half a second, passed on to the DeSpawnParticle component added below.
			go.AddComponent<ParticleSystem>().duration = 0.5f;
			go.AddComponent<DeSpawnParticle>();
			return go;
		}

		static GameObject Effect(string name)
		{
			GameObject go = Prefab(name);
			// The animation event at 0.5 calls "destroy" on the effect.
			go.AddComponent<Animator>().AddEvent(null, 0, 0.5f, "destroy");
			go.AddComponent<AutoDestroyEffect>();
			go.AddComponent<SetColorTrailRenderer>();
			// Two trails per effect, both on sorting layer "effect" at order 10.
			for (int i = 1; i <= 2; i++)
			{
				GameObject trail = new GameObject("trail" + i);
				trail.AddComponent<TrailRenderer>();
				SortingLayerTrailRenderer layer = trail.AddComponent<SortingLayerTrailRenderer>();
				layer.layername = "effect";
				layer.sortingorder = 10;
				trail.transform.SetParent(go.transform, false);
			}
			return go;
		}

		/// <summary>
		/// The child sprite is attached before the component is added and set, because some setters
		/// read transform.GetChild(0).
		/// </summary>
		static GameObject Block<T>(string name, string tag, Action<T> set) where T : Component
		{
			GameObject go = Prefab(name, tag);
			GameObject child = new GameObject("child");
			child.AddComponent<SpriteRenderer>();
			child.transform.SetParent(go.transform, false);
			set(go.AddComponent<T>());
			return go;
		}

		internal static void MakePrefabs()
		{
			// MakingPrefabs stays true only while the prefabs are built. The finally block clears
			// it even if one prefab throws.
			Engine.MakingPrefabs = true;
			try
			{
				// Six pieces, "piece 0" to "piece 5", in the order TotalTilePrefabs receives them.
				Pieces = Enumerable.Range(0, 6).Select(i => Piece("piece " + i)).ToArray();
				// The cherry is a full piece plus FruitDestroyAnimation.
				Cherry = Piece("cherry");
				Cherry.AddComponent<FruitDestroyAnimation>();
				TileWhite = Prefab("tile white", "tile");
				TileBlack = Prefab("tile black", "tile");
				Brick = Prefab("brick", "brick");
				ParticleBreak = Particle("break particle");
				// Score popups are named "score 10" to "score 100" in steps of 10.
				ScoreAnimation = Enumerable.Range(1, 10).Select(i => Popup("score " + i * 10)).ToArray();
				MessageAnimation = Enumerable.Range(0, 4).Select(i => Popup("message " + i)).ToArray();
				ParticleFruit = Popup("particle fruit");
				CreateSpecial = Popup("create special");
				FruitBreak = Enumerable.Range(0, 6).Select(i => Particle("fruit break " + i)).ToArray();
				Effects = new[] { "vertical", "horizontal", "bomb", "cross", "cross bomb", "colour" }.Select(n => Effect("effect " + n)).ToArray();
				Flash = Prefab("flash");
				Flash.AddComponent<TrailRenderer>();
				Flash.AddComponent<TrailFlash>().timefly = 0.3f;
				FruitLight = Prefab("fruit light");
				FruitLight.AddComponent<Animator>().AddEvent(null, 0, 0.4f, "DisableThisGameobject");
				FruitLight.AddComponent<DeSpawnLightAnimation>();
				Combo3 = new GameObject("combo sound");
				Combo3.AddComponent<AudioAutoDestroy>().audioSource = Combo3.AddComponent<AudioSource>();
				Pin = Prefab("pin");
				// Rock boxes of strength 1 to 5 each get r - 1 state sprites: r = 1 gets none, and
				// r = 3 gets rock0 and rock1. All share the one break particle's ParticleSystem.
				BreakBoxes = Enumerable.Range(1, 5).Select(r => Block<BreakBox>("rock box " + r, "box", b => { b.Rigid = r; b.BoxState = Sprites("rock", r - 1); b.ParticleBreak = ParticleBreak.GetComponent<ParticleSystem>(); })).ToArray();
				// Jellies of strength 1 to 3, built the same way, with jelly state sprites.
				Jellies = Enumerable.Range(1, 3).Select(r => Block<JellyBreak>("jelly " + r, "jelly", j => { j.Rigid = r; j.JellyState = Sprites("jelly", r - 1); j.ParticleBreak = ParticleBreak.GetComponent<ParticleSystem>(); })).ToArray();
				// This order (None, Horizontal, Vertical, Explosive) is the order in which Content
				// takes JewelBlocks[0] to [3].
				GridManager.Special[] specials = { GridManager.Special.None, GridManager.Special.Horizontal, GridManager.Special.Vertical, GridManager.Special.Explosive };
				// Each special type gets hardness 1 and hardness 2, and hardness h gets h - 1
				// chain sprites.
				JewelBlocks = specials.Select(s => Enumerable.Range(1, 2).Select(h => Block<JewelBlock>("jewel block " + s + " " + h, "box", j =>
				{
					j.Hardness = h; j._tilespecial = s; j.JewelsBlockState = Sprites("chain", h - 1); j.jewelssprite = Sprites("jewel", 6);
					// GetChild(0) is the "child" sprite object that Block attaches before calling
					// set.
					j.ParticleBlockBreak = ParticleBreak.GetComponent<ParticleSystem>(); j.objectchidren = j.transform.GetChild(0).gameObject;
				})).ToArray()).ToArray();
				// Jewel boxes of strength 1 to 3. Each also gets six type sprites.
				BoxJewelPrefabs = Enumerable.Range(1, 3).Select(r => Block<BoxJewels>("jewel box " + r, "box", b =>
				{
					b.Rigid = r; b.BoxJewelsState = Sprites("jewel box", r - 1); b.BoxJewelsTypeSprite = Sprites("jewel box type", 6);
					b.ParticleBreak = ParticleBreak.GetComponent<ParticleSystem>(); b.objectchidren = b.transform.GetChild(0).gameObject;
				})).ToArray();
				// Puzzle shapes 2x2, 2x2 (second set), 2x3, 3x2, 3x3, 1x4, 2x4 and 3x1, one prefab a part.
				Puzzles = new[] { ("2x2", 4), ("2x2b", 4), ("2x3", 6), ("3x2", 6), ("3x3", 9), ("1x4", 4), ("2x4", 8), ("3x1", 3) }.Select(p =>
					Enumerable.Range(0, p.Item2).Select(i =>
					{
						// Parts are named by shape and index, for example "puzzle 3x1 part 2".
						GameObject part = Prefab("puzzle " + p.Item1 + " part " + i, "puzzle");
						// Puzzle parts share the pieces' tile layer and collider size.
						part.layer = TileLayer;
						part.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
						part.AddComponent<PuzzleData>();
						return part;
					}).ToArray()).ToArray();
			}
			finally { Engine.MakingPrefabs = false; }
		}

		/// <summary>
		/// A menu is an auto-hiding panel that starts inactive.
		/// </summary>
		static GameObject Menu(string name, Transform parent) => Panel(name, parent, false, true);

		static void Level()
		{
			MainCamera();
			GameObject leaf = LoadingLeaf();
			// Made active at the root, so the later GameObject.Find("maincanvas") can find it.
			Add<Canvas>("maincanvas");
			Sounds();
			LevelManager level = Add<LevelManager>("LevelManager");
			GameManager2 manager2 = Add<GameManager2>("GameManager2");
			GoogleMobileAdsDemoScript ads = Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
			ads.levelmanagerGameObject = level.gameObject;

			Transform ui = level.transform;
			foreach (string menu in new[] { "menuComplete", "menuFailed", "menuPause", "menuStart", "menuRewardvideo", "menuNoConection", "menuLoadingVideo", "menuQuit", "menuRestart" })
				typeof(LevelManager).GetField(menu).SetValue(level, Menu(menu, ui));
			// The component is there because Menu turns on autoHide.
			level.menuComplete.GetComponent<AutoDisablemenu>().menuwin = true;
			level.menuComplete.AddComponent<Firework>();
			Animator win = level.menuComplete.GetComponent<Animator>();
			win.AddEvent(null, 0, 0.3f, "showScoreanimate");
			win.AddEvent(null, 0, 0.5f, "showstaranimate");
			// Passing true includes inactive menus, so every hidden menu gets the manager link and
			// its own Fill.
			foreach (AutoDisablemenu m in ui.GetComponentsInChildren<AutoDisablemenu>(true))
			{
				m.gamemanager2 = manager2.gameObject;
				Fill(m, false);
			}
			// The item shop is one object shared by the level and the GameManager2.
			manager2.ShopItem = level.menuShopItem = Menu("ShopItem", manager2.transform);
			manager2.ShopCoin = Menu("ShopCoin", manager2.transform);
			manager2.ConfirmBuyItem = Menu("ConfirmBuyItem", manager2.transform);
			manager2.NotEnounghCoins = Menu("NotEnounghCoins", manager2.transform);
			// Three empty slots each, for Fill to fill.
			level.ShowRequireMenu = new GameObject[3];
			level.ShowRequireImage = new Image[3];
			level.ShowRequireTxt = new Text[3];
			// The start gift box stays active. The plain gift box is hidden until needed.
			level.giftboxstartlevel = UnityFactory.factory.BuildArmatureComponent("giftboxstartlevel").gameObject;
			level.giftbox = UnityFactory.factory.BuildArmatureComponent("giftbox").gameObject;
			level.giftbox.SetActive(false);
			// An active child of menuStart. The giftbox and closegift buttons test its activeSelf.
			level.giftbox_image2 = Obj("giftbox_image2", level.menuStart.transform);
			level.Owlgameobject = Panel("Owl");
			level.Owlgameobject.GetComponent<Animator>().AddEvent("fly", 1, 0.8f, "AutoDisableTut");
			level.Owlgameobject.AddComponent<ShowTutorial>();
			// The length of listTutorial comes from LevelManager. Each page is a panel whose
			// "hide" event calls AutoDisableTut.
			for (int i = 0; i < level.listTutorial.Length; i++)
			{
				GameObject page = Panel("level tutorial " + (i + 1), ui);
				page.GetComponent<Animator>().AddEvent("hide", 1, 0.5f, "AutoDisableTut");
				page.AddComponent<ShowTutorial>();
				level.listTutorial[i] = page;
			}
			level.loadingleaf = leaf;
			level.maincanvas = GameObject.Find("maincanvas");
			level.GoogleAdsGameobject = ads.gameObject;
			level.pausebutton = Obj("pausebutton").AddComponent<UnityEngine.UI.Button>();
			level.special_fruits = Sprites("special", 4);
			level.allrequireimage = Sprites("goal", 12);
			// Fill runs after every explicit field, so it only creates what is still missing.
			Fill(level);
			// Fill put giftbox_image under LevelManager's object. Moving it to the root means the
			// opengift button, which uses it as its panel, does not depend on that object being
			// active.
			level.giftbox_image.transform.SetParent(null);

			manager2.giftboxanimation = level.giftbox;
			manager2.giftboxclick = level.giftbox_image;
			manager2.ItemGift = Obj("ItemGift", active: false);
			RewardAnimate reward = manager2.ItemGift.AddComponent<RewardAnimate>();
			// The cast fails unless ItemGift's transform is a RectTransform.
			reward.thisobject = (RectTransform)manager2.ItemGift.transform;
			// The reward starts 300 units below its anchor.
			reward.thisobject.anchoredPosition = new Vector2(0, -300);
			reward.ClaimButton = Obj("ClaimButton", manager2.ItemGift.transform, false);
			manager2.BoostSprite = Sprites("booster", 6);
			Fill(manager2);

			// Comes after Fill(manager2) so the board's input gets a filled manager.
			var (gridManager, input) = Content(level, manager2);

			SettingMenu setting = Add<SettingMenu>("SettingMenu");
			setting.settingobject = Obj("gear", setting.transform);
			// The level keeps the gear object the settings menu uses.
			level.settinggameobject = setting.settingobject;
			Fill(setting);
			Tutorial tutorial = Add<Tutorial>("Tutorial");
			tutorial.TutorialMenu = Panel("TutorialMenu");
			// Three tutorial pages here, against five on the home scene.
			for (int i = 1; i <= 3; i++) tutorial.listTutorial.Add(Panel("tutorial page " + i, tutorial.TutorialMenu.transform));
			Fill(tutorial);
			FlyToJewel fly = Add<FlyToJewel>("FlyToJewel");
			fly.timefly = 1f;
			fly.destination = new Vector3(0, 5, 0);

			// Buttons are declared last, once every panel they depend on exists.
			LevelButtons(level, manager2, input, ads, setting, tutorial);
			Screens.Add(() => Board(gridManager, level));
		}

		/// <summary>The board: GridManager and PlayerInput on one object, wired to the level's manager and the prefabs.</summary>
		internal static (GridManager, PlayerInput) Content(LevelManager level, GameManager2 manager2)
		{
			// GridManager and PlayerInput share this object, so a click sent to either one reaches
			// the other too.
			GameObject grid = Obj("Grid");
			GridManager gridManager = grid.AddComponent<GridManager>();
			PlayerInput input = grid.AddComponent<PlayerInput>();
			gridManager.map = Obj("map").transform;
			gridManager.levelmanagerobject = level.gameObject;
			gridManager.bg = Obj("bg");
			gridManager.bg.AddComponent<SpriteRenderer>();
			// Every prefab field below points at the shared prefabs, never at copies.
			gridManager.TotalTilePrefabs = Pieces;
			gridManager.FruitPrefabs = Cherry;
			gridManager.Effect = Effects;
			gridManager.Score_Animation = ScoreAnimation;
			gridManager.Message_Animation = MessageAnimation;
			gridManager.particle_FruitBreak = FruitBreak;
			gridManager.combo3 = Combo3;
			gridManager.brick = Brick;
			gridManager.tilewhiteprefab = TileWhite;
			gridManager.tileblackprefab = TileBlack;
			gridManager.flash = Flash;
			gridManager.particlefruit = ParticleFruit;
			gridManager.fruitlight_animation = FruitLight;
			gridManager.createspecialAnimation = CreateSpecial;
			gridManager.BreakBoxPrefab = BreakBoxes;
			gridManager.JellyPrefabs = Jellies;
			// The single jelly prefab is the strength-1 one.
			gridManager.jellyprefab = Jellies[0];
			// Indexes 0 to 3 follow the special order set in MakePrefabs.
			gridManager.JewelBlockNomalPrefabs = JewelBlocks[0];
			gridManager.JewelBlockHozPrefabs = JewelBlocks[1];
			gridManager.JewelBlockVerPrefabs = JewelBlocks[2];
			gridManager.JewelBlockBomPrefabs = JewelBlocks[3];
			gridManager.BoxJewelPrefabs = BoxJewelPrefabs;
			// Indexes 0 to 7 follow the shape order in MakePrefabs: 2x2, 2x2b, 2x3, 3x2, 3x3, 1x4,
			// 2x4, 3x1.
			gridManager.Puzzle22prefab = Puzzles[0];
			gridManager.Puzzle22_2prefab = Puzzles[1];
			gridManager.Puzzle23prefab = Puzzles[2];
			gridManager.Puzzle32prefab = Puzzles[3];
			gridManager.Puzzle33prefab = Puzzles[4];
			gridManager.Puzzle14prefab = Puzzles[5];
			gridManager.Puzzle24prefab = Puzzles[6];
			gridManager.Puzzle31prefab = Puzzles[7];
			gridManager.listbg = Sprites("background", 3);
			// Starts hidden. Its event at 1 s calls disableanimation. It is registered by hand so
			// that it shows on the panels line.
			gridManager.NoMatchedText = Obj("NoMatchedText", active: false);
			gridManager.NoMatchedText.AddComponent<Animator>().AddEvent(null, 0, 1f, "disableanimation");
			gridManager.NoMatchedText.AddComponent<AutoDisable>();
			Panels.Add(("NoMatchedText", gridManager.NoMatchedText));
			Fill(gridManager);

			// The mask 1 << 9 = 512 covers pieces and puzzle parts.
			input.Tiles = 1 << TileLayer;
			// In the classic build manager2 is null, and the ?. leaves the field null.
			input.gamemanager2object = manager2?.gameObject;
			input.particlebreak = ParticleFruit;
			input.pinprefabs = Pin;
			input.HammerAnimation = Obj("HammerAnimation", active: false);
			// With false, the input's blank objects stay off the panels line.
			Fill(input, false);
			return (gridManager, input);
		}

		static void LevelButtons(LevelManager level, GameManager2 manager2, PlayerInput input, GoogleMobileAdsDemoScript ads, SettingMenu setting, Tutorial tutorial)
		{
			Button("startplay", level.menuStart, level, "ButtonclickEvent", "startplay");
			// Both gift buttons need menuStart active and giftbox_image2 showing.
			Buttons.Add(new SceneButton { Name = "giftbox", Panel = level.menuStart, When = () => level.giftbox_image2.activeSelf, Sends = { (level.gameObject, "ClickGiftBoxStartLevel", null) } });
			Buttons.Add(new SceneButton { Name = "closegift", Panel = level.menuStart, When = () => level.giftbox_image2.activeSelf, Sends = { (level.gameObject, "CloseStartReward", null) } });
			// Pause has no panel. It follows the pause button's interactable flag instead.
			Buttons.Add(new SceneButton { Name = "pause", When = () => level.pausebutton.interactable, Sends = { (level.gameObject, "ButtonclickEvent", "pause") } });
			foreach (string e in new[] { "continues", "restart", "quit" }) Button(e, level.menuPause, level, "ButtonclickEvent", e);
			Button("back", level.menuQuit, level, "ButtonclickEvent", "back");
			Button("cancerquit", level.menuQuit, level, "ButtonclickEvent", "cancerquit");
			Button("replay", level.menuRestart, level, "ButtonclickEvent", "replay");
			Button("cancerrestart", level.menuRestart, level, "ButtonclickEvent", "cancerrestart");
			// "replay" is declared on three panels. Press fires whichever one's panel is active
			// first in list order.
			Button("win", level.menuComplete, level, "ButtonclickEvent", "win");
			Button("replay", level.menuComplete, level, "ButtonclickEvent", "replay");
			Button("replay", level.menuFailed, level, "ButtonclickEvent", "replay");
			Button("back", level.menuFailed, level, "ButtonclickEvent", "back");
			// Skipping the tutorial is possible only while the owl is active in the hierarchy.
			Buttons.Add(new SceneButton { Name = "skiptut", When = () => level.Owlgameobject.activeInHierarchy, Sends = { (level.gameObject, "ButtonclickEvent", "skiptut") } });
			Button("watch", level.menuRewardvideo, ads, "AdsClickEvent", "watch");
			Button("closemenu_reward", level.menuRewardvideo, ads, "AdsClickEvent", "closemenu_reward");
			Button("retry_video", level.menuNoConection, ads, "AdsClickEvent", "retry_video");
			Button("closemenu_noconection", level.menuNoConection, ads, "AdsClickEvent", "closemenu_noconection");
			Button("closemenu_loading", level.menuLoadingVideo, ads, "AdsClickEvent", "closemenu_loading");
			string[] boosters = { "horizontal", "vertical", "bomb", "colour", "pin", "hammer" };
			// Boosters send the numbers 1 to 6 in list order: horizontal 1, vertical 2, bomb 3,
			// colour 4, pin 5, hammer 6.
			for (int i = 0; i < boosters.Length; i++) Button(boosters[i], null, input, "ClickBoostEvent", i + 1);
			Button("shopitem", null, manager2, "ButtonClickEvent", "shopitem");
			// Each shop id is sent to BuyItemClick, and the button is named "buy_" plus the id,
			// for example buy_H3.
			foreach (string id in new[] { "V1", "V3", "V9", "H1", "H3", "H9", "B1", "B3", "B9", "C1", "C3", "C9", "hammer1", "hammer3", "pin1", "pin3" })
				Button("buy_" + id, manager2.ShopItem, manager2, "BuyItemClick", id);
			Button("closeshopitem", manager2.ShopItem, manager2, "ButtonClickEvent", "closeshopitem");
			Button("okconfirm", manager2.ConfirmBuyItem, manager2, "ButtonClickEvent", "okconfirm");
			Button("closeconfirm", manager2.ConfirmBuyItem, manager2, "ButtonClickEvent", "closeconfirm");
			CoinShop(manager2);
			Button("opengift", manager2.giftboxclick, manager2, "ClickGiftBox");
			// Claim needs both the ItemGift panel active and its ClaimButton showing.
			Button("claim", manager2.ItemGift, manager2, "ClaimGiftBox").When = () => manager2.ItemGift.GetComponent<RewardAnimate>().ClaimButton.activeSelf;
			Button("setting", null, setting, "ClickSettingEvent");
			// The tutorial is left out here. Its buttons are wired below so that they also reach
			// the level.
			SettingButtons(setting, null);
			foreach (string e in new[] { "opentut", "closetut" })
			{
				// Each of these sends to the Tutorial (TutClickEvent) and to the LevelManager's
				// object (tutClickEvent). The opening button is named "tutorial" and has no panel.
				SceneButton b = Button(e == "opentut" ? "tutorial" : "closetut", e == "opentut" ? null : tutorial.TutorialMenu, tutorial, "TutClickEvent", e);
				b.Sends.Add((level.gameObject, "tutClickEvent", e));
			}
			foreach (string e in new[] { "nexttut", "pretut" }) Button(e, tutorial.TutorialMenu, tutorial, "TutClickEvent", e);
		}

		/// <summary>
		/// Index i names goal i. Board reads allrequire and totalrequireoption at the same indexes.
		/// </summary>
		static readonly string[] GoalNames = { "jelly", "rock box", "jewel block", "piece 0", "piece 1", "piece 2", "piece 3", "piece 4", "piece 5", "cherry", "puzzle", "jewel box" };

		/// <summary>
		/// Reads public or private instance fields. GetField returns null for a wrong name, so a
		/// wrong name makes the read fail.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

		/// <summary>The board, rows from the top; each cell: piece type and special, or what blocks it.</summary>
		internal static string Board(GridManager grid, LevelManager level, bool goals = true)
		{
			StringBuilder sb = new StringBuilder();
			if (goals)
			{
				sb.Append("level " + GridManager.LEVEL_SELECTED + ": score " + level.Score + " (stars at " + level.score1Star + "/" + level.score2Star + "/" + level.score3Star + ")");
				if (level.limitmove) sb.Append(", moves " + level.MovesCountDown);
				if (level.limittime) sb.Append(", time " + level.TimesCountDown);
				sb.AppendLine();
				List<string> names = new List<string>();
				// Counts below zero print as 0: a remaining count of -2 shows "jelly 0".
				for (int i = 0; i < 12; i++) if (level.allrequire[i]) names.Add(GoalNames[i] + " " + Math.Max(0, level.totalrequireoption[i]));
				sb.AppendLine("goals: " + (names.Count > 0 ? string.Join(", ", names) : "none"));
				if (level.menuComplete.activeSelf)
				{
					AutoDisablemenu win = level.menuComplete.GetComponent<AutoDisablemenu>();
					sb.AppendLine("stars shown: " + new[] { win.star1, win.star2, win.star3 }.Count(s => s.activeSelf));
				}
				if (level.menuFailed.activeSelf)
					sb.AppendLine("goals done: " + string.Join(", ", level.requirestatus.Where(r => r.sprite != null).Select(r => r.sprite.name)));
			}
			// With no grid yet, only the goal lines are printed.
			if (grid.Grid == null) return sb.ToString();
			GameObject[,] boxes = Field<GameObject[,]>(grid, "breakboxobject"), jelly = Field<GameObject[,]>(grid, "jellyobject"),
				blocks = Field<GameObject[,]>(grid, "JewelBlockObject"), jewelBoxes = Field<GameObject[,]>(grid, "BoxJewelObject");
			bool[,] empty = Field<bool[,]>(grid, "TileEmpty");
			// Puzzle parts are keyed by their x, y. Two parts with the same cell would make
			// ToDictionary throw.
			Dictionary<(int, int), PuzzleData> puzzles = Engine.Roots().Select(g => g.GetComponent<PuzzleData>()).Where(p => p != null).ToDictionary(p => (p.x, p.y));
			sb.AppendLine("board (column numbers below; " + "d = piece d, h/v/b = line or bomb special, * = colour, C = cherry, # = brick, R = rock box, X = jewel box, L = jewel block, P = puzzle (+turns left, ! pinned), j = jelly, . = empty):");
			// Rows are printed from the top (GridHeight - 1) down to 0, each with its row number.
			for (int y = grid.GridHeight - 1; y >= 0; y--)
			{
				sb.Append(y.ToString().PadLeft(2) + " ");
				for (int x = 0; x < grid.GridWidth; x++)
				{
					GridManager.Tile t = grid.Grid[x, y];
					string c;
					// Tests run in this order: rock box, jewel box, jewel block, puzzle, then the
					// tile itself. A rock box prints the hits it has left, so Rigid 3 with Hit 1
					// shows "R2".
					if (boxes[x, y]) c = "R" + (boxes[x, y].GetComponent<BreakBox>().Rigid - boxes[x, y].GetComponent<BreakBox>().Hit);
					else if (jewelBoxes[x, y]) c = "X" + (jewelBoxes[x, y].GetComponent<BoxJewels>().Rigid - jewelBoxes[x, y].GetComponent<BoxJewels>().Hit);
					else if (blocks[x, y]) c = "L" + blocks[x, y].GetComponent<JewelBlock>().JewelBlockType;
					else if (puzzles.TryGetValue((x, y), out PuzzleData p)) c = "P" + (4 - p.RotateValue) % 4 + (p.isblock ? "!" : "");
					else if (t == null || t.TileType == -8) c = empty[x, y] ? " " : "#";
					else if (t.TileType == -1) c = ".";
					else if (t.TileType == 50) c = "C";
					else if (t.special == GridManager.Special.Color) c = "*";
					else c = t.TileType + (t.special == GridManager.Special.Horizontal ? "h" : t.special == GridManager.Special.Vertical ? "v" : t.special == GridManager.Special.Explosive ? "b" : "");
					// Jelly is added after any other mark, for example "3vj".
					if (jelly[x, y]) c += "j";
					// Every cell is padded to 4 characters so the column numbers below line up.
					sb.Append(c.PadRight(4));
				}
				sb.AppendLine();
			}
			sb.Append("   ");
			for (int x = 0; x < grid.GridWidth; x++) sb.Append(x.ToString().PadRight(4));
			sb.AppendLine();
			// The pieces PlayerInput.ShowSuggest marks with the animator bool "suggest".
			string hint = string.Join(", ", Enumerable.Range(0, grid.GridWidth).SelectMany(x => Enumerable.Range(0, grid.GridHeight).Select(y => (x, y)))
				.Where(c => grid.Grid[c.x, c.y]?.GO != null && grid.Grid[c.x, c.y].GO.GetComponent<Animator>()?.GetBool("suggest") == true).Select(c => c.x + " " + c.y));
			if (hint != "") sb.AppendLine("hint: " + hint);
			return sb.ToString();
		}
	}
}
