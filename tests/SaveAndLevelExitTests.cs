/*
 * Plays the save, level-exit and death-retry flows end to end on the HostTest base. Most tests
 * call PlayableLevel.Continue, which writes a save, loads StartMenu, clicks Continue and waits for
 * the saved level; the tests then move the hero or send it messages and advance Host by frames or
 * seconds. Build and the inline builders make each level's objects by name whenever the host loads
 * that level. PlayableLevel holds the shared fixtures: the start level's GameManager, a default
 * save, the hero with camera and walk target, exits, clicks and a fault filter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J5: saving on each level's entry, loading the save into the game, and the retry after death;
// J6: level exits through the "Bridge" level, and the lifts and other loaders.
public class SaveAndLevelExitTests : HostTest
{
	const string Village = "village_residential_Beta", Training = "village_trainingGrounds_Beta";

	// The village, with an exit to the training grounds on its east side; the training grounds,
	// with an exit back; the Bridge between them. Both levels have their start markers.
	static void Build (string name)
	{
		if (name == Village || name == Training)
		{
			PlayableLevel.Hero(Vector3.zero);
			// The village exit at x=6 leads to the training grounds' West marker, and the training
			// exit leads back to the village's East marker.
			if (name == Village) PlayableLevel.Exit(new Vector3(6, 0, 0), Training, LevelLoader.ScreenStartPosition.West);
			else PlayableLevel.Exit(new Vector3(-14, 3, 0), Village, LevelLoader.ScreenStartPosition.East);
			foreach (string side in new[] { "North", "South", "East", "West" })
			{
				GameObject marker = new GameObject(side + "Start");
				marker.tag = side;
				// Each marker is tagged with its side. The West marker is at (-12,3,5), yet the
				// first test expects the hero at (-12,3,0), so only its x and y carry over; East
				// is (4,-3,0).
				marker.transform.position = side == "West" ? new Vector3(-12, 3, 5) : side == "East" ? new Vector3(4, -3, 0) : new Vector3(0, side == "North" ? 8 : -8, 0);
			}
		}
		if (name == "Bridge")
		{
			Bridge bridge = new GameObject("Bridge").AddComponent<Bridge>();
			bridge.blackScreen = new Texture2D(1, 1) { name = "bridge black" };
		}
	}

	[Fact]
	public void EnteringAnExitFadesThenGoesThroughBridgeAndPutsTheHeroOnTheMarkerFacingAway ()
	{
		PlayableLevel.Continue(PlayableLevel.Save(Village), Build);
		Hero hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>();
		// Placing the hero inside the exit's trigger is expected to disable his Hero component on
		// the next frame.
		hero.transform.position = new Vector3(6, 0, 0);
		Host.Step();
		Assert.False(hero.enabled);
		Host.Run(1.5f);
		// Halfway through the fade after 1.5 s, alpha is compared with 0.5 to one decimal place.
		Assert.Equal(0.5f, GameObject.FindGameObjectWithTag("Exit").GetComponent<FadeInOut>().fadeAlpha, 1);
		// Timeline: still in the village at 2.8 s, in Bridge by 3.1 s, and in the training grounds
		// after a further 2.1 s.
		Host.Run(1.3f);
		Assert.Equal(Village, Application.loadedLevelName);
		Host.Run(0.3f);
		Assert.Equal("Bridge", Application.loadedLevelName);
		Host.Run(2.1f);
		Assert.Equal(Training, Application.loadedLevelName);
		Host.Step();
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>();
		// The hero faces East, away from the West edge he entered by.
		Assert.Equal(new Vector3(-12, 3, 0), hero.transform.position);
		Assert.Equal(Hero.Direction.East, hero.CurrentDirection);
		// Entering the training grounds saved it as the level to load.
		Assert.Equal(Training, SaveGame.LoadSaveGame("savegame.dat").levelToLoad);
		Assert.Empty(PlayableLevel.Faults());
	}

	[Fact]
	public void HoldingThePointerOnAnExitWalksTheHeroThereAndUsesIt ()
	{
		PlayableLevel.Continue(PlayableLevel.Save(Village), Build);
		Transform exit = GameObject.FindGameObjectWithTag("Exit").transform;
		// Mouse button and Fire1 stay held while the pointer follows the exit each frame, capped
		// at 400 frames. The null check covers the frame where the village's objects are
		// destroyed, since Unity's == treats a destroyed Transform as null.
		Host.SetMouseButton(0, true);
		Host.SetButton("Fire1", true);
		for (int frame = 0; frame < 400 && Application.loadedLevelName == Village; frame++)
		{
			if (exit != null) Host.SetMousePosition(Camera.main.WorldToScreenPoint(exit.position));
			Host.Step();
		}
		Assert.Equal("Bridge", Application.loadedLevelName);
		// GameManager.levelToLoad already holds the destination while Bridge is showing.
		Assert.Equal(Training, PlayableLevel.GameManager.levelToLoad);
	}

	// The bars are the GameManager's two black strips, an eighth of the screen high.
	static Rect[] Bars ()
	{
		// 768 / 7.5 is 102.4 pixels; filtering on that height keeps only the bars among the drawn
		// textures.
		return Host.Drawn.Where(r => r.kind == "texture" && System.Math.Abs(r.rect.height - 768 / 7.5f) < 0.01f).Select(r => r.rect).ToArray();
	}

	[Fact]
	public void AReadyLiftCarriesTheHeroWhileTheCutsceneBarsSlideInThenLoadsItsLevel ()
	{
		const string room = "intro_utilityRoom_Beta";
		// Captured by the builder lambda so the test can message the lift after the level loads.
		Lift lift = null;
		PlayableLevel.Continue(PlayableLevel.Save(room), name => {
			if (name != room) { Build(name); return; }
			PlayableLevel.Hero(Vector3.zero);
			GameObject platform = new GameObject("Lift");
			platform.transform.position = new Vector3(3, 0, 0);
			platform.AddComponent<BoxCollider>().isTrigger = true;
			platform.AddComponent<AudioSource>().clip = new AudioClip("machine", 20);
			lift = platform.AddComponent<Lift>();
			lift.Destination = new GameObject("Top").transform;
			lift.Destination.position = new Vector3(3, 12, 0);
			lift.LoadOnArive = true;
			lift.LevelToLoad = Village;
		});
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		hero.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		// Before activation, standing on the lift does not parent the hero to it; he is then moved
		// off before it is readied.
		Assert.Null(hero.transform.parent);
		hero.transform.position = Vector3.zero;
		Host.Step();

		// RequireReceiver makes Unity report an error if no component handles ActivateLift.
		lift.gameObject.SendMessage("ActivateLift", true, SendMessageOptions.RequireReceiver);
		hero.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		// Once ready, stepping on the lift deactivates the hero, parents him to it and starts the
		// bars off screen, above y=-90.
		Assert.False(Hero.heroIsActive);
		Assert.Same(lift.transform, hero.transform.parent);
		Assert.True(Bars()[0].y < -90);
		Host.Run(1.5f);
		// After 1.5 s the top bar rests at y=0 and the bottom one at 768/1.15, about 667.8.
		Assert.Equal(new[] { 0f, 768 / 1.15f }, Bars().Select(r => r.y));
		Assert.True(hero.transform.position.y > 0);

		// Arrival loads the village within 600 frames. The hero lands on the East marker (4,-3,0)
		// facing West, and the bars are no longer drawn.
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == Village, 600));
		Host.Step();
		Assert.True(Hero.heroIsActive);
		Assert.Empty(Bars());
		hero = GameObject.FindGameObjectWithTag("Hero");
		Assert.Equal(new Vector3(4, -3, 0), hero.transform.position);
		Assert.Equal(Hero.Direction.West, hero.GetComponent<Hero>().CurrentDirection);
	}

	[Fact]
	public void TheOldGateLiftTurnsTheHeroToTheCameraThenCarriesHimAndLoadsItsLevel ()
	{
		const string gate = "wasteland_beginning_Beta";
		// Captured so the test can read the FadeInOut on the exit given to the lift.
		GameObject loader = null;
		PlayableLevel.Continue(PlayableLevel.Save(gate), name => {
			if (name != gate) { Build(name); return; }
			Hero hero = PlayableLevel.Hero(Vector3.zero);
			GameObject platform = new GameObject("OldGateLift");
			platform.transform.position = new Vector3(-3, 0, 0);
			platform.AddComponent<BoxCollider>().isTrigger = true;
			platform.AddComponent<AudioSource>();
			LiftOldGate lift = platform.AddComponent<LiftOldGate>();
			lift.Destination = new GameObject("Down").transform;
			lift.Destination.position = new Vector3(-3, -9, 0);
			lift.heroSprite = hero.heroSprite;
			lift.theHero = hero.transform;
			// This exit leads to the training grounds, but the test expects the village, the
			// lift's own LevelToLoad, to load.
			loader = PlayableLevel.Exit(new Vector3(-20, 0, 0), Training, LevelLoader.ScreenStartPosition.East).gameObject;
			loader.AddComponent<FadeInOut>();
			lift.loader = loader;
			lift.LoadOnArive = true;
			lift.LevelToLoad = Village;
		});
		Hero ku = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>();
		// Facing North on entry makes the turn to South at about 1.1 s observable; the sprite's
		// Depth component is disabled during the ride.
		ku.CurrentDirection = Hero.Direction.North;
		ku.transform.position = new Vector3(-3, 0, 0);
		Host.Step();
		Assert.False(Hero.heroIsActive);
		Assert.False(ku.heroSprite.GetComponent<Depth>().enabled);
		Host.Run(1.1f);
		Assert.Equal(Hero.Direction.South, ku.CurrentDirection);
		Host.Run(2);
		// At about 3.1 s the hero is at z=128 and still parented to the lift.
		Assert.Equal(128, ku.transform.position.z);
		Assert.Equal("OldGateLift", ku.transform.parent.name);
		Host.Run(2);
		// At about 5.1 s the loader's FadeInOut reports fadeIn false.
		Assert.False(loader.GetComponent<FadeInOut>().fadeIn);

		Assert.True(Host.StepUntil(() => Application.loadedLevelName == Village, 300));
		Host.Step();
		Assert.Equal(new Vector3(4, -3, 0), GameObject.FindGameObjectWithTag("Hero").transform.position);
	}

	[Fact]
	public void ALoaderTakesAnythingThatEntersItAndATransitionLoadsOnceItArrives ()
	{
		// Uses Host directly without PlayableLevel, so no GameManager or hero exists in these
		// levels.
		Host.BuildLevel = name => {
			if (name == "wasteland_deadEnd_Beta")
			{
				GameObject trigger = new GameObject("Loader");
				trigger.AddComponent<BoxCollider>().isTrigger = true;
				trigger.AddComponent<Loader>().LeveltoLoad = "dungeon_entrance";
			}
			if (name == "dungeon_entrance")
			{
				Transition_Scene ride = new GameObject("Balloon").AddComponent<Transition_Scene>();
				ride.Destination = new GameObject("Landing").transform;
				ride.Destination.position = new Vector3(8, 0, 0);
				ride.fadeInTime = 2;
				ride.fadeOutTime = 2;
				ride.LoadOnArive = true;
				ride.LevelToLoad = "dungeon_entrance_Beta";
			}
		};
		Host.LoadLevel("wasteland_deadEnd_Beta");
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<BoxCollider>().transform.position = new Vector3(3, 0, 0);
		// The crate's default one-unit box at x=3 does not reach the loader's box at the origin,
		// so two frames load nothing. At x=0.5 the two boxes overlap.
		Host.Step(2);
		Assert.Equal("wasteland_deadEnd_Beta", Application.loadedLevelName);
		crate.transform.position = new Vector3(0.5f, 0, 0);
		Host.Step();
		Assert.Equal("dungeon_entrance", Application.loadedLevelName);

		Host.Run(1);
		// One second into a 2 s fade-in, the only drawn item is expected at alpha 0.5.
		Assert.Equal(0.5f, Host.Drawn.Single().color.a, 2);
		// The ride's own load happens between 3 s and 3.1 s after the entrance loaded.
		Host.Run(2);
		Assert.Equal("dungeon_entrance", Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("dungeon_entrance_Beta", Application.loadedLevelName);
	}

	[Fact]
	public void ATransitionFadesBackToBlackAfterNineSeconds ()
	{
		Transition_Scene ride = new GameObject("Balloon").AddComponent<Transition_Scene>();
		// Destination is the ride's own transform and LoadOnArive stays unset. Alpha is 0 at 8.9 s
		// and back at 1 by 11.1 s, a fade-out of about 2 s starting near 9 s.
		ride.Destination = ride.transform;
		ride.fadeInTime = 2;
		ride.fadeOutTime = 2;
		Host.Run(8.9f);
		Assert.Equal(0, ride.alphaFadeValue);
		Host.Run(2.2f);
		Assert.Equal(1, ride.alphaFadeValue);
	}

	[Fact]
	public void ContinuingLoadsTheSaveIntoTheGameAndTheNextLevelsEntrySavesItBack ()
	{
		SaveGame.SaveGameData save = PlayableLevel.Save(Village);
		save.CropQuest = SaveGame.QuestStages.InProgress;
		save.Golem = SaveGame.QuestStages.Completed;
		save.bestTimeInTimeTrial = 14.5;
		save.hasHurley = true;
		// Every field is given a non-default value so each one's trip into the game's statics, and
		// back into the next save, can be checked.
		save.heartPieces = 2; save.oghamsFound = 3; save.faeryFound = 4; save.objective = 10;
		save.language = Language.Languages.Irish;
		save.health = 4; save.maxHealth = 12;
		save.fairyCirlcesFound = new List<int> { 17, 171 };
		PlayableLevel.Continue(save, Build);

		QuestManager quests = PlayableLevel.GameManager.GetComponent<QuestManager>();
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.CropQuest);
		Assert.Equal(QuestManager.QuestStages.Completed, quests.Golem);
		// The save holds a double and QuestManager a float; 14.5 is exact in both.
		Assert.Equal(14.5f, quests.bestTimeInTimeTrial);
		Assert.True(Inventory.hasHurley && !Inventory.hasSword);
		Assert.Equal(new[] { 2, 3, 4, 10 }, new[] { Inventory.heartPieces, Inventory.oghamsFound, Inventory.faeryFound, Inventory.objectiveNo });
		// The objective text comes out in Irish because the save's language is Irish.
		Assert.Equal("Tabhair an sú ar ais ón ngleann.", Inventory.objective);
		Assert.Equal(Language.Languages.Irish, Language.theLanguage);
		Assert.Equal(new[] { 4, 12 }, new[] { HealthLevel.kuHealth, HealthLevel.maxHealth });
		Assert.Equal(new List<int> { 17, 171 }, FairyCircle.circlesFound);

		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		// Gaining the sword and losing one heart before leaving checks that the next save takes
		// the live values: health 4 - 1 = 3, with the sword now true.
		hero.SendMessage("equipSword", null, SendMessageOptions.RequireReceiver);
		hero.SendMessage("TakeDamage", 1, SendMessageOptions.RequireReceiver);
		hero.transform.position = new Vector3(6, 0, 0);
		// 5.5 s covers the fade, Bridge and arrival, which took about 5.2 s in the first exit
		// test.
		Host.Run(5.5f);
		Assert.Equal(Training, Application.loadedLevelName);
		SaveGame.SaveGameData back = SaveGame.LoadSaveGame("savegame.dat");
		Assert.Equal(Training, back.levelToLoad);
		Assert.Equal(SaveGame.QuestStages.InProgress, back.CropQuest);
		Assert.Equal(14.5, back.bestTimeInTimeTrial);
		Assert.True(back.hasSword && back.hasHurley);
		Assert.Equal(new[] { 2, 3, 4, 10, 3, 12 }, new[] { back.heartPieces, back.oghamsFound, back.faeryFound, back.objective, back.health, back.maxHealth });
		Assert.Equal(Language.Languages.Irish, back.language);
		Assert.Equal(new List<int> { 17, 171 }, back.fairyCirlcesFound);
	}

	[Fact]
	public void AfterTheHeroDiesTheNextClickSavesWithFullHealthAndRestartsTheLevel ()
	{
		PlayableLevel.Continue(PlayableLevel.Save(Village), Build);
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		// 10 damage takes health from 10 to 0.
		hero.SendMessage("TakeDamage", 10, SendMessageOptions.RequireReceiver);
		Host.Step();
		Assert.False(hero.GetComponent<Hero>().enabled);
		Assert.Equal("death", hero.GetComponentInChildren<SuperSprite>().CurrentAnimationName);
		// Waits out the death countdown, which the next test shows ends between 0.5 s and 1.1 s.
		Host.Run(1.1f);

		PlayableLevel.Click(new Vector2(300, 500));
		// The click reloads the village: the last two loads are both the village. It also saves
		// health back at full, 10.
		Assert.Equal(new[] { Village, Village }, Host.LoadedLevels.Skip(Host.LoadedLevels.Count - 2));
		Assert.Equal(10, HealthLevel.kuHealth);
		Assert.Equal(10, SaveGame.LoadSaveGame("savegame.dat").health);
		hero = GameObject.FindGameObjectWithTag("Hero");
		Assert.True(hero.GetComponent<Hero>().enabled);
		Assert.Empty(PlayableLevel.Faults());
	}

	[Fact]
	public void OnlyOnceTheDeathCountdownEndsDoesInputRestartAndThePadsAttackDoesItToo ()
	{
		PlayableLevel.Continue(PlayableLevel.Save(Village), Build);
		// 12 damage leaves health at -2, as the assert below shows.
		GameObject.FindGameObjectWithTag("Hero").SendMessage("TakeDamage", 12, SendMessageOptions.RequireReceiver);
		Host.Run(0.5f);
		int loads = Host.LoadedLevels.Count;
		// A click before the countdown ends must load nothing.
		PlayableLevel.Click(new Vector2(300, 500));
		Assert.Equal(loads, Host.LoadedLevels.Count);
		Assert.Equal(-2, HealthLevel.kuHealth);
		Host.Run(0.6f);

		// With a pad named "Pad" connected, joystick button 2 together with Attack is expected to
		// restart the village at health 10.
		Host.SetJoysticks("Pad");
		Host.SetKey(KeyCode.JoystickButton2, true);
		Host.PressButton("Attack");
		Assert.Equal(loads + 1, Host.LoadedLevels.Count);
		Assert.Equal(Village, Host.LoadedLevels.Last());
		Assert.Equal(10, HealthLevel.kuHealth);
	}

	[Fact]
	public void ALevelEnteredWithoutAGameManagerSavesNothingUnlessItAddsOne ()
	{
		Host.BuildLevel = name => PlayableLevel.Exit(Vector3.zero, Training, LevelLoader.ScreenStartPosition.North);
		Host.LoadLevel(Village);
		// No save file appears under persistentDataPath.
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "savegame.dat")));
		// A level that adds its own GameManager saves into it.
		Host.BuildLevel = name => { new GameObject("AddGameManager").AddComponent<AddGameManager>(); PlayableLevel.Exit(Vector3.zero, Village, LevelLoader.ScreenStartPosition.North); };
		Host.LoadLevel(Training);
		// Entering the training grounds through its own GameManager wrote the save.
		Assert.Equal(Training, SaveGame.LoadSaveGame("savegame.dat").levelToLoad);
	}
}

// The objects of the "start" level and of a playable level, as their scenes hold them (scenes are
// not written): the GameManager, the hero with his sprite, the walk target and the main camera.
public static class PlayableLevel
{
	/// <summary>
	/// Assigned each time BuildStart runs; tests read QuestManager and levelToLoad from it after
	/// Continue.
	/// </summary>
	public static GameManager GameManager;

	// The "start" level: the GameManager (kept from here on) and the loading screen.
	public static void BuildStart ()
	{
		GameObject manager = new GameObject("GameManager");
		manager.tag = "GameManager";
		GameManager = manager.AddComponent<GameManager>();
		GameManager.errors = new List<string>();
		GameManager.blackTexture2 = new Texture2D(1, 1) { name = "black" };
		GameManager.gear1 = new Texture2D(52, 52) { name = "gear1" };
		GameManager.gear2 = new Texture2D(52, 52) { name = "gear2" };
		GameManager.logo = new Texture2D(253, 253) { name = "logo" };
		// The clip is named "win", the name the quest tests look for in Host.SoundsPlayed.
		manager.AddComponent<QuestManager>().winSound = new AudioClip("win", 1);
		new GameObject("Loading").AddComponent<StartScript>();
	}

	// A save as an earlier session leaves it, in the level.
	public static SaveGame.SaveGameData Save (string level)
	{
		// A started game in the given level, with health and max health at 10, best time 20 and no
		// fairy circles. Callers change fields before passing it to Continue.
		return new SaveGame.SaveGameData { gameStarted = true, levelToLoad = level, bestTimeInTimeTrial = 20,
			health = 10, maxHealth = 10, fairyCirlcesFound = new List<int>() };
	}

	// Continues the saved game from the main menu: Continue goes through "start" to the saved
	// level; build makes the objects of every other level that loads.
	public static void Continue (SaveGame.SaveGameData save, System.Action<string> build)
	{
		// Written before the menu loads so its Continue option has a save to read.
		SaveGame.SaveTheGame(save, "savegame.dat");
		// Replaces Host.BuildLevel, so any builder set earlier is dropped. The menu and "start"
		// are built here, and every other level goes to build.
		Host.BuildLevel = name => {
			if (name == "StartMenu") StartMenuLevel.Build();
			else if (name == "start") BuildStart();
			else build(name);
		};
		Host.LoadLevel("StartMenu");
		Host.Step();
		// Clicks the menu entry whose text ReadMenuWords gives for "Continue"; the click must hit
		// something.
		Assert.True(Host.Click(ReadMenuWords.ReadXML("Continue")));
		// 2.1 s must be enough for "start" to hand over to the saved level.
		Host.Run(2.1f);
		Assert.Equal(save.levelToLoad, Application.loadedLevelName);
	}

	// The hero at a point, facing south, with the walk target and the camera.
	public static Hero Hero (Vector3 at)
	{
		Host.NewPrefab("ArgatlamTarget").AddComponent<ParticleSystem>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		// The camera sits 10 units in front of the hero's plane, so WorldToScreenPoint maps level
		// points to clickable screen points.
		cam.transform.position = new Vector3(at.x, at.y, -10);
		cam.AddComponent<Camera>();

		GameObject heroObject = new GameObject("Hero");
		heroObject.tag = "Hero";
		heroObject.transform.position = at;
		heroObject.AddComponent<CharacterController>();
		heroObject.AddComponent<AudioSource>();
		heroObject.AddComponent<TrailRenderer>();
		heroObject.AddComponent<WalkingAudio>();
		heroObject.AddComponent<HeroHealth>().damageSound = new[] { new AudioClip("ouch", 0.5f) };
		Hero hero = heroObject.AddComponent<Hero>();
		hero.attackSound = new AudioClip[0];
		// global:: is needed because inside this class the name Hero refers to this method.
		hero.CurrentDirection = global::Hero.Direction.South;

		GameObject sprite = new GameObject("HeroSprite");
		sprite.transform.parent = heroObject.transform;
		sprite.transform.localPosition = Vector3.zero;
		// Eight idle facings plus death.
		sprite.AddComponent<SuperSprite>().animations = Animations("IdleUp", "IdleDown", "IdleLeft", "IdleRight",
			"IdleUpLeft", "IdleUpRight", "IdleDownLeft", "IdleDownRight", "death");
		sprite.AddComponent<HeroAnimation>().Hero = heroObject;
		sprite.AddComponent<Depth>();
		hero.heroSprite = sprite;

		GameObject walkTarget = new GameObject("WalkTarget");
		walkTarget.AddComponent<PackedSprite>().animations = Animations("Appear", "Idle");
		GameObject targetObject = new GameObject("Target");
		targetObject.tag = "theTarget";
		// Target stays inactive while its fields are wired, then is activated, so it wakes with
		// hero and walkTarget already set.
		targetObject.SetActive(false);
		targetObject.AddComponent<AudioSource>();
		targetObject.AddComponent<GravityGun>();
		Target target = targetObject.AddComponent<Target>();
		target.hero = heroObject;
		target.walkTarget = walkTarget;
		targetObject.SetActive(true);

		cam.AddComponent<CameraCode>().target = heroObject;
		return hero;
	}

	// A click of the mouse's left button, which is also the button Fire1.
	public static void Click (Vector2 at)
	{
		Host.SetMousePosition(at);
		Host.SetMouseButton(0, true);
		Host.SetButton("Fire1", true);
		// Presses for one frame and releases, then runs two more frames before returning.
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.SetButton("Fire1", false);
		Host.Step(2);
	}

	// A level exit: a trigger tagged Exit with its LevelLoader.
	public static LevelLoader Exit (Vector3 at, string levelToLoad, LevelLoader.ScreenStartPosition start)
	{
		GameObject exit = new GameObject("LevelLoader");
		exit.tag = "Exit";
		exit.transform.position = at;
		BoxCollider box = exit.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The trigger spans 2 by 4 by 2 around the exit's position, for example x=5 to 7 for the
		// village exit at x=6.
		box.size = new Vector3(2, 4, 2);
		LevelLoader loader = exit.AddComponent<LevelLoader>();
		loader.LevelToLoad = levelToLoad;
		loader.NextScreenStartPosition = start;
		loader.blackTexture = new Texture2D(1, 1) { name = "exit black" };
		return loader;
	}

	// What the scripts threw or logged as errors, less GameManager's heap readout: it asks the
	// host's "mono" library, which is not here.
	public static object[] Faults ()
	{
		// Drops errors whose text mentions the mono library and returns the rest.
		return Host.Errors.Where(e => !e.ToString().Contains("library 'mono'")).ToArray();
	}

	static SpriteAnimation[] Animations (params string[] names)
	{
		// Each animation has 4 frames at 10 frames per second. Only names starting with "Idle"
		// loop, so death is set not to loop.
		return names.Select(n => new SpriteAnimation { name = n, frameCount = 4, framerate = 10, loop = n.StartsWith("Idle") }).ToArray();
	}
}
