// One test for each thing the game does, then the rules they rest on: each runs the scripts through the
// start's scenes and commands, as the start joins them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {

	/// <summary>
	/// xUnit builds a new instance for each fact, so each one starts with an empty engine and empty
	/// PlayerPrefs, with Boot loaded. The facts expect Menu to be showing at that point.
	/// </summary>
	public JobTests() {
		Engine.Reset();
		Host.Boot();
	}

	static string Scene => Engine.scenes[Application.loadedLevel].Key;
	static PlayerController Player => GameObject.Find("Character").GetComponent<PlayerController>();
	static Rigidbody2D Body => GameObject.Find("Character").GetComponent<Rigidbody2D>();
	/// <summary>
	/// Instantiate names each copy after its original plus (Clone), which is how spawned objects
	/// are picked out.
	/// </summary>
	static List<GameObject> Clones => Engine.objects.Where(o => o.name.EndsWith("(Clone)")).ToList();

	static void Play(params string[] lines) {
		foreach (string line in lines)
			Host.Play(line);
	}

	/// <summary>
	/// Find skips inactive objects, so these helpers throw once the named object is hidden.
	/// </summary>
	static Vector3 At(string name) => GameObject.Find(name).transform.position;
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static bool IsOn(string name) => GameObject.Find(name).GetComponent<Toggle>().isOn;
	static AudioSource Audio(string name) => GameObject.Find(name).GetComponent<AudioSource>();

	/// <summary>A low launch from the left wall that lands on the right one, clear of the pickups.</summary>
	static void Land() => Play("click 400 160", "wait 25");

	/// <summary>A copy of the spawner's prefab where the player is.</summary>
	static GameObject Spawn(int prefab) =>
		UnityEngine.Object.Instantiate(GameObject.Find("Spawner").GetComponent<SpawnRandomly>().KillObjects[prefab], At("Character"), Quaternion.identity);

	/// <summary>
	/// The Death-tagged copy lands on the player outside any frame. The next frame starts it, and
	/// its physics step reports the new overlap.
	/// </summary>
	static void Die() {
		Spawn(0);
		Play("wait 1");
	}

	/// <summary>Moves a scene pickup to where the player will be in the next frame.</summary>
	static void Touch(string name) {
		// The physics step moves the player by velocity times 0.02 s before it tests overlaps, so
		// the pickup is placed there. Gravity's change to velocity within that step shifts the
		// player far less than the boxes' half-sizes.
		GameObject.Find(name).transform.position = At("Character") + (Vector3)Body.velocity * Time.deltaTime;
		Play("wait 1");
	}

	[Fact]
	public void BootLoadsTheMenuAndKeepsMusicAndClickSound() {
		Assert.Equal("Menu", Scene);
		Assert.Null(GameObject.Find("Boot"));
		GameObject music = GameObject.Find("Music"), click = GameObject.Find("ClickSound");
		// A press is one frame, and the load it asks for runs at that frame's end, so the scene
		// has already changed with no wait.
		Play("press Canvas StartGame");
		Assert.Equal("Game", Scene);
		Assert.Same(music, GameObject.Find("Music"));
		Assert.Same(click, GameObject.Find("ClickSound"));
	}

	[Fact]
	public void MenuButtonsLoadTheirScenesAndEscapeQuitsOnlyFromAMenu() {
		foreach (string[] step in new[] { new[] { "press Canvas Modes", "Modes" }, new[] { "press Canvas Shop", "Shop" },
				new[] { "press Canvas Settings", "Settings" }, new[] { "press Canvas ToMenu", "Menu" },
				new[] { "press Canvas FreeMode", "FreeMode" }, new[] { "key Escape", "Menu" }, new[] { "press Canvas StartGame", "Game" } }) {
			Play(step[0]);
			Assert.Equal(step[1], Scene);
		}
		// Escape from Game goes back to Menu; only a second Escape, pressed in Menu, sets quit.
		Play("key Escape");
		Assert.Equal("Menu", Scene);
		Assert.False(Engine.quit);
		Play("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TapTurnsAndThrowsThePlayerTowardThePoint() {
		// At 80 pixels a unit, the point 400 480 lies (400 - 240) / 80 = 2 units right of the
		// camera and (480 - 400) / 80 = 1 above it.
		Play("press Canvas StartGame", "click 400 480");
		Vector3 from = At("Character"), to = At("Pointer"), right = GameObject.Find("Character").transform.right;
		double angle = Math.Atan2(to.y - from.y, to.x - from.x);
		Assert.Equal(Math.Cos(angle), right.x, 3);
		Assert.Equal(Math.Sin(angle), right.y, 3);
		Assert.Equal(1, Body.gravityScale);
		Assert.False(Player.CanShoot);
		Play("wait 1");
		// 20 is the scene's joltSpeed of 1000 times 0.02 s; y has also lost one step of gravity,
		// 9.81 × 0.02 ≈ 0.196.
		Assert.Equal(right.x * 20, Body.velocity.x, 3);
		Assert.Equal(right.y * 20 - 9.81 * Time.deltaTime, Body.velocity.y, 3);
	}

	[Fact]
	public void NoSecondLaunchInTheAirNorOnceDead() {
		// A y of 160 is (160 - 400) / 80 = 3 units below the camera's centre, a low aim toward the
		// right wall.
		Play("press Canvas StartGame", "click 400 160", "wait 2");
		float vx = Body.velocity.x;
		Play("click 100 600", "wait 1");
		Assert.Equal(vx, Body.velocity.x, 3);
		// 25 more frames bring the first launch to the wall before the death, and a tap after the
		// death leaves the player still.
		Play("wait 25");
		Die();
		Assert.True(Player.CanShoot);
		Play("click 100 600", "wait 1");
		Assert.Equal(0, Body.velocity.x);
	}

	[Fact]
	public void TouchingAWallStopsThePlayerAndLetsItShootAgain() {
		Play("press Canvas StartGame");
		Land();
		// The right wall's box is touched once x passes 2.5 - 0.75 = 1.75.
		Assert.True(At("Character").x > 1.5);
		Assert.Equal(new Vector2(0, 0), Body.velocity);
		Assert.Equal(0, Body.gravityScale);
		Assert.True(Player.CanShoot);
	}

	[Fact]
	public void LiveScoreShowsTheHeightUntilDeath() {
		Play("press Canvas StartGame");
		Land();
		Assert.Equal("Score: " + (int)At("Character").y, Text("LiveScore"));
		// A y of 800 is the top of the screen, 5 units above the camera.
		Play("click 400 800", "wait 5");
		Die();
		string score = Text("LiveScore");
		Play("wait 50");
		Assert.Equal(score, Text("LiveScore"));
	}

	[Fact]
	public void DeathPaysTheScoreRaisesTheHighscoreAndShowsTheDeadPanel() {
		PlayerPrefs.SetInt("Money", 10);
		Play("press Canvas StartGame");
		Land();
		int score = (int)At("Character").y;
		// print writes to Console, so its output is captured only around Die.
		TextWriter stdout = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		Die();
		Console.SetOut(stdout);
		Assert.True(Player.isDead);
		Assert.Equal("dead", printed.ToString().Trim());
		Assert.Equal(10 + score, PlayerPrefs.GetInt("Money"));
		Assert.Equal(score, PlayerPrefs.GetInt("Highscore"));
		Assert.Equal("" + score, Text("Score"));
		Assert.Equal("Highscore: " + score, Text("Highscore"));
		Assert.NotNull(GameObject.Find("DeadPanel"));
		Assert.Null(GameObject.Find("MainPanel"));
		Assert.True(Audio("Character").isPlaying);
	}

	[Fact]
	public void HighscoreIsRaisedOnlyWhenBeatenAndKeptApartInFreeModeWhileMoneyAddsUp() {
		// The preset 50 is expected to survive this run's single landing.
		PlayerPrefs.SetInt("Highscore", 50);
		Play("press Canvas StartGame");
		Land();
		Die();
		int first = Player.score;
		Assert.Equal(50, PlayerPrefs.GetInt("Highscore"));
		Assert.Equal("Highscore: 50", Text("Highscore"));
		// Menu is sent to the character's scripts; FreeMode then keeps its own highscore key.
		Play("press Character Menu", "press Canvas FreeMode");
		Land();
		Die();
		Assert.Equal(Player.score, PlayerPrefs.GetInt("FreeModeHighscore"));
		Assert.Equal("Highscore: " + Player.score, Text("Highscore"));
		Assert.Equal(50, PlayerPrefs.GetInt("Highscore"));
		// Money is the sum of both runs' scores, since nothing was preset this time.
		Assert.Equal(first + Player.score, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void RestartReloadsTheLoadedSceneAndMenuLeavesIt() {
		// The point 240 0 aims straight down from the camera's centre at y 5, toward the
		// Death-tagged floor.
		Play("press Canvas FreeMode", "click 240 0", "wait 10");
		Assert.True(Player.isDead);
		Play("press Character RestartGame");
		Assert.Equal("FreeMode", Scene);
		Assert.False(Player.isDead);
		// y 1 is where the scene places the character, so this shows the reload rebuilt it.
		Assert.Equal(1, At("Character").y);
		Play("press Character Menu");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void TaggedPickupsGiveTheirPowersForTheirTime() {
		// One frame comes first so the new scripts have run Start before the touches.
		Play("press Canvas StartGame", "wait 1");
		Touch("SpeedBoost");
		Touch("ZeroG");
		Assert.Null(GameObject.Find("SpeedBoost"));
		Assert.Null(GameObject.Find("ZeroG"));
		Play("click 400 480");
		Vector3 right = GameObject.Find("Character").transform.right;
		Play("wait 1");
		Assert.Equal(0, Body.gravityScale);
		// 40 is twice the plain launch speed of 20, while SpeedBoost is on.
		Assert.Equal(right.x * 40, Body.velocity.x, 3);
		Assert.False(Player.CanShoot);
		Touch("DoubleJump");
		Assert.True(Player.CanShoot);
		// 250 frames are 5 s, the player's ZeroGTime and SpeedBoostTime, after which joltSpeed is
		// back to 1000.
		Play("wait 250");
		Assert.Equal(1000, Player.joltSpeed);
		Play("click 100 600");
		Assert.Equal(1, Body.gravityScale);
	}

	[Fact]
	public void PowerupsApplyTheirEffectForPowerupTimeThenGo() {
		Play("press Canvas StartGame", "click 400 160");
		GameObject zeroG = Spawn(1), doubleJump = Spawn(2), boost = Spawn(3);
		Play("wait 1");
		Assert.Equal(0, Body.gravityScale);
		Assert.Equal(1300, Player.joltSpeed, 3);
		Assert.True(Player.CanShoot);
		Assert.NotNull(GameObject.Find("ZG"));
		Assert.NotNull(GameObject.Find("SB"));
		Assert.False(zeroG.GetComponent<SpriteRenderer>().enabled || zeroG.GetComponent<BoxCollider2D>().enabled);
		Assert.DoesNotContain(doubleJump, Engine.objects);
		// Together with the first frame, 1 + 20 + 230 = 251 frames pass, just beyond PowerupTime's
		// 5 s of 250 frames.
		Play("wait 20");
		Vector3 landed = At("Character");
		Play("wait 230");
		Assert.Equal(0, Body.gravityScale);
		Assert.Equal(landed, At("Character"));
		Assert.Equal(1000, Player.joltSpeed, 3);
		Assert.Null(GameObject.Find("ZG"));
		Assert.Null(GameObject.Find("SB"));
		Assert.DoesNotContain(zeroG, Engine.objects);
		Assert.DoesNotContain(boost, Engine.objects);
		Play("click 100 160");
		// Instantiate has already sent Awake, but Start waits for the next frame, so the 0.1 s
		// value (5 frames) is set before the copy starts.
		Spawn(1).GetComponent<Powerup>().PowerupTime = 0.1f;
		Play("wait 1");
		Assert.Equal(0, Body.gravityScale);
		Play("wait 5");
		Assert.Equal(1, Body.gravityScale);
	}

	[Fact]
	public void CameraScrollsFasterAsTimeGoesOnAndStopsOnDeath() {
		Play("press Canvas StartGame", "wait 10");
		float start = At("Main Camera").y;
		Play("wait 50");
		float early = At("Main Camera").y - start;
		Play("wait 200");
		start = At("Main Camera").y;
		Play("wait 50");
		Assert.True(early > 0);
		// The same 50 frames, taken 250 frames later, must cover more height.
		Assert.True(At("Main Camera").y - start > early);
		Die();
		start = At("Main Camera").y;
		Play("wait 50");
		Assert.Equal(start, At("Main Camera").y);
	}

	[Fact]
	public void FreeModeCameraEasesToTheHeightOfTheLastLanding() {
		// FreeMode has no CamMover; after 100 frames the camera sits at the character's starting
		// height of 1.
		Play("press Canvas FreeMode", "wait 100");
		Assert.Equal(1, At("Main Camera").y, 2);
		Play("click 400 480", "wait 25");
		Play("wait 100");
		Assert.Equal(At("Character").y, At("Main Camera").y, 2);
		Assert.Equal(-10, At("Main Camera").z);
	}

	[Fact]
	public void SpawnerFollowsTheCamera() {
		Play("press Canvas StartGame", "wait 30");
		// The spawner takes the camera's height, at x 0 and z -1.
		Assert.Equal(new Vector3(0, At("Main Camera").y, -1), At("Spawner"));
	}

	[Fact]
	public void SpawnerDropsHazardsAndPickupsAboveItUntilThePlayerDies() {
		string[] prefabs = { "KillObject(Clone)", "ZeroGPickup(Clone)", "DoubleJumpPickup(Clone)", "SpeedBoostPickup(Clone)" };
		// waitTime of 2 s is 100 frames, so the first clone comes on frame 101.
		Play("press Canvas StartGame", "wait 100");
		Assert.Empty(Clones);
		Play("wait 1");
		Vector3 offset = Assert.Single(Clones).transform.position - At("Spawner");
		Assert.InRange(offset.x, -2, 2);
		// Clones appear 6 to 10 units above the spawner and within 2 of its x, at z 0, since the
		// spawner sits at z -1.
		Assert.InRange(offset.y, 6, 10);
		Assert.Equal(1, offset.z);
		Play("wait 200");
		// spawnTime of 2 s adds one clone every 100 frames, so frames 101, 201 and 301 give 3.
		Assert.Equal(3, Clones.Count);
		Assert.All(Clones, c => Assert.Contains(c.name, prefabs));
		Die();
		int count = Clones.Count;
		Play("wait 300");
		Assert.Equal(count, Clones.Count);
	}

	[Fact]
	public void OnlyKillObjectsSpawnsOnlyTheFirstPrefab() {
		Play("press Canvas FreeMode", "wait 700");
		// One clone every 100 frames from frame 101 to frame 601 gives 6 within 700 frames.
		Assert.Equal(6, Clones.Count);
		Assert.All(Clones, c => Assert.Equal("KillObject(Clone)", c.name));
	}

	[Fact]
	public void MusicPlaysRandomSongsNeverTheSameTwiceInARowAndMutesWithItsToggle() {
		AudioSource music = Audio("Music");
		// No song has begun within 45 frames, which is 0.9 s.
		Play("wait 45");
		Assert.False(music.isPlaying);
		List<string> songs = new List<string>();
		bool playing = false;
		for (int i = 0; i < 2000; i++) {
			Play("wait 1");
			// Each change from silent to playing counts as one song.
			if (music.isPlaying && !playing)
				songs.Add(music.clip.name);
			playing = music.isPlaying;
		}
		Assert.Equal(10, songs.Count);
		for (int i = 1; i < songs.Count; i++)
			Assert.NotEqual(songs[i - 1], songs[i]);
		Play("toggle MusicToggle");
		Assert.True(music.mute);
		Play("toggle MusicToggle");
		Assert.False(music.mute);
	}

	[Fact]
	public void ClickSoundsOnlyWhenTheTapLaunchesAndMutesWithTheSfxToggle() {
		AudioSource click = Audio("ClickSound");
		Play("press Canvas StartGame", "click 400 160");
		Assert.True(click.isPlaying);
		// 7 frames, or 0.14 s, outlast the 0.1 s click, and the tap in the air does not play it
		// again.
		Play("wait 7", "click 100 600");
		Assert.False(click.isPlaying);
		Play("toggle SfxToggle");
		Assert.True(click.mute);
		Assert.True(Audio("Character").mute);
	}

	[Fact]
	public void TogglesStartFromTheirKeyAndWriteItBack() {
		// Music has no key yet, so GetInt gives 0 for it.
		PlayerPrefs.SetInt("Sfx", 1);
		Play("press Canvas Settings", "wait 1");
		Assert.True(IsOn("SfxToggle"));
		Assert.False(IsOn("MusicToggle"));
		Play("toggle MusicToggle", "toggle SfxToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sfx"));
		Play("press Canvas ToMenu", "wait 1");
		Assert.True(IsOn("MusicToggle"));
		Assert.False(IsOn("SfxToggle"));
	}

	[Fact]
	public void PointerStandsAtTheWorldPointUnderIt() {
		Play("press Canvas StartGame", "click 100 200");
		Vector3 camera = At("Main Camera");
		// The click sits (100 - 240) / 80 = -1.75 and (200 - 400) / 80 = -2.5 from the camera; its
		// z is the camera's -10 plus the click's 0.
		Assert.Equal(new Vector3(camera.x - 1.75f, camera.y - 2.5f, -10), At("Pointer"));
	}
}
