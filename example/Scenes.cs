// The scenes that the game's scripts load, in their build order: each builds the objects that the scripts
// look up or are handed, with their inspector values. The start and the tests register them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	public static void Register() {
		// Clearing first lets each test's constructor register again without adding a second set.
		// The list index is the build index, so Boot is 0, Menu 1, Game 3, FreeMode 4 and Settings
		// 6, and Host.Boot's LoadLevel(0) loads Boot.
		Engine.scenes.Clear();
		// Boot is added bare, so it is the one scene without MusicToggle and SfxToggle.
		Engine.scenes.Add(new KeyValuePair<string, Action>("Boot", Boot));
		Add("Menu", Canvas);
		Add("Modes", Canvas);
		Add("Game", () => Game(false));
		Add("FreeMode", () => Game(true));
		Add("Shop", Canvas);
		Add("Settings", Canvas);
	}

	/// <summary>Every scene but Boot holds the two toggles that MusicManager and sfxMuter look up.</summary>
	static void Add(string name, Action build) {
		// The toggles are made after the scene's own objects, and LoadPending sends Awake in list
		// order, so they get it last.
		Engine.scenes.Add(new KeyValuePair<string, Action>(name, () => {
			build();
			Toggle("MusicToggle", "Music");
			Toggle("SfxToggle", "Sfx");
		}));
	}

	/// <summary>
	/// pp receives the PlayerPrefs key, Music or Sfx, that the tests later read back.
	/// </summary>
	static void Toggle(string name, string pp) {
		GameObject toggle = Make(name);
		toggle.AddComponent<Toggle>();
		toggle.AddComponent<myToggle>().pp = pp;
	}

	static void Boot() {
		Make("Boot").AddComponent<loadmenu>();
		GameObject music = Make("Music");
		music.AddComponent<AudioSource>();
		// Each song lasts 3 s and the click 0.1 s; AudioSource here counts a clip as playing for
		// that long after Play.
		music.AddComponent<MusicManager>().songs = new[] { Clip("Song1", 3), Clip("Song2", 3), Clip("Song3", 3), Clip("Song4", 3) };
		GameObject click = Make("ClickSound");
		click.AddComponent<AudioSource>().clip = Clip("Click", 0.1f);
		click.AddComponent<OnClickSound>();
		click.AddComponent<sfxMuter>();
	}

	static void Canvas() {
		Make("Canvas").AddComponent<Menu>();
	}

	static void Game(bool free) {
		GameObject cam = Make("Main Camera", 0, 5, -10, "MainCamera");
		Camera view = cam.AddComponent<Camera>();
		// At x -1.8 the character already overlaps the left wall, because 2.5 - 1.8 = 0.7 is under
		// (1 + 0.5) / 2 = 0.75. The first physics step therefore reports that contact.
		// gravityScale 0 keeps the character from falling until something changes it.
		GameObject character = Make("Character", -1.8f, 1, 0, "Player");
		character.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(character, 0.5f, 0.5f, false);
		character.AddComponent<AudioSource>().clip = Clip("Death", 1);
		character.AddComponent<sfxMuter>();
		PlayerController player = character.AddComponent<PlayerController>();
		// Only the story scene gets a CamMover, aimed 1000 units up at speed 0.5; FreeMode's
		// camera has none.
		if (!free) {
			CamMover mover = cam.AddComponent<CamMover>();
			mover.target = Make("CamTarget", 0, 1000, -10).transform;
			mover.speed = 0.5f;
			mover.player = player;
		}
		// The walls are 2000 tall and centred on y 0, so they reach y 1000; their inner faces
		// stand at x -2 and 2.
		Box(Make("LeftWall", -2.5f, 0, 0, "Wall"), 1, 2000, false);
		Box(Make("RightWall", 2.5f, 0, 0, "Wall"), 1, 2000, false);
		Box(Make("Floor", 0, -0.5f, 0, "Death"), 6, 1, false);
		Box(Make("DoubleJump", 0, 3, 0, "DoubleJump"), 1, 1, true);
		Box(Make("ZeroG", 0, 5, 0, "ZeroG"), 1, 1, true);
		Box(Make("SpeedBoost", 0, 7, 0, "SpeedBoost"), 1, 1, true);
		SpawnRandomly spawner = Make("Spawner").AddComponent<SpawnRandomly>();
		spawner.waitTime = 2;
		spawner.spawnTime = 2;
		spawner.player = player;
		spawner.onlyKillObjects = free;
		spawner.gameObject.AddComponent<CamFollow>().target = cam.transform;
		// ZG and SB start inactive, so GameObject.Find does not see them, and every pickup prefab
		// is handed the same two.
		GameObject zg = Make("ZG"), sb = Make("SB");
		zg.SetActive(false);
		sb.SetActive(false);
		// Index 0 must stay the hazard: the tests' Spawn(0) relies on it, and free mode is
		// expected to spawn only KillObject copies.
		spawner.KillObjects = new[] { KillObject(), Pickup("ZeroGPickup", zg, sb), Pickup("DoubleJumpPickup", zg, sb), Pickup("SpeedBoostPickup", zg, sb) };
		Make("Pointer").AddComponent<followpointer>().veiw = view;
		player.FreeMode = free;
		player.veiw = view;
		player.joltSpeed = 1000;
		player.ZeroGTime = 5;
		player.SpeedBoostTime = 5;
		player.MainPanel = Make("MainPanel");
		player.liveScoreText = Make("LiveScore").AddComponent<Text>();
		player.DeadPanel = Make("DeadPanel");
		player.scoreText = Make("Score").AddComponent<Text>();
		player.highscoreText = Make("Highscore").AddComponent<Text>();
	}

	static GameObject KillObject() {
		GameObject prefab = Prefab("KillObject", "Death");
		prefab.AddComponent<KillObject>();
		Box(prefab, 0.5f, 0.5f, false);
		return prefab;
	}

	static GameObject Pickup(string name, GameObject zg, GameObject sb) {
		GameObject prefab = Prefab(name);
		prefab.AddComponent<SpriteRenderer>();
		Box(prefab, 0.5f, 0.5f, true);
		Powerup powerup = prefab.AddComponent<Powerup>();
		// Exactly one flag is true for each of the three names passed in.
		powerup.isZeroG = name == "ZeroGPickup";
		powerup.isDoubleJump = name == "DoubleJumpPickup";
		powerup.isSpeedBoost = name == "SpeedBoostPickup";
		powerup.PowerupTime = 5;
		powerup.ZG = zg;
		powerup.SB = sb;
		return prefab;
	}

	/// <summary>A prefab is kept out of the scene: only its copies live in it.</summary>
	static GameObject Prefab(string name, string tag = "Untagged") {
		// Make has already put the prefab in Engine.objects; removing it keeps Find, frames and
		// physics off it, while Instantiate's new GameObject adds each copy.
		GameObject prefab = Make(name, 0, 0, 0, tag);
		Engine.objects.Remove(prefab);
		return prefab;
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static void Box(GameObject o, float width, float height, bool trigger) {
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}

	static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}
}
