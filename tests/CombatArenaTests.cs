/*
 * Exercises the arena mode through the Host harness. Each test's constructor points the game's web
 * requests at its own local ScoreServer. It also registers a builder that makes the arena menu or
 * an arena whenever Host loads a level of that name, and prepares the SparkoBotR prefab that the
 * waves are cloned from. The tests load levels, clear waves by moving the hero's weapon trigger
 * onto the spawn point, kill the hero, post scores to the leaderboard component, and read back the
 * drawn GUI or the record file. Dispose has to run so the server address is cleared from the
 * process environment.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J33: the Combat Arena (ArenaMenu, WaveManager, CombatArenaGUI, CombatArenaMarker,
// CombatArenaHighScore), and J34: its online leaderboard (FacebookManager), against the score
// server's stand-in started on a free loopback port, as the README starts it.
public abstract class ArenaTest : HostTest, IDisposable
{
	/// <summary>
	/// Each test instance gets its own server on a free port. The constructor hands its Url to the
	/// game, and Dispose stops it. Tests that dispose it early make every later request fail.
	/// </summary>
	protected ScoreServer server = ScoreServer.OnFreePort();
	/// <summary>
	/// These are table keys indexed by zero-based arena number, so PostScore with arena 1 fills the
	/// table that the "Arena 2&gt;" page shows.
	/// </summary>
	static readonly string[] tables = { "06f63acd58", "faa805c947", "20e512758f", "c29c3ee021" };

	protected ArenaTest ()
	{
		// This is set before any level loads so the game's first requests already reach this
		// server.
		Environment.SetEnvironmentVariable("UNITY_WWW_SERVER", server.Url);
		// A fresh four-slot array replaces the static records, so an earlier test's arena progress
		// does not carry into this one.
		CombatArenaHighScore.arenas = new CombatArenaHighScore.CombatArenaHighScoreData[4];
		// Host calls this builder with the level name on each load. "ArenaMenu" is tested first
		// because it also starts with "Arena". Every other "Arena..." name, such as Arena1 or
		// Arena2, gets an arena, and any other name builds nothing.
		Host.BuildLevel = name => { if (name == "ArenaMenu") ArenaMenuLevel(); else if (name.StartsWith("Arena")) ArenaLevel(); };
		// This is the prefab the wave manager clones when spawnSparko is set. The Enemy tag and
		// collider let the weapon trigger hit its clones, and the low health lets one KillWave
		// pass clear a wave, as the wave counts in the tests show.
		GameObject sparko = Host.NewPrefab("SparkoBotR");
		sparko.tag = "Enemy";
		sparko.AddComponent<BoxCollider>();
		sparko.AddComponent<AudioSource>();
		EnemyDamage damage = sparko.AddComponent<EnemyDamage>();
		damage.Health = 2;
		// Both sound fields share one empty array, so the clones have no damage or death clip.
		damage.damageSound = damage.dieSound = new AudioClip[0];
	}

	/// <summary>
	/// The class lists IDisposable again, so disposing through the interface, as xUnit does,
	/// reaches this method even though it hides HostTest.Dispose with new. The order is: clear the
	/// address, stop the server, then run the base teardown.
	/// </summary>
	public new void Dispose ()
	{
		Environment.SetEnvironmentVariable("UNITY_WWW_SERVER", null);
		server.Dispose();
		base.Dispose();
	}

	/// <summary>
	/// The texture names double as handles: Host.Find, Host.Click and Drawn checks look items up by
	/// these names.
	/// </summary>
	static Texture2D Tex (string name) { return new Texture2D(4, 4) { name = name }; }

	static void ArenaMenuLevel ()
	{
		GameObject menu = new GameObject("ArenaMenu");
		ArenaMenu arenaMenu = menu.AddComponent<ArenaMenu>();
		arenaMenu.arena1Tex = Tex("arena1");
		arenaMenu.arena2Tex = Tex("arena2");
		arenaMenu.arena3Tex = Tex("arena3");
		arenaMenu.arena4Tex = Tex("arena4");
		arenaMenu.star = Tex("star");
		// The menu's leaderboard component fetches the four tables when the level loads;
		// OpenArenaMenu waits for those replies.
		menu.AddComponent<FacebookManager>();
	}

	// An arena: the camera marks it, the hero (with its weapon, swinging) stands away from the one
	// spawn point, and the wave manager spawns sparko bots.
	static void ArenaLevel ()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CombatArenaMarker>();

		GameObject hero = new GameObject("Ku");
		hero.tag = "Hero";
		hero.AddComponent<AudioSource>();
		hero.AddComponent<TrailRenderer>();
		// The Hero script is added disabled so its per-frame code does not run. The hero stays at
		// the origin, 10 units from the spawn point at (10, 0, 0).
		hero.AddComponent<Hero>().enabled = false;
		hero.AddComponent<HeroHealth>().damageSound = new[] { new AudioClip("ouch", 0.3f) };
		GameObject weapon = new GameObject("Weapon");
		weapon.tag = "HeroWeapon";
		weapon.transform.parent = hero.transform;
		weapon.AddComponent<BoxCollider>().isTrigger = true;
		// This weapon is a trigger child of the hero with Attacking set. KillWave moves it onto
		// the spawn point to hit whatever stands there.
		weapon.AddComponent<HeroWeapon>().Attacking = true;

		GameObject spawn = new GameObject("SpawnPoint");
		spawn.tag = "SpawnPoint";
		spawn.transform.position = new Vector3(10, 0, 0);
		new GameObject("Sparks").AddComponent<ParticleSystem>().transform.parent = spawn.transform;

		GameObject manager = new GameObject("WaveManager");
		// Only sparko bots are enabled, so every wave is cloned from the constructor's SparkoBotR
		// prefab unless a test turns other kinds on.
		manager.AddComponent<WaveManager>().spawnSparko = true;
		CombatArenaGUI gui = manager.AddComponent<CombatArenaGUI>();
		gui.openMenu = Tex("openMenu");
		gui.closeMenu = Tex("closeMenu");
		gui.combatArenaUnlocked = Tex("unlocked");
		// The GUI and leaderboard share this object with the wave manager. Waves, ArenaGUI and
		// PostScore all find it by the name "WaveManager".
		manager.AddComponent<FacebookManager>();
	}

	/// <summary>
	/// These look the object up again on every access, so after a reload or restart they return the
	/// new level's components.
	/// </summary>
	protected static WaveManager Waves { get { return GameObject.Find("WaveManager").GetComponent<WaveManager>(); } }
	protected static CombatArenaGUI ArenaGUI { get { return GameObject.Find("WaveManager").GetComponent<CombatArenaGUI>(); } }

	// Opens the arena menu and waits until its four tables have come back.
	protected static void OpenArenaMenu ()
	{
		Host.LoadLevel("ArenaMenu");
		// Half a second of game time lets the menu's requests to the local server come back.
		Wait(0.5f);
	}

	// Steps frames for the given time, waiting for the web requests that it sends.
	protected static void Wait (float seconds)
	{
		// The end time is absolute game time. The 1e-4 slack keeps float rounding in the summed
		// frame times from adding one extra frame, for example when 0.5 s of steps sums to
		// 0.49999.
		float end = Time.time + seconds;
		Host.StepUntil(() => Time.time >= end - 1e-4f);
	}

	// The hero swings through the spawn point, killing the wave standing there, and steps back
	// while the next wave spawns.
	protected static void KillWave ()
	{
		// All of a wave spawns at the spawn point, as the first test checks, so one step with the
		// weapon there hits the whole wave.
		Transform weapon = GameObject.Find("Weapon").transform;
		weapon.position = GameObject.FindWithTag("SpawnPoint").transform.position;
		Host.Step();
		// The weapon is moved back to the origin before the next wave spawns, so the new wave is
		// not hit at once. The two further steps let the manager move on; each call raises
		// currentWave by one.
		weapon.position = Vector3.zero;
		Host.Step(2);
	}

	// An enemy's blow that takes all the hero's health.
	protected static void HeroKilled ()
	{
		// The damage equals the hero's whole current health, which takes it to zero. The one step
		// lets the game over screen draw.
		GameObject.FindWithTag("Hero").BroadcastMessage("TakeDamage", HealthLevel.kuHealth);
		Host.Step();
	}

	protected static void PostScore (string name, int score, int arena)
	{
		// The message carries the name, the score as text, and the table key for the zero-based
		// arena index, the same shape the game's submit uses.
		GameObject.Find("WaveManager").BroadcastMessage("postScore", new[] { name, score.ToString(), tables[arena] });
	}

	protected static bool Drawn (string text) { return Host.Drawn.Any(r => r.text == text); }

	// The rows of the score table shown, the labels under its title: rank, name and score.
	protected static string[] Rows ()
	{
		// This skips every record up to the "High Scores Arena" title, drops the title, and keeps
		// the label texts. Each entry gives three labels (rank, name, score), so ten entries give
		// 30 rows. With no title drawn, SkipWhile skips everything and the result is empty.
		return Host.Drawn.SkipWhile(r => r.text == null || !r.text.StartsWith("High Scores Arena")).Skip(1)
			.Where(r => r.kind == "label").Select(r => r.text).ToArray();
	}

	protected string ArenaFile { get { return Path.Combine(Application.persistentDataPath, CombatArenaHighScore.CombatArenaFilename); } }

	protected static void WriteArenaFile (string path, params object[] values)
	{
		// BinaryWriter writes a bool as one byte and an int as four. Any other value type fails
		// the int cast. Passing fewer than twelve values writes a short file with only the first
		// arenas.
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			foreach (object v in values)
				if (v is bool) w.Write((bool)v); else w.Write((int)v);
	}

	protected object[] ReadArenaFile ()
	{
		// ToArray runs inside the using, so all twelve reads happen before the reader closes. A
		// file shorter than four records makes ReadBoolean or ReadInt32 throw at the end of the
		// stream.
		using (BinaryReader r = new BinaryReader(File.OpenRead(ArenaFile)))
			return Enumerable.Range(0, 4).SelectMany(i => new object[] { r.ReadBoolean(), r.ReadInt32(), r.ReadInt32() }).ToArray();
	}
}

public class CombatArenaTests : ArenaTest
{
	[Fact]
	public void ClearingTenWavesOfTheFirstArenaKeepsTheRecordAndUnlocksTheSecond ()
	{
		OpenArenaMenu();
		// With no record yet, only the first arena is enabled.
		Assert.False(Host.Find("arena2").enabled);
		Assert.True(Host.Click("arena1"));
		Assert.Equal("Arena1", Application.loadedLevelName);

		// The first step spawns wave 2, which holds two enemies; each wave n holds n enemies.
		Host.Step();
		Vector3 spawn = GameObject.FindWithTag("SpawnPoint").transform.position;
		for (int wave = 2; wave <= 10; wave++)
		{
			Assert.Equal(wave, Waves.currentWave);
			Assert.Equal(wave, Waves.enemies.Count);
			Assert.All(Waves.enemies, e => Assert.Equal(spawn, e.transform.position));
			KillWave();
		}
		Assert.Equal(11, Waves.currentWave);
		// Waves 2 to 10 hold 2+3+...+10 = 54 enemies at 20 points each, so the total is 1080.
		Assert.Equal(54 * 20, Waves.highScore);
		Assert.Contains(Host.Drawn, r => r.texture != null && r.texture.name == "unlocked");
		// The first record holds true, the score 1080 and the last wave cleared, 10. The second
		// arena's record is still false, 0, 0, yet the menu enables it because arena 1's flag is
		// set.
		Assert.Equal(new object[] { true, 1080, 10, false, 0, 0 }, ReadArenaFile().Take(6));

		// The score, best score and wave labels are checked after 4.5 s of run time.
		Host.Run(4.5f);
		Assert.True(Drawn("High Score 1080") && Drawn("Best High Score 1080") && Drawn("Wave 11"));
		Host.Press(KeyCode.Escape);
		Assert.True(IsPaused.isPaused);
		Assert.True(Drawn("Restart") && Drawn("Main Menu"));
		Host.Click("Arena Menu");
		Assert.Equal("ArenaMenu", Application.loadedLevelName);
		Assert.False(IsPaused.isPaused);

		Wait(0.5f);
		Assert.False(Host.Find("arena3").enabled);
		Host.Click("arena2");
		Assert.Equal("Arena2", Application.loadedLevelName);
		Host.Step();
		// currentArena is zero-based, so the level Arena2 is arena 1.
		Assert.Equal(1, Waves.currentArena);
		Host.Press(KeyCode.Escape);
		Host.Click("Restart");
		// Restart reloads the same arena rather than going back to the menu.
		Assert.Equal(new[] { "ArenaMenu", "Arena1", "ArenaMenu", "Arena2", "Arena2" }, Host.LoadedLevels);
		Host.Step(2);
		Assert.Equal(2, Waves.currentWave);

		HeroKilled();
		// The hero died at wave 2 before killing anything, so the game over screen shows score 0
		// and offers a name field and Submit but no Main Menu button.
		Assert.True(Drawn("GAME OVER") && Drawn("Score: 0  Wave: 2") && Drawn("Submit"));
		Assert.Contains(Host.Drawn, r => r.kind == "textfield" && r.text == "Enter your name");
		Assert.Null(Host.Find("Main Menu"));
		Assert.DoesNotContain(Host.Errors, e => e is Exception);
	}

	/// <summary>
	/// The stick is held for one frame and then released for one frame, so the menu sees one push
	/// followed by a return to centre.
	/// </summary>
	static void Push (string axis, float value)
	{
		Host.SetAxis(axis, value);
		Host.Step();
		Host.SetAxis(axis, 0);
		Host.Step();
	}

	[Fact]
	public void ThePadReachesOnlyUnlockedArenasAndWorksThePauseMenu ()
	{
		Host.SetJoysticks("pad");
		OpenArenaMenu();
		// Only the first arena is unlocked, so two pushes pass the locked arenas and land on the
		// item that loads StartMenu.
		Push("Horizontal", 1);
		Push("Horizontal", 1);
		Host.Press(KeyCode.Joystick1Button0);
		Assert.Equal("StartMenu", Application.loadedLevelName);

		OpenArenaMenu();
		Push("Horizontal", 1);
		Host.Press(KeyCode.Joystick1Button0);
		Assert.Equal("Arena1", Application.loadedLevelName);
		Host.Step();
		Host.Press(KeyCode.Joystick1Button7);
		Assert.True(Drawn("Arena Menu") && IsPaused.isPaused);
		// Two downward pushes in the pause menu select "Arena Menu".
		Push("Vertical", -1);
		Push("Vertical", -1);
		Host.Press(KeyCode.Joystick1Button0);
		Assert.Equal("ArenaMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AHeldStickMovesTheSelectionOneStepAndScoresNotYetInShowAnEmptyTable ()
	{
		// With the server gone, the table requests fail. The menu still draws the first table's
		// title with no rows and throws no exception.
		server.Dispose();
		Host.SetJoysticks("pad");
		OpenArenaMenu();
		Host.SetAxis("Horizontal", 1);
		Host.Step(2);
		// Two frames of a held stick move the index from 0 to only 1.
		Assert.Equal(1, GameObject.Find("ArenaMenu").GetComponent<ArenaMenu>().controllerIndex);
		Host.SetAxis("Horizontal", 0);
		Host.Click("High Scores");
		Assert.True(Drawn("High Scores Arena 1"));
		Assert.Empty(Rows());
		Assert.DoesNotContain(Host.Errors, e => e is Exception);
	}

	[Fact]
	public void EscapeOrStartOnTheGameOverScreenKeepsItUp ()
	{
		Host.LoadLevel("Arena1");
		Host.Step(2);
		HeroKilled();
		// Neither key closes the game over screen or lifts the pause.
		foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Joystick1Button7 })
		{
			Host.Press(key);
			Assert.True(Drawn("GAME OVER") && IsPaused.isPaused);
		}
	}

	// Plus-one helikins come up among the sparko bots, and a wave whose budget leaves a rest that
	// no enabled enemy fits is spawned without it.
	[Fact]
	public void EveryEnabledEnemyCanSpawnAndAnUnspendableRestEndsTheWave ()
	{
		Host.SeedRandom(1);
		Host.NewPrefab("HelikinRPlus1");
		Host.LoadLevel("Arena1");
		Waves.spawnPlus1Helikin = true;
		// currentWave is set before the first step, so the first wave spawned is wave 20.
		Waves.currentWave = 20;
		Host.Step();
		Assert.Contains(Waves.enemies, e => e.name.StartsWith("HelikinRPlus1"));

		Host.LoadLevel("Arena1");
		Waves.spawnSparko = false;
		Waves.spawnPlus1Helikin = true;
		Waves.currentWave = 4;
		Host.Step();
		Assert.Single(Waves.enemies);
	}

	[Fact]
	public void TheRecordFileKeepsEachArenasBestScoreAndUnlocksTheNextAndTheDebugResetClearsIt ()
	{
		// Records: arena 1 has 5000 at wave 9, arena 2 has 300 at wave 4, and arenas 3 and 4 are
		// locked. A set flag enables the next arena, so arena 3 opens but arena 4 does not.
		WriteArenaFile(ArenaFile, true, 5000, 9, true, 300, 4, false, 0, 0, false, 0, 0);
		OpenArenaMenu();
		Assert.True(Host.Find("arena3").enabled);
		Assert.False(Host.Find("arena4").enabled);

		Host.Click("arena2");
		Host.Step();
		for (int wave = 2; wave <= 5; wave++) KillWave();
		// Killing waves 2 to 5 gives 14 enemies, 280 points. That is below the best of 300, so the
		// file keeps 300 at wave 4.
		Assert.Equal(280, Waves.highScore);
		Assert.True(Drawn("Best High Score 300"));
		Assert.Equal(new object[] { true, 300, 4 }, ReadArenaFile().Skip(3).Take(3));
		// Wave 6 adds 120 points for 400. That beats 300, so only the second record changes, to
		// true, 400, 6.
		KillWave();
		Assert.True(Drawn("Best High Score 400"));
		Assert.Equal(new object[] { true, 5000, 9, true, 400, 6, false, 0, 0 }, ReadArenaFile().Take(9));

		Host.SetDebugBuild(true);
		OpenArenaMenu();
		// This button is only drawn in a debug build. It leaves all twelve values false or zero,
		// so only the first arena is enabled.
		Host.Click("Reset Levels");
		Assert.False(Host.Find("arena2").enabled);
		Assert.All(ReadArenaFile(), v => Assert.Contains(v, new object[] { false, 0 }));

		// This short file holds one record. The menu reads it without error and enables arena 2
		// alone.
		WriteArenaFile(ArenaFile, true, 10, 2);
		OpenArenaMenu();
		Assert.True(Host.Find("arena2").enabled);
		Assert.False(Host.Find("arena3").enabled);
		Assert.DoesNotContain(Host.Errors, e => e is Exception);
	}
}

public class OnlineScoresTests : ArenaTest
{
	[Fact]
	public void ASubmittedScoreIsShownUnderItsArenaInTheArenaMenu ()
	{
		OpenArenaMenu();
		Host.Click("arena1");
		Host.Step();
		KillWave();
		HeroKilled();
		// One cleared wave of 2 enemies at 20 points gives 40, and the hero then dies on wave 3.
		Assert.True(Drawn("Score: 40  Wave: 3"));

		Host.Type("Aoife");
		Host.Step();
		Host.Click("Submit");
		// Submission waits on the server's reply, so the test steps until the button text changes.
		Assert.True(Host.StepUntil(() => ArenaGUI.btnText == "Submitted"));
		Host.Step();
		Host.Click("Arena Menu");

		Wait(0.5f);
		Host.Click("High Scores");
		Assert.True(Drawn("High Scores Arena 1"));
		Assert.Equal(new[] { "1", "Aoife", "40" }, Rows());
		Host.Click("Arena 2>");
		// The score went to the first arena's table only.
		Assert.Empty(Rows());
		Assert.DoesNotContain(Host.Errors, e => e is Exception);
	}

	[Fact]
	public void EachTableShowsItsTenBestScoresBestFirstAndAFailedSubmitCanBeTriedAgain ()
	{
		Host.LoadLevel("Arena1");
		Host.Step();
		// Eleven scores from 100 to 1100 go to the table with index 1. The seventh name has
		// accented letters, an ampersand and angle brackets, and it must come back unchanged.
		for (int i = 1; i <= 11; i++) PostScore(i == 7 ? "Ó Sé & <Co>" : "P" + i, i * 100, 1);
		PostScore("Other", 50, 3);
		// This gives the twelve posts time to complete before the menu fetches the tables.
		Wait(0.1f);
		OpenArenaMenu();
		Host.Click("High Scores");
		Host.Click("Arena 2>");
		string[] rows = Rows();
		// Only the ten best are kept, so the 100 score drops and 10 × 3 labels remain.
		Assert.Equal(30, rows.Length);
		Assert.Equal(new[] { "1", "P11", "1100", "2", "P10", "1000" }, rows.Take(6));
		// In descending order, 700 is fifth: its rank is row 12, its name row 13 and its score row
		// 14.
		Assert.Equal(new[] { "Ó Sé & <Co>", "700" }, rows.Skip(13).Take(2));
		// The tenth entry is 200, in rows 27 to 29.
		Assert.Equal(new[] { "10", "P2", "200" }, rows.Skip(27));
		Host.Click("Arena 3>");
		Host.Click("Arena 4>");
		Assert.Equal(new[] { "1", "Other", "50" }, Rows());

		server.Dispose();
		Host.LoadLevel("Arena1");
		Host.Step(2);
		HeroKilled();
		Host.Click("Submit");
		// Submitting with an empty name sends nothing; it relabels the button instead.
		Assert.Equal("Enter a name!", ArenaGUI.btnText);
		Host.Type("Aoife");
		Host.Step();
		// The relabelled button submits now that a name is typed. With the server gone, the reply
		// fails, and the button reads "Try again" on a game over screen that stays up.
		Host.Click("Enter a name!");
		Assert.True(Host.StepUntil(() => ArenaGUI.btnText == "Try again"));
		Host.Step();
		Assert.True(Drawn("GAME OVER") && Drawn("Try again"));
	}
}
