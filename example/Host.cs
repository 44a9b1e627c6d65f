/*
 * Drives the game from outside. Setup clears the engine, fixes a 2048 by 1536 Android screen,
 * opens the saved preferences and registers two scene builders before loading scene 0, so it must
 * run before Do or Status. Do turns one text command into queued input and one or more engine
 * frames. Status then scans the live components into one line of key=value fields, with "-" where
 * the manager, GUI or player it looks for is absent. The builders create objects straight into the
 * scene and turn templates into prefabs with Engine.Prefab, which keeps them out of the scene
 * until the scripts instantiate copies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part for the scripts: sets the screen and platform, builds the two scenes and
/// their prefabs as the engine's scene files would, plays commands and reads back the screen.
/// </summary>
public static class Host
{
	/// <summary>
	/// With the invariant culture, "0.5" parses and x prints with a dot whatever the machine's
	/// locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Setup(string prefsFile)
	{
		// Reset also empties Engine.scenes, so the scene builders can only be registered after it.
		Engine.Reset();
		// Engine.Reset leaves the ad counter alone, so it is zeroed here and "ads=" counts from
		// the start of this run.
		Appodeal.shows = 0;
		// The GUI rects built in GameScene are laid out for this size, and the full-screen
		// textures cover exactly 2048 by 1536.
		Screen.width = 2048;
		Screen.height = 1536;
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.Open(prefsFile);
		Engine.scenes[0] = Splash;
		Engine.scenes[1] = GameScene;
		// This builds the splash and sends Awake to its objects; Start and the first Update only
		// come with the first Frame, which the first command runs.
		Engine.LoadScene(0);
	}

	/// <summary>Plays one command line and returns the status line after it.</summary>
	public static string Do(string line)
	{
		// Runs of spaces are skipped. A missing argument throws, and Program prints that as an
		// error line.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// Frames last 1/60 s, so "wait 0.5" runs 30 frames and "wait 0.01" rounds 0.6 up to
			// one frame.
			case "wait": Engine.Run(float.Parse(w[1], Inv)); break;
			// The key is queued, and NextFrame at the start of this single frame makes GetKeyDown
			// true; the following frame clears it again.
			case "press": Input.Press(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); break;
			case "release": Input.Release(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); break;
			// Only x is set, and it stays in Input.acceleration for every later frame until the
			// next tilt.
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], Inv), 0f, 0f); Engine.Frame(); break;
			// "tap 500 350" uses the coordinates, while "tap MainMenu_Start" aims at the middle of
			// a named target. Either touch lasts one frame.
			case "tap": Input.AddTouch(w.Length > 2 ? Point(w) : Target(w[1])); Engine.Frame(); break;
			case "click": Input.Click(Point(w)); Engine.Frame(); break;
			// No frame runs, but the status line is still returned.
			default: Console.WriteLine("unknown command: " + line); break;
		}
		return Status();
	}

	static Vector2 Point(string[] w) { return new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv)); }

	// A GUIManager_Main rect or settings toggle by its name less GUI_, or a UI object by its name.
	static Vector2 Target(string name)
	{
		// An unknown name gives a null field, so v stays null and the lookup falls through to the
		// event system; otherwise the field is read from the live GUIManager_Main.
		object v = typeof(GUIManager_Main).GetField("GUI_" + name)?.GetValue(Find<GUIManager_Main>());
		// For example, "tap MainMenu_Start" gets Rect(400, 300, 200, 100) and so the point (500,
		// 350); a settings toggle gives its pixelInset instead.
		Rect r = v is Rect rect ? rect : v is GUITexture tex ? tex.pixelInset : EventSystem.current.RectOf(name);
		return new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
	}

	/// <summary>The live components of that type that pass the test.</summary>
	public static List<T> All<T>(Func<T, bool> which) where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(which).ToList(); }

	/// <summary>
	/// FindObjectsOfType skips objects that are not active in the hierarchy, so a component under a
	/// hidden panel is not found and null comes back.
	/// </summary>
	public static T Find<T>() where T : Component { return All<T>(c => true).FirstOrDefault(); }

	public static string Status()
	{
		Main main = Find<Main>();
		LevelManager level = Find<LevelManager>();
		GUIManager_Main gui = Find<GUIManager_Main>();
		SoundManager sound = Find<SoundManager>();
		Player player = Find<Player>();
		// Active panels come first, then every enabled GUITexture by name, such as the splash
		// banner or a settings toggle.
		string panels = string.Join(",", (gui ? new[] { gui.mainMenu, gui.gamePlay, gui.gameOver, gui.pauseMenu } : new GameObject[0])
			.Where(p => p.activeInHierarchy).Select(p => p.name)
			.Concat(Object.FindObjectsOfType(typeof(GUITexture)).Cast<GUITexture>().Where(t => t.enabled).Select(t => t.name)));
		// The field order is fixed. enemies and pickups count only objects whose isActive is set,
		// while lasers counts every live LaserMovement.
		return string.Join(" ",
			"scene=" + Engine.scene,
			"main=" + (main ? main.mainstate.ToString() : "-"),
			"level=" + (level ? level.levelstate.ToString() : "-"),
			"panels=" + (panels == "" ? "-" : panels),
			"coins=" + (gui ? gui.coinText.text : "-"),
			"ammo=" + (gui ? gui.ammoText.text : "-"),
			"score=" + (gui ? gui.scoreText.text : "-"),
			"best=" + (gui ? gui.bestScoreText.text : "-"),
			"x=" + (player ? player.transform.position.x.ToString("0.00", Inv) : "-"),
			"enemies=" + All<Enemy>(e => e.isActive).Count,
			"pickups=" + All<PowerUp>(p => p.isActive).Count,
			"lasers=" + All<LaserMovement>(l => true).Count,
			"lamps=" + All<Lamppost>(l => l.slight.enabled).Count,
			"music=" + (!sound ? "-" : sound.menuMusic.isPlaying ? "menu" : sound.levelMusic.isPlaying ? "level" : "off"),
			"ads=" + Appodeal.shows);
	}

	/// <summary>
	/// The object joins Engine.objects at once, so it belongs to the current scene unless
	/// Engine.Prefab takes it out later.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent) go.transform.SetParent(parent.transform);
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	// Scene 0: the splash banner over the whole screen.
	static void Splash()
	{
		GameObject splash = Obj("banner");
		splash.AddComponent<PreLoader>().banner = splash.AddComponent<GUITexture>();
	}

	// Scene 1: the game, with the values the Inspector holds.
	static void GameScene()
	{
		Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		EventSystem events = Obj("EventSystem").AddComponent<EventSystem>();
		Main main = Obj("Main").AddComponent<Main>();
		main.gameCenter = true;
		Obj("InputManager").AddComponent<InputManager>();
		Obj("Preferences").AddComponent<Preferences>();
		GameObject music = Obj("SoundManager");
		SoundManager sound = music.AddComponent<SoundManager>();
		// Both tracks sit on one object, and SoundManager tells them apart only by these two
		// fields.
		sound.menuMusic = music.AddComponent<AudioSource>();
		sound.levelMusic = music.AddComponent<AudioSource>();
		Obj("AdsControl").AddComponent<AdsControl>();

		LevelManager level = Obj("LevelManager").AddComponent<LevelManager>();
		// Both enemy prefabs share one explosion prefab, because Instantiate leaves references to
		// objects outside the copied tree unchanged.
		GameObject explosion = Explosion();
		level.player = PlayerCar();
		level.enemys = new[] { EnemyCar("Sedan", new Vector3(1.4f, 1f, 3f), explosion), EnemyCar("Truck", new Vector3(1.4f, 1.5f, 4f), explosion) };
		level.add_coin = Pickup("Coin");
		level.add_sack = Pickup("Sack");
		level.add_ammo = Pickup("Ammo");
		// Each entry pairs an enemy_position array with an addcall_position array drawn from -3, 0
		// and 3; the last pattern has no addcall position.
		level.callArray = new[] { Lanes(new[] { -3f, 3f }, new[] { 0f }), Lanes(new[] { 0f }, new[] { -3f, 3f }), Lanes(new[] { -3f, 0f }, new[] { 3f }), Lanes(new[] { 0f, 3f }, new float[0]) };
		level.spawndistance = 40f;

		GameObject roadObject = Obj("Road");
		Road road = roadObject.AddComponent<Road>();
		road.mesh = roadObject.AddComponent<MeshRenderer>();
		road.mesh.material = new Material { name = "road" };
		road.speedRoll = 1f;
		// The Cactus component is added after Engine.Prefab; it still belongs to the template and
		// is copied on Instantiate.
		road.cactus = Engine.Prefab(Obj("Cactus"));
		road.cactus.AddComponent<Cactus>();
		GameObject post = Obj("Lamppost");
		// "lamps=" counts a post while this child Light is enabled.
		post.AddComponent<Lamppost>().slight = Obj("Light", post).AddComponent<Light>();
		// The post and its Light leave the scene here, so only RoadController's instantiated
		// copies ever run.
		Obj("RoadController").AddComponent<RoadController>().lamppost = Engine.Prefab(post);

		GUIManager_Main gui = Obj("GUIManager").AddComponent<GUIManager_Main>();
		gui.GUI_MainMenu_Start = new Rect(400, 300, 200, 100);
		gui.GUI_MainMenu_Title = new Rect(300, 50, 424, 150);
		gui.GUI_MainMenu_Settings = new Rect(400, 450, 200, 80);
		gui.GUI_MainMenu_More = new Rect(400, 560, 200, 80);
		gui.GUI_MainMenu_Leaderboard = new Rect(700, 600, 200, 100);
		gui.GUI_Settings_Rate = new Rect(400, 500, 200, 80);
		gui.GUI_Settings_Instruc = new Rect(400, 400, 200, 80);
		gui.GUI_Settings_Back = new Rect(400, 600, 200, 80);
		gui.GUI_GameOver_Back = new Rect(400, 600, 200, 80);
		gui.GUI_TutorialButton = new Rect(800, 650, 200, 100);
		gui.GUI_GameOver_AdLink = new Rect(50, 600, 200, 100);
		gui.GUI_Ammo_Count = new Rect(900, 20, 100, 50);
		// Texture creates these disabled and outside any panel, so they stay in the scene and
		// appear in "panels=" only once a script enables them.
		gui.GUI_Settings = Texture("Settings", new Rect(0, 0, 2048, 1536));
		gui.GUI_Settings_FXON = Texture("Settings_FXON", new Rect(300, 1000, 300, 150));
		gui.GUI_Settings_MUSICON = Texture("Settings_MUSICON", new Rect(300, 800, 300, 150));
		gui.GUI_Settings_MUSICOFF = Texture("Settings_MUSICOFF", new Rect(300, 800, 300, 150));
		gui.GUI_Tutorial = Texture("Tutorial", new Rect(0, 0, 2048, 1536));

		gui.mainMenu = Obj("mainMenu");
		gui.gamePlay = Obj("gamePlay");
		gui.gameOver = Obj("gameOver");
		gui.pauseMenu = Obj("pauseMenu");
		// Labels are children of their panel, so hiding the panel hides them too, though Status
		// reads their text directly.
		gui.coinText = Label("coinText", gui.gamePlay);
		gui.ammoText = Label("ammoText", gui.gamePlay);
		gui.scoreText = Label("scoreText", gui.gameOver);
		gui.bestScoreText = Label("bestScoreText", gui.gameOver);
		// Two objects are named Play, this one and one under pauseMenu, and both call main.Play.
		events.Place(Obj("Play", gui.mainMenu), new Rect(100, 50, 300, 150), main.Play);
		events.Place(Obj("More", gui.mainMenu), new Rect(500, 50, 300, 150), main.ShowMoreGame);
		events.Place(Obj("Rate", gui.mainMenu), new Rect(900, 50, 300, 150), main.Rate);
		events.Place(Obj("Play", gui.pauseMenu), new Rect(100, 50, 300, 150), main.Play);
		events.Place(Obj("Home", gui.pauseMenu), new Rect(500, 50, 300, 150), main.Home);
		events.Place(Obj("Pause", gui.gamePlay), new Rect(1800, 1350, 200, 150), level.Return);
		events.Place(Obj("Ammo", gui.gamePlay), new Rect(1700, 50, 300, 200));
		events.Place(gui.coinText.gameObject, new Rect(100, 1350, 300, 150));
	}

	static GUITexture Texture(string name, Rect inset)
	{
		GUITexture t = Obj(name).AddComponent<GUITexture>();
		t.pixelInset = inset;
		t.enabled = false;
		return t;
	}

	static Text Label(string name, GameObject panel)
	{
		Text t = Obj(name, panel).AddComponent<Text>();
		t.text = "0";
		return t;
	}

	static CallArray Lanes(float[] enemies, float[] addons) { return new CallArray { enemy_position = enemies, addcall_position = addons }; }

	static GameObject[] Wheels(GameObject car)
	{
		return Enumerable.Range(0, 4).Select(i => Obj("Wheel" + i, car)).ToArray();
	}

	static GameObject PlayerCar()
	{
		GameObject laser = Obj("Laser");
		LaserMovement move = laser.AddComponent<LaserMovement>();
		move.laserSpeed = 60f;
		move.lifetime = 2f;
		// The bullet-tagged box is 0.3 wide and 1 long, and the engine's trigger test compares it
		// on x and z only.
		GameObject shot = Obj("Shot", laser, "bullet");
		shot.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 1f);
		// Instantiate remaps this reference, so each copied shot points at its own copy's
		// LaserMovement.
		shot.AddComponent<LaserHitScanner>().laser = move;

		GameObject wreck = Obj("Wreck");
		wreck.AddComponent<Rigidbody>();
		// The Rigidbody lets Engine.Frame move the wreck by its velocity every frame.
		wreck.AddComponent<RagDestruction>();
		GameObject shadow = Obj("Shadow", wreck);
		// The shadow sits two units above the wreck and follows it, because child positions are
		// offsets from the parent.
		shadow.transform.localPosition = new Vector3(0f, 2f, 0f);
		shadow.AddComponent<Projetor>().target = wreck.transform;

		GameObject car = Obj("Player", null, "Player");
		CharacterController body = car.AddComponent<CharacterController>();
		body.size = new Vector3(1.2f, 1f, 2f);
		Player player = car.AddComponent<Player>();
		player.controller = body;
		player.F_Wheels = Wheels(car);
		player.motor_sound = car.AddComponent<AudioSource>();
		// laser and wreck are already prefabs outside the car's tree, so every player copy shares
		// these same two templates.
		player.laser = Engine.Prefab(laser);
		player.RagCar = Engine.Prefab(wreck);
		player.coinPickupSound = Clip("coin");
		car.AddComponent<PlayerHitScanner>().player = player;
		// This takes the car and its wheels out of the scene; LevelManager gets only the template.
		return Engine.Prefab(car);
	}

	static GameObject EnemyCar(string name, Vector3 size, GameObject explosion)
	{
		GameObject car = Obj(name);
		CharacterController body = car.AddComponent<CharacterController>();
		body.size = size;
		Enemy enemy = car.AddComponent<Enemy>();
		enemy.controller = body;
		enemy.F_Wheels = Wheels(car);
		// The Enemy-tagged child carries its own box, the same size as the body.
		GameObject scanner = Obj("HitScanner", car, "Enemy");
		scanner.AddComponent<Collider>().size = size;
		EnemyHitScanner hit = scanner.AddComponent<EnemyHitScanner>();
		hit.enemy = enemy;
		hit.explosion = explosion;
		hit.explosioneffect = Clip("explosion");
		return Engine.Prefab(car);
	}

	static GameObject Explosion()
	{
		GameObject blast = Obj("Explosion");
		blast.AddComponent<ParticleSystem>();
		blast.AddComponent<KillPS>();
		return Engine.Prefab(blast);
	}

	// The pickup's tagged trigger sits on a child; PlayerHitScanner reads PowerUp from its parent.
	static GameObject Pickup(string tag)
	{
		GameObject item = Obj(tag + "Pickup");
		PowerUp up = item.AddComponent<PowerUp>();
		up.controller = item.AddComponent<CharacterController>();
		up.speedAcceleration = 30f;
		up.starsystem = item.AddComponent<ParticleSystem>();
		// The child's tag is the pickup kind (Coin, Sack or Ammo), and its collider keeps the
		// default 1 by 1 by 1 box.
		Obj("Trigger", item, tag).AddComponent<Collider>();
		return Engine.Prefab(item);
	}
}
