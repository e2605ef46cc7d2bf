using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A playable level as the game's scenes hold it (scenes and prefabs are not written): the main
// camera, the ground, the GameManager, the hero with his sprite, footsteps, weapon and HUD, the target that
// takes the player's input, and the prefabs loaded by name ("ArgatlamTarget", "blackback"). Objects are
// made inactive and their inspector fields set before they wake, as a scene load does. The
// GameManager persists across loads, so a level built while one lives does not make another.
public class HeroWorld
{
	public GameObject hero, sprite, weapon, hurtEffect, hud, target, walkTarget, gameManager, camera, ground;
	public Hero heroScript;
	public Target targetScript;
	readonly List<GameObject> made = new List<GameObject>();

	public HeroWorld (Vector3 heroAt)
	{
		GameObject argat = Host.NewPrefab("ArgatlamTarget");
		argat.AddComponent<ParticleSystem>();
		Host.NewPrefab("blackback").AddComponent<MeshRenderer>();

		camera = Make("Main Camera", "MainCamera", new Vector3(heroAt.x, heroAt.y, -10));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		ground = Make("Ground", "Targetable", new Vector3(0, 0, 1));
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 400, 0.2f);
		gameManager = GameObject.FindGameObjectWithTag("GameManager");
		if (gameManager == null)
		{
			gameManager = Make("GameManager", "GameManager", Vector3.zero);
			gameManager.AddComponent<GameManager>();
			gameManager.AddComponent<QuestManager>().winSound = Clip("win");
		}

		hero = Make("Hero", "Hero", heroAt);
		hero.AddComponent<AudioSource>();
		hero.AddComponent<CharacterController>().height = 1;
		hero.AddComponent<TrailRenderer>();
		hero.AddComponent<FlickShooter>().Balls = new GameObject[0];
		heroScript = hero.AddComponent<Hero>();
		heroScript.attackSound = new[] { Clip("swing") };
		heroScript.rollSound = Clip("roll");
		hero.AddComponent<HeroHealth>().damageSound = new[] { Clip("ouch") };
		hero.AddComponent<HeroInventory>();
		hero.AddComponent<HeroSteam>();
		hero.AddComponent<HeroInput>();
		sprite = Child(hero, "HeroSprite", "Untagged");
		Sprites(sprite.AddComponent<SuperSprite>(), HeroAnimations());
		sprite.AddComponent<HeroAnimation>().Hero = hero;
		heroScript.heroSprite = sprite;
		GameObject feet = Child(hero, "Footsteps", "Untagged");
		feet.AddComponent<AudioSource>();
		WalkingAudio steps = feet.AddComponent<WalkingAudio>();
		steps.GrassSteps = steps.StoneSteps = steps.GravelSteps = steps.MetalSteps = steps.WoodSteps = new[] { Clip("step") };
		steps.firstFootfall = 4;
		steps.secondFootfall = 10;
		steps.framesInAnimation = 12;
		steps.audioMax = 1;
		weapon = Child(hero, "HeroWeapon", "HeroWeapon");
		BoxCollider blade = weapon.AddComponent<BoxCollider>();
		blade.isTrigger = true;
		blade.size = new Vector3(1.5f, 1.5f, 1);
		weapon.AddComponent<HeroWeapon>();
		heroScript.heroWeapon = weapon;
		hurtEffect = Child(hero, "HurtEffect", "Untagged");
		hurtEffect.AddComponent<ParticleSystem>();
		heroScript.hurtEffect = hurtEffect;
		Sprites(Child(hero, "Finisher", "Untagged").AddComponent<PackedSprite>(), new string[0], "Finisher");
		Hud();

		walkTarget = Make("WalkTarget", "Untagged", heroAt);
		Sprites(walkTarget.AddComponent<PackedSprite>(), new[] { "Idle" }, "Appear");
		target = Make("Target", "theTarget", heroAt);
		target.AddComponent<AudioSource>();
		target.AddComponent<GravityGun>();
		targetScript = target.AddComponent<Target>();
		targetScript.hero = hero;
		targetScript.walkTarget = walkTarget;
		camera.AddComponent<CameraCode>().target = hero;
	}

	// Wakes the level's objects, as its scene load does, and runs its first frame. The GameManager
	// loads the save as it starts: with none written, the save holds the game state set so far.
	public HeroWorld Wake ()
	{
		if (!File.Exists(Path.Combine(Application.persistentDataPath, "savegame.dat")))
			SaveGame.SaveTheGame(new SaveGame.SaveGameData { gameStarted = true, levelToLoad = Application.loadedLevelName,
				hasSword = Inventory.hasSword, hasHurley = Inventory.hasHurley, hasArgat = Inventory.hasArgat, heartPieces = Inventory.heartPieces,
				oghamsFound = Inventory.oghamsFound, faeryFound = Inventory.faeryFound, objective = Inventory.objectiveNo,
				language = Language.theLanguage, health = HealthLevel.kuHealth, maxHealth = HealthLevel.maxHealth,
				fairyCirlcesFound = new List<int>() }, "savegame.dat");
		foreach (GameObject go in made) go.SetActive(true);
		Host.Step();
		return this;
	}

	// The hero's HUD (its messages reach it through the hero): the item pop-up (which tells a pause
	// menu tagged PauseMenu, made before the hero wakes, of a new item), the segmented health bar
	// (ends of 4 points, a piece of 32 px for each 2 more) and the 3-section stamina bar.
	void Hud ()
	{
		hud = Child(hero, "HUD", "Untagged");
		hud.AddComponent<AudioSource>();
		hud.AddComponent<newItem>().newItemSound = Clip("newItem");
		HealthBar health = hud.AddComponent<HealthBar>();
		health.healthStart = Texture("healthStart");
		health.healthEnd = Texture("healthEnd");
		health.healthSection = Texture("healthSection");
		health.healthFull = Texture("healthFull");
		health.healthBG = Texture("healthBG");
		health.endFull = Texture("endFull");
		health.whiteWash = Texture("whiteWash");
		health.endWidth = 16;
		health.gaugePieceWidth = 32;
		health.gaugeHeight = 24;
		health.BGWidth = 256;
		health.BGHeight = 48;
		health.solidHealthWidth = 256;
		health.border = new Rect(8, 12, 240, 24);
		steamBar stamina = hud.AddComponent<steamBar>();
		stamina.max = 150;
		stamina.barHeight = 12;
		stamina.foregroundWidth = 200;
		stamina.foregroundHeight = 48;
		stamina.steamCrystals = Texture("steamCrystals");
		stamina.levelBar = Texture("levelBar");
		stamina.levelBarBG = Texture("levelBarBG");
		stamina.whiteBox = Texture("whiteBox");
	}

	public static Texture2D Texture (string name) { return new Texture2D(64, 64) { name = name }; }

	GameObject Make (string name, string tag, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		go.transform.position = at;
		made.Add(go);
		return go;
	}

	static GameObject Child (GameObject parent, string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static AudioClip Clip (string name) { return new AudioClip(name, 0.5f); }

	// The sprite's animations as an inspector would set them: the looping ones, then the ones
	// that play once (four frames at twelve a second).
	public static void Sprites (PackedSprite sprite, string[] loops, params string[] once) { sprite.animations = Animations(loops, once); }
	public static void Sprites (SuperSprite sprite, SpriteAnimation[] animations) { sprite.animations = animations; }

	public static SpriteAnimation[] Animations (string[] loops, string[] once)
	{
		List<SpriteAnimation> all = new List<SpriteAnimation>();
		foreach (string name in loops) all.Add(new SpriteAnimation { name = name, frameCount = 4, framerate = 12, loop = true });
		foreach (string name in once) all.Add(new SpriteAnimation { name = name, frameCount = 4, framerate = 12 });
		return all.ToArray();
	}

	static readonly string[] Directions = { "Down", "DownLeft", "DownRight", "Left", "Right", "Up", "UpLeft", "UpRight" };

	// Every animation HeroAnimation plays: walking and idling loop, the rest play once.
	static SpriteAnimation[] HeroAnimations ()
	{
		List<string> loops = new List<string>(), once = new List<string> { "GravGlove", "Hammer", "Spin", "death" };
		foreach (string d in Directions)
		{
			foreach (string prefix in new[] { "Idle", "Walk", "RangedIdle", "RangedWalk" }) loops.Add(prefix + d);
			loops.Add("Idle" + d + "NoItem");
			loops.Add("Walk" + d + "NoItem");
			foreach (string prefix in new[] { "Attack", "Thrust", "Finish", "Bounce", "Ranged", "Roll" }) once.Add(prefix + d);
		}
		return Animations(loops.ToArray(), once.ToArray());
	}

	// The screen point over a world point, for clicks.
	public static Vector2 ScreenPoint (Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	// The left mouse button (Fire1) pressed or released over a world point.
	public static void Press (Vector3 world, bool down)
	{
		Host.SetMousePosition(ScreenPoint(world));
		Host.SetButton("Fire1", down);
		Host.SetMouseButton(0, down);
	}

	// A click over a world point: down for a frame, then up for a frame.
	public static void Click (Vector3 world)
	{
		Press(world, true);
		Host.Step();
		Press(world, false);
		Host.Step();
	}
}
