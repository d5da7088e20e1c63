/*
 * These tests cover the home screen and the level map. Each test starts the game with saved
 * PlayerPrefs, then sends presses, keys, drags, pinches and level taps through Play. It checks the
 * screen text, the printed calls, the PlayerPrefs, the statics on GridManager and MapManager, and
 * the positions of scene objects. Sign-in comes from the stub platform, which always answers
 * false, so each attempt leaves one "authenticate answered false" line to count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HomeAndMapTests
	{
		[Fact]
		public void StartLoadsProgressSignsInOnceAndMovesTheDecorations()
		{
			// levelselected goes into GridManager.LEVEL_SELECTED. offmusic=1 starts the home
			// screen with the music off.
			string screen = Play.Start(saved: new[] { "levelselected=7", "offmusic=1" });
			Assert.Equal(7, GridManager.LEVEL_SELECTED);
			Assert.Contains("panels: off_music", screen);
			Assert.False(GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>().isPlaying);
			float light = GameObject.Find("light").transform.eulerAngles.z;
			Play.Do("wait 1.05");
			// Sign-in is tried once at start. The light and the cursor keep turning.
			Assert.Equal(1, Play.Count("sign-in: authenticate answered false"));
			Assert.NotEqual(light, GameObject.Find("light").transform.eulerAngles.z);
			Assert.NotEqual(0f, GameObject.Find("cursor").transform.eulerAngles.z);
		}

		[Fact]
		public void MusicAndSoundToggleAndStayAfterARestart()
		{
			Play.Start();
			Assert.True(GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>().isPlaying);
			string screen = Play.Do("press setting", "wait 1", "press music", "press sound");
			Assert.Contains("panels: off_music, off_sound", screen);
			Assert.False(GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>().isPlaying);
			Assert.True(ButtonClick.offsound);
			Play.Do("press closesetting", "wait 1");
			// The restart replays no press of music, so off_music and off_sound come from what was
			// stored.
			Assert.DoesNotContain("press music", Play.Restart());
			Assert.Contains("panels: off_music, off_sound", Host());
			Assert.True(ButtonClick.offmusic && ButtonClick.offsound);
			Assert.Contains("panels: off_sound", Play.Do("press setting", "wait 1", "press music"));
			Assert.True(GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>().isPlaying);
		}

		static string Host() => Player.Host.Show();

		[Fact]
		public void TutorialPagesWrapAroundBothWaysAndClose()
		{
			Play.Start();
			Assert.Contains("tutorial page 1,", Play.Do("press setting", "wait 1", "press tutorial"));
			// There are five pages. Going back from page 1 gives page 5, and going forward from 5
			// gives 1.
			Assert.Contains("tutorial page 5,", Play.Do("press pretut"));
			Assert.Contains("tutorial page 1,", Play.Do("press nexttut"));
			Assert.Contains("tutorial page 2,", Play.Do("press nexttut"));
			Assert.DoesNotContain("TutorialMenu", Play.Do("press closetut"));
		}

		[Fact]
		public void OtherHomeButtonsReachTheirServices()
		{
			Play.Start();
			Play.Do("press leaderboard", "press likeus", "press moregame", "press othergame", "key escape");
			// The leaderboard button tries sign-in again, which makes two with the start. Both
			// more-game buttons call newMore, and escape calls newExit.
			Assert.Equal(2, Play.Count("sign-in: authenticate answered false"));
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newRate()"));
			Assert.Equal(2, Play.Count("com.velretro.comfo.Vistati.newMore()"));
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newExit()"));
		}

		[Fact]
		public void PlayOpensTheMapThroughTheLoadingLeaf()
		{
			Play.Start();
			// At 0.4 s the loading leaf still shows home. The map, scene 2, is there by 0.9 s.
			Assert.Contains("== home", Play.Do("press play", "wait 0.4"));
			string screen = Play.Do("wait 0.5");
			Assert.Contains("== map (scene 2)", screen);
			Assert.Contains("levels: 1 [1], 2 locked", screen);
		}

		[Fact]
		public void MapShowsSavedStarsAndPutsTheCameraOnTheNewestLevel()
		{
			Play.Start(saved: new[] { "activelevel1=1", "totalstar1=3", "activelevel2=1", "totalstar2=1", "activelevel3=1" });
			string screen = Play.Do("press play", "wait 1");
			// activelevelN unlocks a level and totalstarN gives its stars. The newest unlocked
			// level, 3, is selected.
			Assert.Contains("levels: 1*** [1], 2* [2], 3 [3], 4 locked", screen);
			Assert.Equal(3, GridManager.LEVEL_SELECTED);
			Vector3 level3 = GameObject.Find("Level (3)").transform.position, camera = Camera.main.transform.position;
			// The camera follows level 3 only inside minY and maxY.
			Assert.Equal(Mathf.Clamp(level3.y, CameraMovement.minY, CameraMovement.maxY), camera.y, 3);
			Assert.True(GameObject.Find("Level (3)").GetComponent<CircleCollider2D>().enabled);
			Assert.False(GameObject.Find("Level (4)").GetComponent<CircleCollider2D>().enabled);
			Vector3[] flying = new[] { "bee", "butterfly", "cloud", "bird" }.Select(n => GameObject.Find(n).transform.position).ToArray();
			Play.Do("wait 1");
			Assert.All(new[] { "bee", "butterfly", "cloud", "bird" }.Select((n, i) => (n, i)), f => Assert.NotEqual(flying[f.i], GameObject.Find(f.n).transform.position));
		}

		[Fact]
		public void AfterAFirstWinTheMinerWalksToTheNewLevel()
		{
			Play.Start(saved: new[] { "activelevel1=1", "totalstar1=2", "activelevel2=1" });
			MapManager.unlocknewlevel = true;
			Play.Do("press play", "wait 1");
			GameObject minner = GameObject.Find("Minner"), level2 = GameObject.Find("Level (2)");
			Assert.StartsWith("walk", minner.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
			Play.Do("wait 8");
			// The miner stops 0.25 below level 2 and the wave moves onto it.
			Assert.Equal(level2.transform.position.y - 0.25f, minner.transform.position.y, 3);
			Assert.StartsWith("idle", minner.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
			Assert.False(MapManager.unlocknewlevel);
			Assert.Equal(level2.transform.position, GameObject.Find("wave").transform.position);
		}

		[Fact]
		public void DragPansAndPinchZoomsInsideTheMap()
		{
			Play.Start(saved: new[] { "activelevel1=1" });
			Play.Do("press play", "wait 1", "drag 0 0 0 -30", "wait 1");
			Camera camera = Camera.main;
			// Each drag overshoots and is held at the camera's limit.
			Assert.Equal(CameraMovement.maxY, camera.transform.position.y, 3);
			Play.Do("drag 0 0 0 60", "wait 1");
			Assert.Equal(CameraMovement.minY, camera.transform.position.y, 3);
			// A finger held down stops the glide of the drag before it.
			Play.Do("drag 0 0 0.5 -1", "drag 1 1 1 1");
			float held = camera.transform.position.y;
			Play.Do("wait 1");
			Assert.Equal(held, camera.transform.position.y, 3);
			Play.Do("pinch 1 8", "pinch 1 8", "pinch 1 8");
			// Three inward pinches shrink the view to 1.8.
			Assert.Equal(1.8f, camera.orthographicSize, 3);
			// An orthographic camera's half width is its size × width / height. So minX is the
			// map's left edge plus that half width.
			float halfWidth = 1.8f * Screen.width / Screen.height;
			Assert.Equal(GameObject.Find("StartMap").GetComponent<BoxCollider2D>().bounds.min.x + halfWidth, CameraMovement.minX, 3);
			Play.Do("pinch 8 1", "pinch 8 1");
			// Two outward pinches bring the size to its largest, 3.6 / aspect.
			Assert.Equal(3.6f / camera.aspect, camera.orthographicSize, 3);
		}

		[Fact]
		public void TapAnUnlockedLevelToEnterItButNotALockedOneOrThroughAMenu()
		{
			Play.Start(saved: new[] { "activelevel1=1", "totalstar1=1", "activelevel2=1" });
			// Level 3 is locked, so tapping it leaves the map.
			Assert.Contains("== map", Play.Do("press play", "wait 1", "level 3", "wait 1"));
			// An open shop blocks taps on levels until it is closed.
			Assert.Contains("== map", Play.Do("press shopcoin", "level 1", "wait 1"));
			Assert.Contains("== level", Play.Do("press closeshopcoin", "wait 1", "level 1", "wait 1"));
			Assert.Equal(1, GridManager.LEVEL_SELECTED);
		}

		[Fact]
		public void BackFromTheMapAsksForARatingUntilRated()
		{
			Play.Start();
			Assert.Contains("panels: MenuRate", Play.Do("press play", "wait 1", "press back"));
			Assert.Contains("== map", Play.Do("press okrate", "wait 1"));
			// Once israted is stored, escape goes straight home.
			Assert.Equal(1, PlayerPrefs.GetInt("israted"));
			Assert.Contains("== home", Play.Do("key escape", "wait 1"));

			Play.Start();
			Assert.Contains("== home", Play.Do("press play", "wait 1", "key escape", "press norate", "wait 1"));
			Assert.Contains("== home", Play.Do("press play", "wait 1", "press back", "press closerate", "wait 1"));
			// After two starts and scene changes, only one PreloadPrefabs root exists.
			Assert.Single(Engine.Roots(), g => g.GetComponent<PreloadPrefabs>() != null);
		}

		[Fact]
		public void TheRatePromptMayComeByItselfAfterAnUnlock()
		{
			// The prompt comes by chance. Seed 2 is one under which it shows within 7 s.
			Play.Start(seed: 2, saved: new[] { "activelevel1=1", "totalstar1=1", "activelevel2=1" });
			MapManager.unlocknewlevel = true;
			string screen = Play.Do("press play", "wait 7");
			Assert.Contains("panels: MenuRate2", screen);
			Assert.Contains("== map", Play.Do("press closerate2", "wait 1"));
			Assert.False(MapManager.menuis_showing);
		}

		[Fact]
		public void CoinShopGivesCoinsForAVideoOnlyOnline()
		{
			Play.Start(saved: new[] { "totalcoin=5" });
			// The video adds 20 to the saved 5. The unpaid pack adds nothing.
			string screen = Play.Do("press play", "wait 1", "press shopcoin", "press video", "press buy250");
			Assert.Contains("coins: 25", screen);
			Assert.True(Play.Printed("store: purchase iap_250coin unpaid"));
			Assert.DoesNotContain("ShopCoin", Play.Do("press closeshopcoin", "wait 1"));
			// Offline, the video only makes the network check, so the coins stay at 25.
			Play.Restart(online: false);
			Assert.Contains("coins: 25", Play.Do("press play", "wait 1", "press shopcoin", "press video"));
			Assert.True(Play.Printed("com.velretro.comfo.Vistati.newShowAd(checknet)"));
		}

		[Theory]
		[InlineData("100", 100)]
		[InlineData("5000", 5000)]
		public void APaidCoinPackAddsItsCoins(string pack, int coins)
		{
			Play.Start();
			Play.Do("press play", "wait 1", "press shopcoin");
			UnityEngine.Purchasing.UnityPurchasing.NextPurchasePaid = true;
			Assert.Contains("coins: " + coins, Play.Do("press buy" + pack));
			Assert.Contains("coins: " + coins, Play.Do("press buy" + pack));
		}

		[Fact]
		public void StringsLoadTheDefaultFile()
		{
			Play.Start();
			// Lists the loaded strings. The default file maps "play" to "Play".
			Assert.Contains("play = Play", Player.Session.Run("strings"));
		}
	}
}
