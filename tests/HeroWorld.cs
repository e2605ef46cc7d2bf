using System.Collections.Generic;
using UnityEngine;

// A playable level as the game's scenes hold it (scenes and prefabs are not written): the main
// camera, the ground, the GameManager, the hero with his sprite, footsteps and weapon, the target that takes
// the player's input, and the "ArgatlamTarget" prefab. Objects are made inactive and their
// inspector fields set before they wake, as a scene load does.
public class HeroWorld
{
	public GameObject hero, sprite, weapon, target, walkTarget, gameManager, camera, ground;
	public Hero heroScript;
	public Target targetScript;
	readonly List<GameObject> made = new List<GameObject>();

	public HeroWorld (Vector3 heroAt)
	{
		GameObject argat = Host.NewPrefab("ArgatlamTarget");
		argat.AddComponent<ParticleSystem>();

		camera = Make("Main Camera", "MainCamera", new Vector3(heroAt.x, heroAt.y, -10));
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		ground = Make("Ground", "Targetable", new Vector3(0, 0, 1));
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 400, 0.2f);
		gameManager = Make("GameManager", "GameManager", Vector3.zero);
		gameManager.AddComponent<GameManager>();
		gameManager.AddComponent<QuestManager>();

		hero = Make("Hero", "Hero", heroAt);
		hero.AddComponent<AudioSource>();
		hero.AddComponent<CharacterController>().height = 1;
		hero.AddComponent<TrailRenderer>();
		hero.AddComponent<FlickShooter>().Balls = new GameObject[0];
		heroScript = hero.AddComponent<Hero>();
		heroScript.attackSound = new[] { Clip("swing") };
		hero.AddComponent<HeroHealth>().damageSound = new[] { Clip("ouch") };
		hero.AddComponent<HeroInventory>();
		hero.AddComponent<HeroSteam>();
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

	// Wakes the level's objects, as its scene load does, and runs its first frame.
	public HeroWorld Wake ()
	{
		foreach (GameObject go in made) go.SetActive(true);
		Host.Step();
		return this;
	}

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
}
