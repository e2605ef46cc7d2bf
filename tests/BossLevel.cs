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
		// Camera limits wide enough for these levels.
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
		menu.pauseSkin = menu.pauseControllerSkin = new GUISkin();
		Sound(menu.gameObject);
		GameObject dialogue = Make("Dialogue", Vector3.zero, "Dialogue");
		dialogue.AddComponent<TextOutput>();
		dialogue.AddComponent<DialogueBox>();
		Sound(dialogue);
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

	public static AudioSource Sound (GameObject go, string clip = null)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		if (clip != null) source.clip = HeroWorld.Clip(clip);
		return source;
	}

	public static MeshRenderer Shown (GameObject go, bool shown)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.enabled = shown;
		return r;
	}

	// Footstep sounds, which take the StartMoving and StopMoving that walkers send.
	public static void Steps (GameObject walker)
	{
		GameObject steps = Child(walker, "Footsteps", Vector3.zero);
		Sound(steps);
		steps.AddComponent<SavageWalkingAudio>().SavageSteps = new[] { HeroWorld.Clip("step") };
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
	public static void Click (Vector3 world) { HeroWorld.Click(world); }

	static void Hold (bool down)
	{
		Host.SetButton("Fire1", down);
		Host.SetMouseButton(0, down);
	}

	// The player holds the left button on a place (following it with the pointer as the camera
	// moves) until the hero is there (the camera's own move in the frame keeps him a little short)
	// or the game takes control away from him.
	public void WalkTo (Vector3 place)
	{
		Hold(true);
		for (int i = 0; i < 500 && Hero.heroIsActive && Vector2.Distance(hero.transform.position, place) > 1; i++)
		{
			Host.SetMousePosition(HeroWorld.ScreenPoint(place));
			Host.Step();
		}
		Hold(false);
		Host.Step();
	}

	// The hurley shot (the middle button) towards a world point.
	public static void Shoot (Vector3 world)
	{
		Host.SetMousePosition(HeroWorld.ScreenPoint(world));
		Host.PressButton("Fire3");
	}

	// The player reads a dialogue to its end (the X button closes its last page).
	public static void ReadDialogue ()
	{
		Host.Run(2);
		Host.PressButton("Fire3");
		Host.Run(1.5f);
	}

	// Clicks on an enemy until the condition holds (a strike lands each time the hero is free).
	public static bool StrikeUntil (GameObject enemy, System.Func<bool> done, int clicks = 60)
	{
		for (int i = 0; i < clicks && !done(); i++)
		{
			Click(enemy.transform.position);
			Host.Run(0.3f);
		}
		return done();
	}
}
