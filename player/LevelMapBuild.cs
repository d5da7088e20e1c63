// The level-map game: 0 home, 1 loading (empty), 2 map, 3 level. Builds each scene's objects and
// buttons as the scenes would hold them, and the prefabs once, shared by every scene.
using System;
using System.IO;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player
{
	public static partial class LevelMapBuild
	{
		/// <summary>
		/// As masks these are 1 &lt;&lt; 8 = 256 for level markers and 1 &lt;&lt; 9 = 512 for tiles
		/// and puzzle parts.
		/// </summary>
		public const int LevelLayer = 8, TileLayer = 9;

		public static void Register()
		{
			// The prefabs are made once, before any scene, and every scene shares them.
			MakePrefabs();
			Scene("home", Home);
			Scene("loading", () => { });
			Scene("map", Map);
			Scene("level", Level);
		}

		/// <summary>The number of level files shipped: one map marker each.</summary>
		public static int LevelCount()
		{
			int n = 0;
			while (File.Exists(Path.Combine(UnityEngine.Resources.root, "DataLevel", (n + 1) + ".txt"))) n++;
			return n;
		}

		// The loading leaf: its "close" clip ends by calling StartLoadScene.
		static GameObject LoadingLeaf()
		{
			GameObject leaf = Obj("loadingleaf");
			leaf.AddComponent<Animator>().AddEvent("close", 1, 0.5f, "StartLoadScene");
			leaf.AddComponent<LoadingAnimation>();
			return leaf;
		}

		/// <summary>
		/// With false, the sound manager's blank objects stay off the panels line.
		/// </summary>
		static SoundManager Sounds() => Fill(Add<SoundManager>("SoundManager"), false);

		static void Home()
		{
			MainCamera();
			// The tag check stops a repeat visit to home from adding a second music object while
			// an earlier one still exists.
			if (GameObject.FindGameObjectWithTag("bgmusic") == null)
			{
				GameObject music = Obj("music");
				music.tag = "bgmusic";
				music.AddComponent<AudioSource>().loop = true;
				music.AddComponent<DontDestroyGameobject>();
			}
			PreloadPrefabs pre = Add<PreloadPrefabs>("PreloadPrefabs");
			pre.scoreparticle = ScoreAnimation;
			// The first three effects, in MakePrefabs order, are vertical, horizontal and bomb.
			pre.effect = Effects.Take(3).ToArray();
			pre.fruitParticle = FruitBreak;
			pre.flashtrail = Flash;
			pre.particlefruit = ParticleFruit;
			pre.lightprefab = FruitLight;
			Add<getdatagame>("getdatagame");
			GooglePlayGameService service = Add<GooglePlayGameService>("GooglePlayGameService");
			JsonParse json = Add<JsonParse>("JsonParse");
			json.home = true;
			Fill(json);
			Sounds();
			GameObject overlay = Obj("loadingtransparent");
			overlay.AddComponent<Animator>().AddEvent(null, 0, 0.5f, "hideloading");
			overlay.AddComponent<loadingtransparent>();

			buttonclick3 home = Add<buttonclick3>("buttonclick3");
			home.home = true;
			home.loadingleaf = LoadingLeaf();
			home.loadingtp = overlay;
			home.menuMoreGame = Panel("menuMoreGame");
			Fill(home);
			SettingMenu setting = Add<SettingMenu>("SettingMenu");
			setting.settingobject = Obj("gear", setting.transform);
			// These must follow Fill(home), which is what creates home's off_music and off_sound.
			// The settings menu then shares those objects.
			setting.off_music = home.off_music;
			setting.off_sound = home.off_sound;
			Fill(setting);
			Tutorial tutorial = Add<Tutorial>("Tutorial");
			tutorial.TutorialMenu = Panel("TutorialMenu");
			// Five pages made as inactive panels under the tutorial menu.
			for (int i = 1; i <= 5; i++) tutorial.listTutorial.Add(Panel("tutorial page " + i, tutorial.TutorialMenu.transform));
			Fill(tutorial);

			Add<LightRotate>("light");
			Add<LightTest>("lighttest").target = Obj("lighttarget").transform;
			Add<CombineMeshTest>("mesh");
			Add<WheelCusor>("wheel");
			CusorRotate cursor = Add<CusorRotate>("cursor");
			// The first Peg call starts a chain that repeats every second.
			Peg(cursor);

			// The music object and "light" are looked up by tag and by name on every print.
			Screens.Add(() => "music " + (GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>().isPlaying ? "playing" : "off") +
				"; light at " + GameObject.Find("light").transform.eulerAngles.z.ToString("F0") + " degrees, cursor at " + cursor.transform.eulerAngles.z.ToString("F0") + " degrees\n");
			Button("play", null, home, "ClickEventByName", "play");
			Button("setting", null, setting, "ClickSettingEvent");
			SettingButtons(setting, tutorial);
			Button("leaderboard", null, service, "ShowSpecilyLeaderBoards");
			Button("likeus", null, home, "ClickLikeUs");
			Button("moregame", null, home, "ButtonClickEvent", "moregame");
			Button("othergame", null, json, "ClickLoadMoregame");
			Button("closemoregame", home.menuMoreGame, home, "ButtonClickEvent", "closemoregame");
		}

		// A peg of the turning wheel touches the cursor's trigger once a second: the wobble.
		static void Peg(CusorRotate cursor)
		{
			// Each run schedules the next, so the wobble repeats once a second for as long as the
			// callbacks keep running.
			Engine.After(1f, cursor.gameObject, () => { cursor.ThreatRotate(); Peg(cursor); });
		}

		// The settings' buttons slide out when the gear opens; they can be pressed while out.
		static void SettingButtons(SettingMenu setting, Tutorial tutorial)
		{
			// The settings count as open while the music button's anchored y is above 0.
			Func<bool> open = () => setting.music.anchoredPosition.y > 0;
			Buttons.Add(new SceneButton { Name = "music", When = open, Sends = { (setting.gameObject, "ButtonClickEvent", "click_music") } });
			Buttons.Add(new SceneButton { Name = "sound", When = open, Sends = { (setting.gameObject, "ButtonClickEvent", "click_sound") } });
			Buttons.Add(new SceneButton { Name = "closesetting", When = open, Sends = { (setting.gameObject, "HideSetting", null) } });
			// The level scene passes null and wires its tutorial buttons itself.
			if (tutorial == null) return;
			Buttons.Add(new SceneButton { Name = "tutorial", When = open, Sends = { (tutorial.gameObject, "TutClickEvent", "opentut") } });
			foreach (string e in new[] { "nexttut", "pretut", "closetut" }) Button(e, tutorial.TutorialMenu, tutorial, "TutClickEvent", e);
		}

		static void Map()
		{
			int count = LevelCount();
			// The map's height follows the top marker. With 10 levels, Marker(10).y = -5 + 1.3 * 9
			// = 6.7, so top = 10.7.
			float top = Marker(count).y + 4f;
			Camera camera = MainCamera();
			CameraMovement movement = camera.gameObject.AddComponent<CameraMovement>();
			// With top = 10.7, StartMap is centred at y = 1.35 and is 18.7 tall, covering y = -8
			// to 10.7. EndMap and currentEndMap are the 2-unit band from 8.7 to 10.7.
			movement.StartMap = Box("StartMap", new Vector3(0, (top - 8f) / 2), new Vector2(8f, top + 8f));
			movement.EndMap = Box("EndMap", new Vector3(0, top - 1f), new Vector2(8f, 2f));
			movement.currentEndMap = Box("currentEndMap", new Vector3(0, top - 1f), new Vector2(8f, 2f));
			movement.allcloud = Obj("allcloud").transform;

			GameObject leaf = LoadingLeaf();
			MapManager map = Add<MapManager>("MapManager");
			map.wave = Obj("wave");
			// Only level markers are on this layer, so the mask is 256.
			map.levelmask = 1 << LevelLayer;
			map.loadingleaf = leaf;
			Fill(map);
			// Ten sprites named "0" to "9", one array shared by every marker.
			Sprite[] digits = Enumerable.Range(0, 10).Select(d => new Sprite(d.ToString())).ToArray();
			for (int n = 1; n <= count; n++)
			{
				// Marker 1 sits at x = 2.2 * sin(0.9), about 1.72, and y = -5. Each further level
				// is 1.3 higher.
				GameObject marker = Obj("Level (" + n + ")", position: Marker(n));
				marker.layer = LevelLayer;
				marker.AddComponent<CircleCollider2D>().radius = 0.4f;
				marker.GetComponent<CircleCollider2D>().enabled = false;
				PlayerSelect select = marker.AddComponent<PlayerSelect>();
				select.level = n;
				select.number = digits;
				Fill(select, false);
			}
			Obj("Arrow");
			UnityFactory.factory.BuildArmatureComponent("Minner").animation.Play("idle", -1);
			Obj("breaknewlevel").AddComponent<ParticleSystem>().playOnAwake = false;
			// Six trees alternate between x = -3 and x = 3, spaced 3 units apart upward, all
			// tagged "tree".
			for (int i = 0; i < 6; i++) Obj("tree " + i, position: new Vector3(i % 2 == 0 ? -3 : 3, i * 3f)).AddComponent<SpriteRenderer>().gameObject.tag = "tree";

			GameManager2 manager2 = Add<GameManager2>("GameManager2");
			manager2.map = true;
			// With autoHide, the shop gets AutoDisablemenu and the hide event.
			manager2.ShopCoin = Panel("ShopCoin", autoHide: true);
			Fill(manager2);
			buttonclick3 buttons = Add<buttonclick3>("buttonclick3");
			buttons.map = true;
			buttons.loadingleaf = leaf;
			buttons.menuShopCoin = manager2.ShopCoin;
			buttons.MenuRate = Panel("MenuRate");
			buttons.MenuRate2 = Panel("MenuRate2");
			Fill(buttons);
			Sounds();

			BeeFlying bee = Add<BeeFlying>("bee");
			bee.idle = true;
			// The bee's points are offset by its position. The butterfly's below are offset the
			// same way.
			bee.listPoint.AddRange(Points(bee.transform, new Vector3(-2, 1), new Vector3(2, 2), new Vector3(0, 4)));
			ButterflyMoving butterfly = Add<ButterflyMoving>("butterfly");
			butterfly.butterfly = true;
			butterfly.loop = true;
			butterfly.listPoint.AddRange(Points(butterfly.transform, new Vector3(2, -1), new Vector3(-2, 0), new Vector3(0, 3)));
			MoveOnListPoint cloud = Add<MoveOnListPoint>("cloud", movement.allcloud);
			cloud.gameObject.AddComponent<SpriteRenderer>();
			// With null, the cloud's points are absolute, 2 units below the top of the map.
			cloud.listPoint.AddRange(Points(null, new Vector3(-4, top - 2), new Vector3(4, top - 2)));
			Add<movecuver>("bird");

			Button("back", null, buttons, "BackToHome");
			// okrate exists on both rate panels, and Press uses the one whose panel is active.
			foreach (GameObject rate in new[] { buttons.MenuRate, buttons.MenuRate2 }) Button("okrate", rate, buttons, "ButtonClickEvent", "okrate");
			Button("norate", buttons.MenuRate, buttons, "ButtonClickEvent", "norate");
			Button("closerate", buttons.MenuRate, buttons, "ButtonClickEvent", "closerate");
			Button("closerate2", buttons.MenuRate2, buttons, "ButtonClickEvent", "closerate2");
			Button("shopcoin", null, manager2, "ButtonClickEvent", "shopcoin");
			CoinShop(manager2);
			Screens.Add(MapScreen);
		}

		// The coin shop of the map and of a level: the store wired to the scene's GameManager2, its video and its packs.
		static void CoinShop(GameManager2 manager2)
		{
			StorePurchaser store = Add<StorePurchaser>("StorePurchaser");
			store.manager2Gameobject = manager2.gameObject;
			Button("closeshopcoin", manager2.ShopCoin, manager2, "ButtonClickEvent", "closeshopcoin");
			// The video button sends the number 20, not a string.
			Button("video", manager2.ShopCoin, store, "BuyCoin", 20);
			foreach (string id in new[] { "100", "250", "400", "1000", "2000", "5000" })
				Button("buy" + id, manager2.ShopCoin, store, "BuyProductID", "iap_" + id + "coin");
		}

		/// <summary>
		/// x swings between -2.2 and 2.2 as n grows, and y climbs 1.3 per level from -5.
		/// </summary>
		static Vector3 Marker(int n) => new Vector3(2.2f * (float)Math.Sin(n * 0.9), -5f + 1.3f * (n - 1), 0);

		static BoxCollider2D Box(string name, Vector3 position, Vector2 size)
		{
			BoxCollider2D box = Obj(name, position: position).AddComponent<BoxCollider2D>();
			box.size = size;
			return box;
		}

		static Transform[] Points(Transform near, params Vector3[] at) =>
			at.Select((p, i) => Obj("point " + i, position: p + (near != null ? near.position : Vector3.zero)).transform).ToArray();

		static string MapScreen()
		{
			// A marker prints its level, " locked" when its active object is off, one star per
			// shown star, and the shown digit sprites' names in brackets, for example "4** [4]".
			var markers = Engine.Roots().Select(g => g.GetComponent<PlayerSelect>()).Where(p => p != null).OrderBy(p => p.level).Select(p =>
				p.level + (p.active.activeSelf ? "" : " locked") + new string('*', new[] { p.star1, p.star2, p.star3 }.Count(s => s.activeSelf))
				+ (p.number1.activeSelf ? " [" + string.Concat(new[] { p.number1, p.number2, p.number3 }.Where(d => d.activeSelf).Select(d => d.GetComponent<SpriteRenderer>().sprite.name)) + "]" : ""));
			Camera c = Camera.main;
			GameObject minner = GameObject.Find("Minner");
			// Minner is found by name, so the scene must still hold an object with that name.
			UnityArmatureComponent armature = minner.GetComponent<UnityArmatureComponent>();
			return "levels: " + string.Join(", ", markers) + "\n" +
				"camera: " + (Vector2)c.transform.position + " size " + c.orthographicSize.ToString("F2") + "; Minner at " + (Vector2)minner.transform.position +
				" " + armature.animation.lastAnimationName + (armature.animation.isPlaying ? "" : " (done)") + "; wave at " + (Vector2)GameObject.Find("wave").transform.position + "\n";
		}
	}
}
