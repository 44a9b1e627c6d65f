/*
 * Xunit tests that drive the game through text commands sent to Host.Do and read back the status
 * line it returns as key=value pairs. They also read the scripts' singletons, the PlayerPrefs file
 * and the captured console output. Each test gets a fresh temp prefs file and a fresh log, then
 * builds on the Menu and Round openings. The "rules" tests at the end call LevelManager,
 * Preferences and Input directly instead of going only through commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scripts' singletons and the engine stand-in are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the start's own scene through its commands, with a PlayerPrefs file of its own.</summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// A new Guid per test instance keeps saved scores and settings from one test out of the next;
	/// Dispose deletes the file.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
	/// <summary>
	/// Accumulates all console output for the whole test, so Contains checks also match lines
	/// written by earlier commands.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		// Redirected before Host.Setup, so any output from setup already lands in log.
		Console.SetOut(log);
		Host.Setup(prefs);
	}

	/// <summary>
	/// File.Delete does not throw when the file was never written.
	/// </summary>
	public void Dispose() { File.Delete(prefs); }

	// Plays the commands and returns the last status line by key.
	Dictionary<string, string> Play(params string[] commands)
	{
		// At least one command is needed: with none, "" splits into a single empty pair and p[1]
		// throws.
		string status = "";
		foreach (string c in commands) status = Host.Do(c);
		// Only the last command's status is kept. "scene=1 main=MENU" becomes {scene: 1, main:
		// MENU}; a repeated key would make ToDictionary throw.
		return status.Split(' ').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
	}

	/// <summary>
	/// 0.6 s is the splash time the first test shows: 0.1 s gives the banner, 0.1 + 0.5 gives scene
	/// 1 and MENU.
	/// </summary>
	Dictionary<string, string> Menu(params string[] more) { return Play(new[] { "wait 0.6" }.Concat(more).ToArray()); }
	Dictionary<string, string> Round(params string[] more) { return Menu(new[] { "tap MainMenu_Start" }.Concat(more).ToArray()); }

	// Every third call places a pickup: the first is a coin, here in front of the car.
	static void PlaceCoin()
	{
		// Two calls place nothing (see the AddOns test), so three is the fewest that gives a coin.
		for (int i = 0; i < 3; i++) LevelManager.Instance.CallAddOn(Vector3.zero);
	}

	static void Take(string pickup)
	{
		// Picks the first pooled pickup not yet in play, such as "AmmoPickup"; [0] throws if every
		// one is active.
		Host.All<PowerUp>(p => !p.isActive && p.name == pickup + "Pickup")[0].Activate(Vector3.zero);
	}

	static void RunUntilCrash()
	{
		// The 600-frame cap ends the loop even if no RagDestruction ever appears.
		for (int i = 0; i < 600 && !Host.Find<RagDestruction>(); i++) Engine.Frame();
	}

	[Fact]
	public void SplashShowsTheBannerThenLoadsTheGame()
	{
		var s = Play("wait 0.1");
		Assert.Equal(("0", "banner"), (s["scene"], s["panels"]));
		Assert.Equal(new Rect(-1, -1, 2050, 1538), Host.Find<GUITexture>().pixelInset);
		s = Play("wait 0.5");
		Assert.Equal(("1", "MENU"), (s["scene"], s["main"]));
	}

	[Fact]
	public void MenuOpensSettingsShowsAdsRatesAndPlays()
	{
		var s = Menu();
		Assert.Equal(("mainMenu", "menu"), (s["panels"], s["music"]));
		Assert.Equal("SETTINGS", Play("tap MainMenu_Settings")["main"]);
		Play("tap Settings_Back");
		Assert.Equal("1", Play("tap MainMenu_More")["ads"]);
		Assert.Equal("2", Play("tap More")["ads"]);
		Play("tap Rate");
		// Opening the rating page is only observable as a console line.
		Assert.Contains("OpenURL http://rate.example/app", log.ToString());
		Assert.Equal("GAME", Play("tap Play")["main"]);
	}

	[Fact]
	public void SettingsToggleAndSaveAndTheTutorialComesAndGoes()
	{
		Menu("tap MainMenu_Settings", "tap Settings_FXON");
		Assert.Contains("fxenabled=0", File.ReadAllText(prefs));
		// The short wait lets the music state and the MUSICOFF panel settle before the status is
		// read.
		var s = Play("tap Settings_MUSICON", "wait 0.1");
		Assert.Equal(("off", "Settings,Settings_MUSICOFF"), (s["music"], s["panels"]));
		Assert.Contains("musicenabled=0", File.ReadAllText(prefs));
		Assert.Equal("menu", Play("tap Settings_MUSICON", "wait 0.1")["music"]);
		s = Play("tap Settings_Instruc");
		Assert.Equal(("TUTORIAL", "Tutorial"), (s["main"], s["panels"]));
		Assert.Equal("SETTINGS", Play("tap TutorialButton")["main"]);
		s = Play("tap Settings_Back");
		Assert.Equal(("MENU", "mainMenu"), (s["main"], s["panels"]));
	}

	[Fact]
	public void ARoundStartsWithTheCarOnTheRoad()
	{
		var s = Round("wait 0.1");
		Assert.Equal(("GAME", "GAME", "gamePlay", "0", "25", "level"), (s["main"], s["level"], s["panels"], s["coins"], s["ammo"], s["music"]));
		Transform car = Player.Instance.transform;
		Assert.Equal((0f, -6f), (car.position.x, car.position.z));
		Assert.True(Player.Instance.motor_sound.isPlaying);
	}

	[Fact]
	public void KeysAndTiltSteerWithinTheLimit()
	{
		Round("press RightArrow", "wait 0.05");
		Player p = Player.Instance;
		// Per-frame steering step; the bounds below allow the car to overshoot a limit by at most
		// one step.
		float step = p.torqueAcceleration / 60f;
		Assert.True(p.transform.rotation.z > 0f);
		Play("wait 1");
		Assert.InRange(p.transform.position.x, p.limit, p.limit + step);
		Play("release RightArrow", "press A", "wait 0.1");
		// Pressing A for 0.1 s moves the car back 5 to 7 steps, about six frames of one step each.
		Assert.InRange(p.transform.position.x, p.limit - 7 * step, p.limit - 5 * step);
		Play("release A", "tilt -1", "wait 1");
		Assert.InRange(p.transform.position.x, -p.limit - step, -p.limit);
	}

	[Fact]
	public void WavesComeInTheirLanesAndAreParkedBehind()
	{
		Round("press RightArrow", "wait 2.1");
		List<Enemy> wave = Host.All<Enemy>(e => e.isActive);
		Assert.NotEmpty(wave);
		Assert.All(wave, e => Assert.Contains(e.transform.position.x, new[] { -3f, 0f, 3f }));
		Assert.All(wave, e => Assert.InRange(e.transform.position.z, 35f, 40f));
		Assert.All(wave, e => Assert.InRange(e.speedAcceleration, 32f, 40f));
		Assert.Equal(0.8f, LevelManager.Instance.spawntimer, 3);
		while (wave[0].transform.position.z >= LevelManager.disablerPoint) Engine.Frame();
		Engine.Frame();
		Assert.False(wave[0].isActive);
	}

	[Fact]
	public void PickupsGiveCoinsAndBulletsAndGoBack()
	{
		Round();
		PlaceCoin();
		var s = Play("wait 0.5");
		// A coin pickup adds 25 coins and 10 bullets (25 → 35), and the pickup leaves play.
		Assert.Equal(("25", "35", "0"), (s["coins"], s["ammo"], s["pickups"]));
		Assert.Contains("Sound coin", log.ToString());
		Take("Ammo");
		Assert.Equal("45", Play("wait 0.5")["ammo"]);
		Take("Sack");
		s = Play("wait 0.5");
		// The sack adds 100 coins: 25 → 125.
		Assert.Equal(("125", "0"), (s["coins"], s["pickups"]));
	}

	[Fact]
	public void TheAmmoButtonFiresALaserThatFliesAndGoes()
	{
		var s = Round("tap Ammo");
		Assert.Equal(("24", "1"), (s["ammo"], s["lasers"]));
		Transform laser = Host.Find<LaserMovement>().transform;
		// A fresh laser starts at z -5.5, flies to between 50 and 60 within a second, and is gone
		// after 2.1 s in all.
		Assert.Equal(-5.5f, laser.position.z, 3);
		Play("wait 1");
		Assert.InRange(laser.position.z, 50f, 60f);
		Assert.Equal("0", Play("wait 1.1")["lasers"]);
		// The event system never selects a Text when it is pressed, so tapping coinText fires
		// nothing and ammo stays 24.
		Assert.Equal("24", Play("tap coinText")["ammo"]);
	}

	[Fact]
	public void AnEnemyBlastsOnTheHitAfterItsLives()
	{
		Round();
		Enemy enemy = Host.All<Enemy>(e => !e.isActive)[0];
		// Placed straight ahead at speed 0, so every laser reaches it.
		enemy.Activate(new Vector3(0f, 0f, 30f), 0f);
		// Three hits leave it alive: no coins, no explosion.
		var s = Play("tap Ammo", "tap Ammo", "tap Ammo", "wait 1");
		Assert.Equal(("0", "0"), (s["coins"], s["lasers"]));
		Assert.Null(Host.Find<KillPS>());
		s = Play("tap Ammo", "wait 0.7");
		// The fourth hit kills it for 15 coins and stops it; the explosion lasts less than a
		// further second.
		Assert.Equal("15", s["coins"]);
		Assert.Equal(0f, enemy.speedAcceleration);
		Assert.NotNull(Host.Find<KillPS>());
		Assert.Contains("Sound explosion", log.ToString());
		Play("wait 1");
		Assert.Null(Host.Find<KillPS>());
	}

	[Fact]
	public void ACrashLeavesAWreckSavesTheScoreAndEndsTheRound()
	{
		Round();
		PlaceCoin();
		RunUntilCrash();
		Transform wreck = Host.Find<RagDestruction>().transform;
		float x = wreck.position.x;
		Play("wait 0.2");
		// The wreck is thrown more than 2 units sideways within 0.2 s.
		Assert.True(wreck.position.x > x + 2f);
		Assert.Equal(wreck.position, Host.Find<Projetor>().transform.position);
		Assert.All(Host.All<Enemy>(e => e.isActive), e => Assert.True(e.speedAcceleration < 0f));
		// The score is saved before the game-over screen shows.
		Assert.Contains("score_0=25", File.ReadAllText(prefs));
		var s = Play("wait 1");
		Assert.Equal(("GAMEOVER", "gameOver", "25", "25"), (s["main"], s["panels"], s["score"], s["best"]));
	}

	[Fact]
	public void GameOverGoesBackAndTheNextRoundIsFresh()
	{
		Round();
		PlaceCoin();
		// Six seconds of play is enough for the car to crash and reach GAMEOVER.
		Play("wait 6", "tap MainMenu_Leaderboard");
		Assert.Contains("ShowLeaderboardUI", log.ToString());
		var s = Play("tap GameOver_Back");
		Assert.Equal(("MENU", "mainMenu"), (s["main"], s["panels"]));
		s = Play("tap MainMenu_Start", "wait 0.1");
		// x=0.00 shows the car was reset to the middle of the road.
		Assert.Equal(("GAME", "0", "25", "0.00"), (s["level"], s["coins"], s["ammo"], s["x"]));
	}

	[Fact]
	public void NoLeaderboardWithoutGameCenter()
	{
		Round("wait 6");
		Main.Instance.gameCenter = false;
		Play("tap MainMenu_Leaderboard");
		Assert.DoesNotContain("ShowLeaderboardUI", log.ToString());
	}

	[Fact]
	public void PauseShowsTheMenuAndAnAdAndPlayResumes()
	{
		// The car's x before the pause must match after resuming, so the pause froze the car.
		string x = Round("press RightArrow", "wait 0.1", "release RightArrow")["x"];
		var s = Play("tap Pause");
		Assert.Equal(("MENU", "pauseMenu", "1"), (s["main"], s["panels"], s["ads"]));
		s = Play("tap Play", "wait 0.1");
		Assert.Equal(("GAME", "GAME", x), (s["main"], s["level"], s["x"]));
	}

	[Fact]
	public void HomeReloadsTheSplashAndKeepsTheFirstAdsControl()
	{
		Round();
		AdsControl first = AdsControl.Instance;
		Assert.Equal("0", Play("tap Pause", "tap Home")["scene"]);
		var s = Play("wait 0.6");
		Assert.Equal(("1", "MENU"), (s["scene"], s["main"]));
		// Reloading the splash must not create a second AdsControl.
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType(typeof(AdsControl))));
	}

	[Fact]
	public void SettingsAndScoresOutliveARestart()
	{
		Menu();
		Assert.True(Preferences.Instance.fxEnabled);
		Assert.Equal(new[] { 0, 0, 0 }, Preferences.Instance.score);
		Play("tap MainMenu_Start");
		PlaceCoin();
		Play("wait 6", "tap GameOver_Back", "tap MainMenu_Settings", "tap Settings_FXON", "tap Settings_MUSICON");
		// Setting up again on the same prefs file acts as a restart.
		Host.Setup(prefs);
		Assert.Equal("off", Menu()["music"]);
		Assert.False(Preferences.Instance.fxEnabled);
		Assert.Equal(new[] { 25, 0, 0 }, Preferences.Instance.score);
	}

	[Fact]
	public void TheRoadScrollsWithCactiAndLitLampposts()
	{
		var s = Round("wait 1");
		Road road = Host.Find<Road>();
		Assert.True(road.mesh.material.mainTextureOffset.y < 0f);
		Assert.Contains(road.o_left, c => c.isActive && c.transform.position.x == -8.5f);
		Assert.NotEqual("0", s["lamps"]);
		Transform post = Host.All<Lamppost>(l => l.slight.enabled)[0].transform;
		float z = post.position.z;
		Play("wait 0.1");
		Assert.Equal(8.5f, post.position.x, 0.01f);
		// A lamppost moves 25 units toward the camera in 0.1 s on its lane at x 8.5.
		Assert.Equal(z - 25f, post.position.z, 0.01f);
		Assert.Equal("0", Play("tap Pause")["lamps"]);
	}

	[Fact]
	public void ThePaidVersionShowsNoAds()
	{
		Menu();
		AdsControl.Instance.PaidVersion = true;
		Assert.Equal("0", Play("tap MainMenu_More")["ads"]);
		AdsControl.Instance.PaidVersion = false;
		Assert.Equal("1", Play("tap MainMenu_More")["ads"]);
	}

	[Fact]
	public void DesignRectsAreMappedToTheScreen()
	{
		Menu();
		// The design rect scaled to the screen. Its centre is x 800 + 400/2 = 1000 and y 736 +
		// 200/2 = 836, the point tapped next.
		Assert.Equal(new Rect(800, 736, 400, 200), GUIManager_Main.Instance.GUI_MainMenu_Start);
		Assert.Equal("GAME", Play("tap 1000 836")["main"]);
	}

	// The rules the jobs rest on.

	[Fact]
	public void Scores_StayDescendingAndTheLowestDropsOut()
	{
		Menu();
		foreach (int score in new[] { 10, 30, 20, 25 }) Preferences.Instance.InsertScore(score);
		// Inserting 10, 30, 20, 25 keeps the three highest in descending order. 10 drops out, and
		// lastScore is the last score inserted.
		Assert.Equal(new[] { 30, 25, 20 }, Preferences.Instance.score);
		Assert.Equal(25, Preferences.Instance.lastScore);
	}

	[Fact]
	public void Configs_AreDefaultsUnlessEveryKeyIsStored()
	{
		// score_1 and score_2 are missing, so none of the stored values is used. The full set of
		// defaults is written back, including score_2=0.
		File.WriteAllLines(prefs, new[] { "fxenabled=0", "musicenabled=0", "score_0=5" });
		Host.Setup(prefs);
		Assert.Equal("menu", Menu()["music"]);
		Assert.True(Preferences.Instance.fxEnabled);
		Assert.Equal(new[] { 0, 0, 0 }, Preferences.Instance.score);
		Assert.Contains("score_2=0", File.ReadAllText(prefs));
	}

	[Fact]
	public void AddOns_OnlyEveryThirdCallPlacesAmmoAfterEightCoinsAndASackAfterThreeMore()
	{
		Menu();
		Func<string, int> placed = kind => Host.All<PowerUp>(p => p.isActive && p.name == kind + "Pickup").Count;
		for (int i = 0; i < 2; i++) LevelManager.Instance.CallAddOn(Vector3.zero);
		Assert.Equal(0, placed("Coin"));
		for (int i = 0; i < 22; i++) LevelManager.Instance.CallAddOn(Vector3.zero);
		// 24 calls make 8 placements, all coins; the 9th placement (calls 25–27) is ammo.
		Assert.Equal((8, 0), (placed("Coin"), placed("Ammo")));
		for (int i = 0; i < 3; i++) LevelManager.Instance.CallAddOn(Vector3.zero);
		Assert.Equal((8, 1), (placed("Coin"), placed("Ammo")));
		for (int i = 0; i < 12; i++) LevelManager.Instance.CallAddOn(Vector3.zero);
		// 12 more calls make placements 10–13: three coins then a sack, for 11 coins in all.
		Assert.Equal((11, 1, 1), (placed("Coin"), placed("Ammo"), placed("Sack")));
	}

	[Fact]
	public void Waves_NeverRepeatAPatternAndSpeedUpWithCoins()
	{
		Menu();
		var lanes = new List<string>();
		for (int i = 0; i < 30; i++)
		{
			List<Enemy> before = Host.All<Enemy>(e => e.isActive);
			LevelManager.Instance.createCars();
			// Each wave is recorded as the x positions of the enemies it newly activated, so two
			// waves in a row must differ.
			lanes.Add(string.Join(",", Host.All<Enemy>(e => e.isActive).Except(before).Select(e => e.transform.position.x)));
		}
		Assert.All(lanes.Zip(lanes.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
		Player.Instance.Coins = 5000;
		List<Enemy> slow = Host.All<Enemy>(e => e.isActive);
		LevelManager.Instance.createCars();
		// At 5000 coins, new enemies exceed speed 40 and the spawn timer falls below 0.2 s.
		Assert.All(Host.All<Enemy>(e => e.isActive).Except(slow), e => Assert.True(e.speedAcceleration > 40f));
		Assert.True(LevelManager.Instance.spawntimer < 0.2f);
	}

	[Fact]
	public void Touches_CountInsideTheEdgesAndTheMouseOnlyWithoutATouch()
	{
		Menu();
		// x 800 lies on the start rect's left edge, and this tap does not start the game.
		Assert.Equal("MENU", Play("tap 800 836")["main"]);
		// While any touch is down, a mouse click on the button centre is ignored; the later click
		// without a touch starts the game.
		Input.AddTouch(new Vector2(10f, 10f));
		Input.Click(new Vector2(1000f, 836f));
		Engine.Frame();
		Assert.Equal(Main.MainStates.MENU, Main.Instance.mainstate);
		Assert.Equal("GAME", Play("click 1000 836")["main"]);
	}

	[Fact]
	public void Shots_TenInThreeSecondsAndNoneWithoutBullets()
	{
		Round("press RightArrow", "wait 0.5");
		var s = Play(Enumerable.Repeat("tap Ammo", 12).ToArray());
		// Of 12 taps only 10 fire: 10 lasers, and 25 - 10 = 15 bullets left.
		Assert.Equal(("10", "15"), (s["lasers"], s["ammo"]));
		Play(new[] { "wait 3.1" }.Concat(Enumerable.Repeat("tap Ammo", 10)).Concat(new[] { "wait 3.1" }).ToArray());
		s = Play(Enumerable.Repeat("tap Ammo", 6).ToArray());
		// After both windows pass, 6 taps with 5 bullets left fire 5 lasers and leave 0 bullets.
		Assert.Equal(("5", "0"), (s["lasers"], s["ammo"]));
	}

	[Fact]
	public void Ads_ComeOnEveryThirdGameOver()
	{
		Menu();
		foreach (string ads in new[] { "0", "0", "1" })
		{
			var s = Play("tap MainMenu_Start", "wait 6");
			// An ad shows only on the third game over.
			Assert.Equal(("GAMEOVER", ads), (s["main"], s["ads"]));
			Play("tap GameOver_Back");
		}
	}
}
