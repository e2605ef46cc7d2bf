using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The boss levels of issue 8 (J21-J24), built on the hero's level: the level is loaded by name
// (several scripts read Application.loadedLevelName), then the hero's level and the boss's own
// objects are made inactive with their inspector fields set, and woken together.
public class BossLevel
{
	public readonly HeroWorld world;
	readonly List<GameObject> made = new List<GameObject>();

	// The save that the GameManager loads as the level wakes: what the hero has so far.
	public SaveGame.SaveGameData save;

	public BossLevel (string levelName, Vector3 heroAt)
	{
		save = new SaveGame.SaveGameData { gameStarted = true, levelToLoad = levelName, hasSword = true,
			health = 10, maxHealth = 10, fairyCirlcesFound = new List<int>() };
		Host.LoadLevel(levelName);
		world = new HeroWorld(heroAt);
		// The GameManager's QuestManager plays the win sound through its own AudioSource.
		world.gameManager.AddComponent<AudioSource>();
		world.gameManager.GetComponent<QuestManager>().winSound = HeroWorld.Clip("win");
		// Every sword strike moves the hero's hurt effect onto what it strikes.
		GameObject hurt = Child(world.hero, "HurtEffect", Vector3.zero);
		hurt.AddComponent<ParticleSystem>();
		world.heroScript.hurtEffect = hurt;
		// The fourth strike of a combo lunges with the hero's finisher sprite.
		GameObject finisher = Child(world.hero, "Finisher", Vector3.zero);
		HeroWorld.Sprites(finisher.AddComponent<PackedSprite>(), new string[0], "Finisher");
		world.sprite.GetComponent<HeroAnimation>().finisherEffect = finisher;
		// The level's camera may go where the level is.
		CameraCode cam = world.camera.GetComponent<CameraCode>();
		cam.leftLimit = cam.botomLimit = -200;
		cam.rightLimit = cam.topLimit = 200;
	}

	public GameObject hero { get { return world.hero; } }

	// An object of the level, inactive until Wake.
	public GameObject Make (string name, Vector3 at, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		go.transform.position = at;
		made.Add(go);
		return go;
	}

	// The pause menu (the new-item pop-up reports to it) and the dialogue box the level's people
	// talk through, with its page-turn sounds.
	public void PauseMenuAndDialogue ()
	{
		pauseMenu menu = Make("PauseMenu", Vector3.zero, "PauseMenu").AddComponent<pauseMenu>();
		menu.pauseSkin = new GUISkin();
		menu.pauseControllerSkin = new GUISkin();
		menu.gameObject.AddComponent<AudioSource>();
		GameObject dialogue = Make("Dialogue", Vector3.zero, "Dialogue");
		dialogue.AddComponent<TextOutput>();
		dialogue.AddComponent<DialogueBox>();
		dialogue.AddComponent<AudioSource>();
		dialogue.AddComponent<audioShuffler>().audioArray = new[] { HeroWorld.Clip("mumble") };
	}

	// A child of an object of the level, placed relative to it.
	public static GameObject Child (GameObject parent, string name, Vector3 local, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	public static T With<T> (GameObject go, AudioClip clip = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (clip != null && c is AudioSource) (c as AudioSource).clip = clip;
		return c;
	}

	// What the scripts threw or logged as errors, but the known noise of GameManager.CheckMem.
	public static string[] Errors ()
	{
		return Host.Errors.Select(e => e.ToString()).Where(e => !e.Contains("DllNotFound")).ToArray();
	}

	public BossLevel Wake ()
	{
		SaveGame.SaveTheGame(save, "savegame.dat");
		// The menus that the others look up as they wake are there first.
		foreach (GameObject go in made) if (go.tag == "PauseMenu" || go.tag == "Dialogue") go.SetActive(true);
		world.Wake();
		foreach (GameObject go in made) go.SetActive(true);
		Host.Step();
		return this;
	}

	// A click of the left button on a world point, as the Target script reads it.
	public static void Click (Vector3 world)
	{
		Host.SetMousePosition(HeroWorld.ScreenPoint(world));
		Host.SetButton("Fire1", true);
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetButton("Fire1", false);
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	// The player holds the left button on a place (following it with the pointer as the camera
	// moves) until the hero is there (the camera's own move in the frame keeps him a little short)
	// or the game takes control away from him.
	public void WalkTo (Vector3 place)
	{
		Host.SetButton("Fire1", true);
		Host.SetMouseButton(0, true);
		for (int i = 0; i < 500 && Hero.heroIsActive && Vector2.Distance(hero.transform.position, place) > 1; i++)
		{
			Host.SetMousePosition(HeroWorld.ScreenPoint(place));
			Host.Step();
		}
		Host.SetButton("Fire1", false);
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	// The hurley shot (the middle button) towards a world point.
	public static void Shoot (Vector3 world)
	{
		Host.SetMousePosition(HeroWorld.ScreenPoint(world));
		Host.PressButton("Fire3");
	}

	// Clicks on an enemy until the condition holds (a strike lands each time the hero is free).
	public static bool StrikeUntil (GameObject enemy, System.Func<bool> done, int clicks = 200)
	{
		for (int i = 0; i < clicks && !done(); i++)
		{
			Click(enemy.transform.position);
			Host.Run(0.3f);
		}
		return done();
	}
}
