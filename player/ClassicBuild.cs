// The classic build: 0 home, 1 free, 2 marathon, 3 loading. Free and marathon hold the level
// content on the classic board (level 0) with the classic managers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Host;

namespace Player
{
	public static class ClassicBuild
	{
		public static void Register()
		{
			// The prefabs are built first because Game passes them to the board through
			// LevelMapBuild.Content.
			LevelMapBuild.MakePrefabs();
			Scene("home", Home);
			// Free and marathon share Game. The flag only adds the marathon level list and the
			// bonus-score fly, and switches the ad manager's free and marathon fields.
			Scene("free", () => Game(false));
			Scene("marathon", () => Game(true));
			Scene("loading", () => Add<Loading>("Loading"));
		}

		// The three background tunes, one playing at a time.
		static void Music(ButtonClick buttons)
		{
			// Each name must be a public field of ButtonClick: GetField returns null for a missing
			// one, and the SetValue call would then fail.
			foreach (string bg in new[] { "bg1", "bg2", "bg3" })
				typeof(ButtonClick).GetField(bg).SetValue(buttons, Add<AudioSource>(bg));
			buttons.bg1.length = buttons.bg2.length = buttons.bg3.length = 90f;
			// The line reads "playing" when any one of the three sources is playing.
			Screens.Add(() => "music " + (new[] { buttons.bg1, buttons.bg2, buttons.bg3 }.Any(a => a.isPlaying) ? "playing" : "off") + "\n");
		}

		static void Home()
		{
			MainCamera();
			ButtonClick buttons = Add<ButtonClick>("ButtonClick");
			buttons.home = true;
			// Ten empty slots per table. Fill fills the empty slots of arrays whose element type
			// comes from Engine's assembly, naming them rank_score0 to rank_score9. The two loops
			// below then move every slot under its rank panel, so they need each slot filled.
			buttons.rank_score = new Text[10];
			buttons.rank_score_marathon = new Text[10];
			// These panels are made by hand, before Fill, so the two rank tabs sit under menuRank
			// instead of being loose blanks under the ButtonClick object.
			buttons.menuRank = Panel("menuRank");
			buttons.rankfree = Panel("rankfree", buttons.menuRank.transform);
			buttons.rankmarathon = Panel("rankmarathon", buttons.menuRank.transform);
			Music(buttons);
			// Fill only touches fields that are still null or destroyed, so everything set above
			// is kept. The GameObjects it creates here, such as menuSelect and menuRate, are
			// registered as panels and start inactive.
			Fill(buttons);
			foreach (Text t in buttons.rank_score) t.transform.SetParent(buttons.rankfree.transform);
			foreach (Text t in buttons.rank_score_marathon) t.transform.SetParent(buttons.rankmarathon.transform);
			AdsMobManager ads = Add<AdsMobManager>("AdsMobManager");
			ads.home = true;
			Fill(ads);
			Purchaser purchaser = Add<Purchaser>("Purchaser");
			purchaser.button_NoAds = Obj("button_NoAds");
			// With false, SoundManager's blank GameObjects are not registered as panels and never
			// appear on the panels line.
			Fill(Add<SoundManager>("SoundManager"), false);

			// Each of these sends its own name to ClickString. Music and sound send click_music
			// and click_sound instead.
			foreach (string e in new[] { "play", "rank", "moregame" }) Button(e, null, buttons, "ClickString", e);
			Button("music", null, buttons, "ClickString", "click_music");
			Button("sound", null, buttons, "ClickString", "click_sound");
			Button("noads", purchaser.button_NoAds, purchaser, "BuyRemoveAds");
			// These buttons can be pressed only while their panel, made by Fill above, is active
			// in the hierarchy.
			foreach (string e in new[] { "free", "marathon", "closeselect" }) Button(e, buttons.menuSelect, buttons, "ClickString", e);
			foreach (string e in new[] { "tabfree", "tabmarathon", "ok_rank" }) Button(e, buttons.menuRank, buttons, "ClickString", e);
			foreach (string e in new[] { "okrate", "norate" }) Button(e, buttons.menuRate, buttons, "ClickString", e);
		}

		static void Game(bool marathon)
		{
			MainCamera();
			Fill(Add<SoundManager>("SoundManager"), false);
			LevelManager level = Add<LevelManager>("LevelManager");
			// The gift-box armature is set before Fill so Fill keeps it, and it is hidden at once.
			level.giftboxstartlevel = DragonBones.UnityFactory.factory.BuildArmatureComponent("giftboxstartlevel").gameObject;
			level.giftboxstartlevel.SetActive(false);
			Fill(level, false);
			// With null for GameManager2, the board's PlayerInput has no gamemanager2object.
			var (grid, input) = LevelMapBuild.Content(level, null);

			GameManager manager = Add<GameManager>("GameManager");
			// The two managers point at each other's objects. Both are set before Fill(manager),
			// so Fill keeps them.
			manager.griManager = grid.gameObject;
			grid._manager = manager.gameObject;
			manager.MenuNextLevel = Panel("MenuNextLevel");
			manager.MenuGameOver = Panel("MenuGameOver");
			manager.MenuYouWin = Panel("MenuYouWin");
			// In marathon the levels run from 60 s and 300 points (i = 0) to 41 s and 3150 points
			// (i = 19: 60 - 19 and 300 + 150 * 19).
			if (marathon)
			{
				// 20 levels, each a time in seconds and the score to make in it.
				manager.listLevel = Enumerable.Range(0, 20).Select(i => new Levelinfo { time = 60 - i, requirescore = 300 + 150 * i }).ToList();
				manager.FlyBonusScore = Obj("FlyBonusScore", active: false);
				Animator bonus = manager.FlyBonusScore.AddComponent<Animator>();
				bonus.SetInteger("admob", -4);
				bonus.AddEvent(null, 0, 1f, "showcompletedone");
				bonus.AddEvent("admob", 0, 0.5f, "flydone");
				bonus.AddEvent("admob", 1, 0.5f, "flydone");
				FlyToScore fly = manager.FlyBonusScore.AddComponent<FlyToScore>();
				fly.pareent = manager.FlyBonusScore;
				fly.score = Obj("bonus score", fly.transform, false);
				fly.completetext = Obj("complete text", fly.transform);
				// Obj does not register panels the way Panel does, so the bonus fly is added here
				// so that it can show on the panels line.
				Panels.Add(("FlyBonusScore", manager.FlyBonusScore));
			}
			ButtonClick buttons = Add<ButtonClick>("ButtonClick");
			buttons.menuNextLevel = manager.MenuNextLevel;
			buttons.menuPause = Panel("menuPause");
			buttons.menuPause.AddComponent<MenuPause>();
			buttons.menuPause.GetComponent<Animator>().AddEvent(null, 0, 0.3f, "pausetime");
			Music(buttons);
			Fill(buttons);
			AdsMobManager ads = Add<AdsMobManager>("AdsMobManager");
			ads.free = !marathon;
			ads.marathon = marathon;
			// Camera.main finds the camera made above through its MainCamera tag.
			ads.maincamera = Camera.main.gameObject;
			Fill(ads);
			// Set before Fill(manager) so that Fill keeps it.
			manager.adMobObject = ads.gameObject;
			Fill(manager);
			// The warning-sound state is read on every print, and only in marathon.
			if (marathon) Screens.Add(() => "warning sound " + (manager.waringsound.isPlaying ? "playing" : "off") + "\n");

			Button("pause", null, buttons, "ClickString", "pause");
			foreach (string e in new[] { "closepause", "restart", "quit", "home" }) Button(e, buttons.menuPause, buttons, "ClickString", e);
			Button("music", buttons.menuPause, buttons, "ClickString", "click_music");
			Button("sound", buttons.menuPause, buttons, "ClickString", "click_sound");
			foreach (string e in new[] { "yes_restart", "no_restart" }) Button(e, buttons.menuRestart, buttons, "ClickString", e);
			foreach (string e in new[] { "yes_quit", "no_quit" }) Button(e, buttons.menuExit, buttons, "ClickString", e);
			Button("nextlevel", manager.MenuNextLevel, buttons, "ClickString", "nextlevel");
			// Both end panels get their own tryagain and home buttons, as the pause menu has its
			// own home. Press takes the first pressable button with the name, so whichever panel
			// is active decides which one fires.
			foreach (GameObject end in new[] { manager.MenuGameOver, manager.MenuYouWin })
			{
				Button("tryagain", end, buttons, "ClickString", "tryagain");
				Button("home", end, buttons, "ClickString", "home");
			}
			// With false, Board leaves out the score, moves, time and goal lines and prints only
			// the cells and the hint.
			Screens.Add(() => LevelMapBuild.Board(grid, level, false));
		}
	}
}
