/*
 * Plays the game's puzzles end to end. The static Play helpers build objects the way a scene load
 * would: inactive first, then woken once their fields are set. The same helpers drive the hero and
 * the gravity gun through HeroWorld's pointer presses and Host's frame steps. Each puzzle has a
 * builder (PlatesLevel, CaveLevel, LaserLevel, GlyphLevel, Thwomp, HallLevel) that returns handles
 * to the pieces its tests inspect. Tests then assert on sounds played, animations, active flags
 * and static state such as Hero.heroIsActive, Inventory.objectiveNo, StoneGlyph.amountOfStonesOn
 * and PersistantRoomData.roomData. The tests rely on Host.Run and Host.Step advancing game time so
 * timed sequences complete.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player's hands and the level's pieces, shared by the puzzle and story tests (issue 9).
static class Play
{
	/// <summary>
	/// Returns an unwoken HeroWorld; every test here calls Wake() on it before building the puzzle.
	/// </summary>
	public static HeroWorld Level (Vector3 heroAt) { return new HeroWorld(heroAt); }

	public static GameObject Thing (string name, float x, float y, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// An object made inactive, to wake once its fields are set, as a scene load does.
	public static GameObject Asleep (string name, float x, float y, string tag = "Untagged")
	{
		GameObject go = Thing(name, x, y, tag);
		go.SetActive(false);
		return go;
	}

	public static BoxCollider Box (GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, 1);
		box.isTrigger = trigger;
		return box;
	}

	public static AudioSource Sound (GameObject go, string clip = null)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// Without a clip name the source is left with no clip, for components that assign their
		// own sound.
		if (clip != null) source.clip = HeroWorld.Clip(clip);
		return source;
	}

	public static PackedSprite Sprite (GameObject go, params string[] once)
	{
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		// The sprite gets no looping animations, only the given one-shot ones, so Anim reads null
		// until one of them is played.
		HeroWorld.Sprites(sprite, new string[0], once);
		return sprite;
	}

	/// <summary>
	/// Counts every play of the clip by name since the test began, so the counts in the asserts are
	/// running totals.
	/// </summary>
	public static int Played (string clip) { return Host.SoundsPlayed.Count(c => c.name == clip); }

	public static string Anim (GameObject go) { return go.GetComponent<PackedSprite>().CurrentAnimationName; }

	// The black cutscene bars the GameManager draws while the hero is not in control.
	public static bool Bars { get { return Host.Drawn.Count(r => r.kind == "texture" && r.rect.width == Screen.width && r.rect.height == Screen.height / 7.5f) == 2; } }

	// Nothing threw, apart from the GameManager's known native heap probe.
	public static void NoExceptions ()
	{
		// Only Exception instances in Host.Errors are checked, and DllNotFoundException is let
		// through.
		Assert.DoesNotContain(Host.Errors.OfType<System.Exception>(), e => !(e is System.DllNotFoundException));
	}

	public static void Point (Vector3 world, bool down) { HeroWorld.Press(world, down); }

	public static void Click (GameObject thing) { HeroWorld.Click(thing.transform.position); }

	// Holds the pointer on a point of the ground until the hero stands there, then lets go.
	public static void WalkTo (HeroWorld w, float x, float y)
	{
		Vector3 point = new Vector3(x, y, 0);
		// The loop is capped at 500 steps. It stops early once the hero is within 0.6 units of the
		// point, or when he loses control, as in a cutscene. The pointer is released either way,
		// so a later step doesn't keep walking.
		for (int i = 0; i < 500 && Hero.heroIsActive && Vector2.Distance(w.hero.transform.position, point) > 0.6f; i++)
		{
			Point(point, true);
			Host.Step();
		}
		Point(point, false);
		Host.Step();
	}

	// The gravity gun: holds Fire1 on the object, moves the pointer to the point, lets go.
	public static void Drag (GameObject thing, float x, float y)
	{
		Vector3 from = thing.transform.position, to = new Vector3(x, y, 0);
		// Eleven steps at i/10 from 0 to 1 move the held pointer along the line from the object to
		// the target. The last held point is exactly the target, and the release happens there
		// too.
		for (int i = 0; i <= 10; i++)
		{
			Point(Vector3.Lerp(from, to, i / 10f), true);
			Host.Step();
		}
		Point(to, false);
		Host.Step();
	}

	// The dialogue system (tag Dialogue), and the sleeping npc made a character who talks when
	// sent StartTalking; when the talk ends, "after" is sent to target.
	public static GameObject Talker (GameObject npc, GameObject target, string after)
	{
		// The dialogue system is looked up by tag and built only if absent, so a second talker in
		// the same scene shares it.
		if (GameObject.FindWithTag("Dialogue") == null)
		{
			GameObject ui = Asleep("DialogueSystem", 0, 0, "Dialogue");
			ui.AddComponent<TextOutput>();
			ui.AddComponent<DialogueBox>();
			Sound(ui);
			ui.AddComponent<audioShuffler>().audioArray = new[] { HeroWorld.Clip("page") };
			ui.SetActive(true);
		}
		Interactions talk = npc.AddComponent<Interactions>();
		string sections = "<s><l>Well met.</l></s><s><l>Go on.</l></s><s><l>Good.</l></s>";
		// The English and Irish blocks carry the same three sections. The after-message and target
		// are repeated three times, so whichever section a talk ends on sends "after" to target.
		talk.XMLFile = new TextAsset("<talk><English>" + sections + "</English><Irish>" + sections + "</Irish></talk>");
		talk.DoSomthingAfterConversation = new[] { after, after, after };
		talk.ObjectToTargetAfterConversation = new[] { target, target, target };
		npc.SetActive(true);
		return npc;
	}

	// Reads to the end of the open talk and closes it with the pad's X button.
	public static void EndTalk ()
	{
		// Two seconds lets the text finish writing out before the X button (Fire3) closes the box;
		// the last 1.5 seconds let the close complete.
		Host.Run(2);
		Host.PressButton("Fire3");
		Host.Run(1.5f);
	}
}

// J25, J26, J27, J29, J30: the puzzles, played in the hero's level.
public class PuzzleTests : HostTest
{
	// ---- J25: pressure plates ----

	class Plates
	{
		public Gate gate;
		public GameObject goal, reset;
		public GameObject[] plates = new GameObject[3];
		public Material on = new Material(), off = new Material();
		/// <summary>
		/// Indexes 0 to 2 are the ordered plates and 3 is the reset plate; child 0 is the sprite
		/// whose material the triggers swap between on and off.
		/// </summary>
		public Material Lit (int i) { return (i < 3 ? plates[i] : reset).transform.GetChild(0).renderer.material; }
	}

	// Three plates to step on in order, and the reset plate.
	static Plates PlatesLevel ()
	{
		Plates p = new Plates();
		GameObject gate = Play.Asleep("Gate", 0, 8);
		Play.Sound(gate);
		p.gate = gate.AddComponent<Gate>();
		p.gate.speed = 3;
		p.gate.gateSound = HeroWorld.Clip("gate");
		p.gate.gateCollider = Play.Box(gate, 4, 1);
		GameObject manager = Play.Asleep("PuzzleManager", 0, 0);
		Play.Sound(manager, "fail");
		PuzzleManager001 puzzle = manager.AddComponent<PuzzleManager001>();
		puzzle.Gate = gate;
		p.goal = puzzle.goal = Play.Thing("Goal", 0, 9);
		// Plates at (4, 0), (-4, 0) and (0, 3), reset at (0, -6). The first three become both the
		// triggers and the solution in the same order.
		float[,] at = { { 4, 0 }, { -4, 0 }, { 0, 3 }, { 0, -6 } };
		GameObject[] all = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject plate = all[i] = Play.Asleep("Plate" + i, at[i, 0], at[i, 1]);
			Play.Box(plate, 1.5f, 1.5f, true);
			Play.Sound(plate, "click");
			GameObject sprite = Play.Thing("Sprite", at[i, 0], at[i, 1], "Untagged", plate);
			sprite.AddComponent<MeshRenderer>().material = p.off;
			if (i < 3)
			{
				Trigger t = plate.AddComponent<Trigger>();
				t.puzzleManager = manager; t.sprite = sprite; t.TriggerOn = p.on; t.TriggerOff = p.off;
				puzzle.triggers.Add(plate);
				puzzle.solution.Add(p.plates[i] = plate);
			}
			else
			{
				TriggerReset t = plate.AddComponent<TriggerReset>();
				t.puzzleManager = manager; t.sprite = sprite; t.TriggerOn = p.on; t.TriggerOff = p.off;
				p.reset = plate;
			}
		}
		// Everything is woken only after all fields and lists are filled: manager, then gate, then
		// the plates.
		manager.SetActive(true);
		gate.SetActive(true);
		foreach (GameObject plate in all) plate.SetActive(true);
		return p;
	}

	static void StepOn (HeroWorld w, params GameObject[] plates)
	{
		// Plates are stepped on one at a time in the given order, by walking the hero to each
		// plate's centre.
		foreach (GameObject plate in plates) Play.WalkTo(w, plate.transform.position.x, plate.transform.position.y);
	}

	[Fact]
	public void SteppingOnThePlatesInOrderOpensTheGate ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Plates p = PlatesLevel();
		StepOn(w, p.plates);
		// The goal is destroyed at once when the correct order completes; the Unity == null check
		// is true for destroyed objects.
		Assert.True(p.goal == null);
		Host.Run(3);
		Assert.Equal(Gate.GateState.Opened, p.gate.gateState);
		// The gate starts at y 8 and must rise to at least 14, with its collider off and its sound
		// played just once.
		Assert.True(p.gate.transform.position.y >= 14);
		Assert.False(p.gate.gateCollider.enabled);
		Assert.Equal(1, Play.Played("gate"));
		Play.NoExceptions();
	}

	[Fact]
	public void AWrongOrderFailsOnceEveryPlateIsDownAndTheResetPlateRestarts ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Plates p = PlatesLevel();
		// Two plates down in the wrong order: the first plate lights, but no fail sound plays
		// until all three are down.
		StepOn(w, p.plates[0], p.plates[2]);
		Assert.Same(p.on, p.Lit(0));
		Assert.Equal(0, Play.Played("fail"));
		StepOn(w, p.plates[1]);
		Assert.Equal(1, Play.Played("fail"));
		Host.Run(3);
		Assert.Equal(Gate.GateState.Closed, p.gate.gateState);

		// The reset plate turns the first plate off again and lights itself. Stepping the correct
		// order afterwards turns the reset plate off and opens the gate, with no second fail
		// sound.
		StepOn(w, p.reset);
		Assert.Same(p.off, p.Lit(0));
		Assert.Same(p.on, p.Lit(3));
		StepOn(w, p.plates);
		Assert.Same(p.off, p.Lit(3));
		Host.Run(3);
		Assert.Equal(Gate.GateState.Opened, p.gate.gateState);
		Assert.Equal(1, Play.Played("fail"));
	}

	// ---- J26: cave entrance ----

	class Cave
	{
		public CavePuzzleManager manager;
		public GameObject[] animals = new GameObject[3], sockets = new GameObject[3], glows = new GameObject[6];
		public GameObject caveOff, blocker;
	}

	// The owl, elk and fish (free to drag) and their three sockets under the puzzle manager.
	static Cave CaveLevel ()
	{
		Cave c = new Cave();
		GameObject puzzle = Play.Asleep("CavePuzzle", 0, 0);
		c.manager = puzzle.AddComponent<CavePuzzleManager>();
		GameObject door = c.manager.doorToOpen = Play.Thing("CaveEntrance", 0, 6);
		Play.Sound(door, "rumble");
		CaveEntrance entrance = door.AddComponent<CaveEntrance>();
		entrance.CaveOFF = c.caveOff = Play.Thing("CaveOff", 0, 6);
		entrance.CaveON = Play.Thing("CaveOn", 0, 9);
		entrance.TongueOut = Play.Thing("Tongue", 0, 5);
		entrance.CaveBlocker = c.blocker = Play.Thing("Blocker", 0, 5);
		entrance.lookat = Play.Thing("CaveLookat", 0, 6);
		entrance.wolfEyesSound = HeroWorld.Clip("wolfEyes");
		for (int i = 0; i < 3; i++)
		{
			// Animals start at x -4 and y -1, 1 and 3. Sockets sit at x -2, 0 and 2 at y 2, as
			// children of the puzzle object.
			c.animals[i] = Play.Thing("Animal" + i, -4, 2 * i - 1, "Movable");
			c.animals[i].AddComponent<BoxCollider>();
			c.sockets[i] = Play.Thing("Socket" + i, 2 * i - 2, 2, "Untagged", puzzle);
			c.sockets[i].AddComponent<SphereCollider>().isTrigger = true;
			Play.Sound(c.sockets[i], "snap");
		}
		// A second loop is needed because each socket's logic refers to all three animals, and
		// those only exist once the first loop is done.
		for (int i = 0; i < 3; i++)
		{
			c.animals[i].AddComponent<MovableObject>().TheKeyHole = c.sockets[i];
			CaveEntrancePuzzleLogic socket = c.sockets[i].AddComponent<CaveEntrancePuzzleLogic>();
			socket.owl = c.animals[0]; socket.elk = c.animals[1]; socket.fish = c.animals[2];
			socket.Key = c.animals[i];
			socket.LockNumber = i + 1;
			socket.whatIAm = CaveEntrancePuzzleLogic.ThingsICanBe.nothing;
		}
		c.manager.owlCollider = c.sockets[0]; c.manager.elkCollider = c.sockets[1]; c.manager.fishCollider = c.sockets[2];
		// Glows 0 to 2 are the animals' and 3 to 5 the pedestals'; all start inactive.
		for (int i = 0; i < 6; i++) c.glows[i] = Play.Asleep("Glow" + i, 0, 0);
		c.manager.owlGlow = c.glows[0]; c.manager.elkGlow = c.glows[1]; c.manager.fishGlow = c.glows[2];
		c.manager.pedestal1Glow = c.glows[3]; c.manager.pedestal2Glow = c.glows[4]; c.manager.pedestal3Glow = c.glows[5];
		puzzle.SetActive(true);
		return c;
	}

	static void Place (Cave c, int animal, float dx = 0.6f)
	{
		// Drops the animal 0.6 to one side of its socket and at y 1.5, not on it, so the snap
		// itself is tested: the asserts expect it moved to the socket's exact position.
		Play.Drag(c.animals[animal], c.sockets[animal].transform.position.x + dx, 1.5f);
	}

	[Fact]
	public void DraggingTheOwlElkAndFishOntoTheirSocketsOpensTheCave ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Cave c = CaveLevel();
		// Waking the cave puzzle sets the objective to 16; the opening sequence raises it to 17
		// about three seconds after the last animal is placed.
		Assert.Equal(16, Inventory.objectiveNo);
		for (int i = 0; i < 3; i++)
		{
			Place(c, i);
			Assert.Equal(c.sockets[i].transform.position, c.animals[i].transform.position);
		}
		Assert.Equal(3, Play.Played("snap"));
		Assert.Equal(1, Play.Played("win"));
		Assert.All(c.glows, g => Assert.True(g.activeSelf));
		// The camera carries an iTween as soon as the puzzle is solved, before the opening
		// sequence starts.
		Assert.NotNull(w.camera.GetComponent<iTween>());
		Host.Run(3.1f);
		Assert.Equal(17, Inventory.objectiveNo);
		Assert.False(Hero.heroIsActive);
		Host.Step();
		// One extra step is needed before the cutscene bars are drawn.
		Assert.True(Play.Bars);
		Host.Run(3);
		Assert.True(c.caveOff == null);
		// Timeline from the 3.1 s mark: cave-off piece gone 3 s later, blocker gone 9.6 s after
		// that, hero back in control 1 s later.
		Host.Run(9.6f);
		Assert.True(c.blocker == null);
		Assert.False(Hero.heroIsActive);
		Host.Run(1);
		Assert.True(Hero.heroIsActive);
		Play.NoExceptions();
	}

	[Fact]
	public void AnAnimalOffItsSocketOrTakenOutAgainKeepsTheCaveShut ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Cave c = CaveLevel();
		// The elk dropped at (-2, 1), below the owl's socket, stays where it was dropped and
		// doesn't count as placed.
		Play.Drag(c.animals[1], -2, 1);
		Assert.Equal(new Vector3(-2, 1, 0), c.animals[1].transform.position);
		Assert.False(c.manager.elk);
		Place(c, 0);
		Place(c, 2);
		// Dragging the owl back out clears the manager's owl flag. The elk placed from the other
		// side (dx -0.6) still snaps, but the owl's glow stays off until the owl is placed again.
		Play.Drag(c.animals[0], -5, -2);
		Assert.False(c.manager.owl);
		Place(c, 1, -0.6f);
		Assert.False(c.glows[0].activeSelf);
		Place(c, 0);
		Assert.True(c.glows[0].activeSelf);
	}

	[Fact]
	public void StrikingTheTreeDropsTheOwlAndABallFreesTheFish ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject owl = Play.Thing("Owl", -3, 4);
		// The owl's collider starts disabled; the tree hit must enable it along with the Movable
		// tag.
		owl.AddComponent<BoxCollider>().enabled = false;
		GameObject fish = Play.Asleep("Fish", 3, 2), pond = Play.Thing("FishManager", 3, 2);
		GameObject tree = Play.Asleep("Tree", -3, 4), fishHit = Play.Asleep("FishTrigger", 3, 2);
		foreach (GameObject go in new[] { tree, fishHit })
		{
			Play.Box(go, 1, 1, true);
			Play.Sound(go, "hit");
			CaveEntrancePuzzleLogic logic = go.AddComponent<CaveEntrancePuzzleLogic>();
			logic.owl = owl; logic.fish = fish; logic.fishManager = pond;
			logic.whatIAm = go == tree ? CaveEntrancePuzzleLogic.ThingsICanBe.tree : CaveEntrancePuzzleLogic.ThingsICanBe.fish;
			go.SetActive(true);
		}
		// RequireReceiver makes the send report an error if no component on the tree handles
		// TakeDamage.
		tree.SendMessage("TakeDamage", null, SendMessageOptions.RequireReceiver);
		Host.Run(1);
		// Within a second the owl falls from y 4 to between -4.2 and -3.4, and the tree object is
		// deactivated.
		Assert.InRange(owl.transform.position.y, -4.2f, -3.4f);
		Assert.Equal("Movable", owl.tag);
		Assert.True(owl.collider.enabled);
		Assert.False(tree.activeSelf);

		Assert.Equal("Untagged", fish.tag);
		// The ball is made at (3, -1) and then moved onto the fish trigger at (3, 2), so it
		// arrives by moving into the trigger.
		GameObject ball = Play.Thing("Ball", 3, -1, "Ball");
		Play.Box(ball, 0.5f, 0.5f);
		ball.transform.position = new Vector3(3, 2, 0);
		Host.Run(1.1f);
		Assert.True(fish.activeSelf);
		Assert.Equal("Movable", fish.tag);
		// Freed, the fish is woken, tagged Movable and placed at x 6, and the pond object is
		// destroyed.
		Assert.Equal(6, fish.transform.position.x, 2);
		Assert.True(pond == null);
	}

	// ---- J27: laser ----

	class Laser
	{
		public GameObject emitter, splitter, left, right, loader, door, blocker, item, lookat;
		public LaserSolution solution;
	}

	// The beam shines down from (0, 4); the receivers sit left and right at y 1.
	static Laser LaserLevel (int needed)
	{
		Laser l = new Laser();
		// The emitter sits at (0, 4) and the splitter starts at (-3, -1), outside the beam.
		l.emitter = Play.Thing("Emitter", 0, 4);
		l.emitter.AddComponent<LineRenderer>();
		l.emitter.AddComponent<LaserEmiter>();
		l.splitter = Play.Thing("Splitter", -3, -1, "Movable");
		l.splitter.AddComponent<BoxCollider>();
		l.splitter.AddComponent<MovableObject>();
		l.splitter.AddComponent<LineRenderer>();
		l.splitter.AddComponent<LaserSplitter>();
		l.loader = Play.Asleep("LevelLoader", 0, 8);
		// The level loader's trigger starts disabled; the door sequence enables it once the door
		// opens.
		Play.Box(l.loader, 2, 1, true).enabled = false;
		l.door = Play.Asleep("DungeonDoor", 0, 7);
		Play.Sprite(l.door, "open", "on");
		Play.Box(l.door, 3, 1);
		DungeonDoor door = l.door.AddComponent<DungeonDoor>();
		door.blocker = l.blocker = Play.Thing("Blocker", 0, 7);
		door.theLevelLoader = l.loader;
		door.theLight = Play.Asleep("Light", 0, 7);
		l.door.SetActive(true);
		GameObject holder = Play.Asleep("LaserSolution", 0, 0);
		l.solution = holder.AddComponent<LaserSolution>();
		l.solution.NumberOfRecievers = needed;
		l.solution.Door = l.door.transform;
		l.solution.levelLoader = l.loader;
		l.solution.lookat = l.lookat = Play.Thing("LaserLookat", 0, 6);
		l.solution.items = new[] { l.item = Play.Thing("Bars", 0, 6) };
		// Both receivers carry the "Reciever" tag and are children of the solution holder; each
		// has a sprite with "on" and "off" animations.
		l.left = Play.Thing("Left", -5, 1, "Reciever", holder);
		l.right = Play.Thing("Right", 5, 1, "Reciever", holder);
		foreach (GameObject r in new[] { l.left, l.right })
		{
			r.AddComponent<BoxCollider>();
			Play.Sprite(r, "on", "off");
			Play.Sound(r, "hum");
			r.AddComponent<LaserReciever>();
		}
		holder.SetActive(true);
		return l;
	}

	[Fact]
	public void ASplitterDraggedUnderTheBeamLightsTheReceiversAndOpensTheDoor ()
	{
		HeroWorld w = Play.Level(new Vector3(3, -3, 0)).Wake();
		Laser l = LaserLevel(2);
		// Dropping the splitter at (0, 1) puts it under the beam, level with both receivers, so
		// the split reaches both.
		Play.Drag(l.splitter, 0, 1);
		Assert.Equal("on", Play.Anim(l.left));
		Assert.Equal("on", Play.Anim(l.right));
		Assert.Equal(1, Play.Played("win"));
		Assert.True(l.loader.activeSelf);
		Assert.False(Hero.heroIsActive);
		// Timeline: camera panning at 1.1 s; door open, blocker gone and loader trigger on after 4
		// more; solution holder deactivated after 2 more; hero in control after 2 more.
		Host.Run(1.1f);
		Assert.Equal(CameraCode.States.panTo, w.camera.GetComponent<CameraCode>().state);
		Host.Run(4);
		Assert.Equal("open", Play.Anim(l.door));
		Assert.False(l.door.collider.enabled);
		Assert.True(l.blocker == null);
		Assert.True(l.loader.collider.enabled);
		Host.Run(2);
		Assert.False(l.solution.gameObject.activeSelf);
		Host.Run(2);
		Assert.True(Hero.heroIsActive);
		Play.NoExceptions();
	}

	[Fact]
	public void OnlyTheReceiversTheSplitBeamReachesLightAndTheyGoOutWithTheSplitter ()
	{
		HeroWorld w = Play.Level(new Vector3(3, -3, 0)).Wake();
		Laser l = LaserLevel(2);
		// The rock at (2.5, 1) stands between the splitter and the right receiver, so only the
		// left one lights and the right one never plays an animation.
		Play.Thing("Rock", 2.5f, 1).AddComponent<BoxCollider>();
		Play.Drag(l.splitter, 0, 1);
		Assert.Equal("on", Play.Anim(l.left));
		Assert.Null(Play.Anim(l.right));
		Assert.True(l.splitter.GetComponent<LineRenderer>().enabled);
		// The main beam's end stops at the splitter's y of 1.
		Assert.Equal(1, l.emitter.GetComponent<LaserEmiter>().end.y);
		Play.Drag(l.splitter, -3, -1);
		Assert.Equal("off", Play.Anim(l.left));
		Assert.False(l.splitter.GetComponent<LineRenderer>().enabled);
		// With the splitter back out of the beam, the left receiver plays "off", the split line is
		// disabled and the beam end returns to the unobstructed -196.
		Assert.Equal(-196, l.emitter.GetComponent<LaserEmiter>().end.y);
		Host.Run(6);
		Assert.False(l.loader.activeSelf);
		Assert.Null(Play.Anim(l.door));
		Assert.Equal(0, Play.Played("win"));
	}

	// ---- J29: glyphs and the Thwomp ----

	// Four glyphs at y 2, each clickable only while the hero stands in the area below it, and the
	// force field they cut.
	static GameObject[] GlyphLevel (out GameObject field, out GameObject[] lines)
	{
		field = Play.Asleep("ForceField", 0, 6);
		Play.Box(field, 8, 1);
		ForceField f = field.AddComponent<ForceField>();
		lines = new GameObject[4];
		GameObject[] glyphs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			lines[i] = Play.Thing("Line" + i, 0, 6);
			// Glyphs at x -7.5, -2.5, 2.5 and 7.5 (5 × i - 7.5), each with a 3 by 5 trigger area
			// centred one unit below it.
			float x = 5 * i - 7.5f;
			GameObject glyph = glyphs[i] = Play.Asleep("Glyph" + i, x, 2, "Interactive"), area = Play.Asleep("GlyphArea" + i, x, 1);
			// The glyph's collider starts disabled; the asserts expect it enabled only while the
			// hero is in the glyph's area.
			Play.Box(glyph, 1, 1).enabled = false;
			Play.Sound(glyph);
			StoneGlyph stone = glyph.AddComponent<StoneGlyph>();
			stone.stoneOn = Play.Asleep("On", x, 2);
			stone.stoneOff = Play.Thing("Off", x, 2);
			stone.stoneSound = HeroWorld.Clip("glow");
			Play.Box(area, 3, 5, true);
			area.AddComponent<GlyphTrigger>().glyphToTrigger = glyph;
			glyph.SetActive(true);
			area.SetActive(true);
		}
		// Each of the four electric lines stands for one glyph; all sit on the field at (0, 6).
		f.electricLine1 = lines[0]; f.electricLine2 = lines[1]; f.electricLine3 = lines[2]; f.electricLine4 = lines[3];
		field.SetActive(true);
		return glyphs;
	}

	[Fact]
	public void FourLitGlyphsCutTheForceField ()
	{
		HeroWorld w = Play.Level(new Vector3(-7.5f, -3, 0)).Wake();
		GameObject field;
		GameObject[] lines, glyphs = GlyphLevel(out field, out lines);
		foreach (GameObject glyph in glyphs)
		{
			// The hero stands at y 0 under each glyph, inside its area, before clicking; the Step
			// lets the click register.
			Play.WalkTo(w, glyph.transform.position.x, 0);
			Play.Click(glyph);
			Host.Step();
			Assert.True(glyph.GetComponent<StoneGlyph>().on);
		}
		Assert.All(lines, line => Assert.False(line.activeSelf));
		Assert.False(field.collider.enabled);
		Assert.Equal(QuestManager.QuestStages.Completed, w.gameManager.GetComponent<QuestManager>().GlyphPuzzle);
		Assert.Equal(1, Play.Played("win"));
		Play.NoExceptions();
	}

	[Fact]
	public void AGlyphLightsOnlyFromItsAreaAndOnlyOnce ()
	{
		HeroWorld w = Play.Level(new Vector3(-7.5f, -3, 0)).Wake();
		GameObject field;
		GameObject[] lines, glyphs = GlyphLevel(out field, out lines);
		// The hero starts at y -3, below the area's span of -1.5 to 3.5, so this click must do
		// nothing.
		Play.Click(glyphs[0]);
		Host.Step();
		Assert.False(glyphs[0].GetComponent<StoneGlyph>().on);
		Play.WalkTo(w, -7.5f, 0);
		// A second click while standing in the area must not count the glyph twice.
		Play.Click(glyphs[0]);
		Play.Click(glyphs[0]);
		Host.Step();
		Assert.Equal(1, StoneGlyph.amountOfStonesOn);
		Assert.False(lines[0].activeSelf);
		Assert.True(lines[1].activeSelf);
		Assert.True(field.collider.enabled);
		// Walking to x 2.5 leaves the first area, and the glyph's collider is disabled again.
		Play.WalkTo(w, 2.5f, 0);
		Assert.False(glyphs[0].collider.enabled);

		// With the quest marked complete and the static counter cleared, a freshly built level
		// must start with every line off and the field open.
		w.gameManager.GetComponent<QuestManager>().GlyphPuzzle = QuestManager.QuestStages.Completed;
		StoneGlyph.amountOfStonesOn = 0;
		GlyphLevel(out field, out lines);
		Assert.All(lines, line => Assert.False(line.activeSelf));
		Assert.False(field.collider.enabled);
	}

	// The Thwomp hangs at local y 3 on its rail and drops as far as -1.
	static GameObject Thwomp (HeroWorld w, GameObject enemy)
	{
		// The rail sits at the origin, so the block's local y equals its world y: hanging at 3,
		// dropping no lower than -1.
		GameObject rail = Play.Thing("ThwompRail", 0, 0), block = Play.Asleep("Thwomp", 0, 3, "Movable");
		block.transform.parent = rail.transform;
		Play.Box(block, 2, 2, true);
		Play.Sound(block);
		Tumper t = block.AddComponent<Tumper>();
		t.ClampedPosition = t.ClampXAxis = true;
		t.topClamp = 3;
		t.bottomClamp = -1;
		t.on = Play.Asleep("ThwompOn", 0, 3);
		t.off = Play.Thing("ThwompOff", 0, 3);
		// Sheel is the enemy this Thwomp is meant to crush; its death triggers the blood, the
		// sounds and the passage.
		t.Sheel = enemy;
		t.BloodGroove = Play.Thing("BloodGroove", 0, -3);
		Play.Sprite(t.BloodGroove, "Blood");
		t.lookat = Play.Thing("PassageLookat", 0, 5);
		t.RockPassage = Play.Thing("RockPassage", 0, 6);
		t.theHero = w.hero;
		t.thwompHit = HeroWorld.Clip("thwomp");
		t.eyesSound = HeroWorld.Clip("eyes");
		t.doorFinish = HeroWorld.Clip("doorFinish");
		block.SetActive(true);
		return block;
	}

	[Fact]
	public void TheThwompDroppedOnAnEnemyKillsItAndOpensThePassage ()
	{
		HeroWorld w = Play.Level(new Vector3(4, -3, 0)).Wake();
		GameObject sheela = Play.Thing("Sheela", 0, -2, "Enemy");
		sheela.AddComponent<BoxCollider>();
		GameObject block = Thwomp(w, sheela);
		// The drag aims at y -3, but the clamp stops the block at -1.
		Play.Drag(block, 0, -3);
		Assert.InRange(block.transform.position.y, -1, -0.95f);
		Assert.True(sheela == null);
		Assert.Equal("Blood", Play.Anim(block.GetComponent<Tumper>().BloodGroove));
		Assert.Equal(1, Play.Played("eyes"));
		// Timeline: cutscene running after 2.1 s; door sound and passage raised above y 8 from its
		// start at 6 within 8 more; block back at local y 3; hero in control 6 s later.
		Host.Run(2.1f);
		Assert.False(Hero.heroIsActive);
		Assert.True(Play.Bars);
		Host.Run(8);
		Assert.Equal(1, Play.Played("doorFinish"));
		Assert.True(block.GetComponent<Tumper>().RockPassage.transform.position.y > 8);
		Assert.Equal(3, block.transform.localPosition.y);
		Host.Run(6);
		Assert.True(Hero.heroIsActive);
		Play.NoExceptions();
	}

	[Fact]
	public void TheThwompDroppedOnTheHeroHurtsHimAndOpensNothing ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -2, 0)).Wake();
		GameObject sheela = Play.Thing("Sheela", 6, -2, "Enemy");
		GameObject block = Thwomp(w, sheela);
		int health = HealthLevel.kuHealth;
		Play.Drag(block, 0, -3);
		// With the hero under the block instead of the enemy, he loses 10 health. The enemy,
		// placed far off at x 6, survives, and after 12 s no eyes sound has played and the passage
		// is still at y 6.
		Assert.Equal(health - 10, HealthLevel.kuHealth);
		Assert.True(sheela != null);
		Host.Run(12);
		Assert.Equal(0, Play.Played("eyes"));
		Assert.Equal(6, block.GetComponent<Tumper>().RockPassage.transform.position.y);
	}

	[Fact]
	public void APuzzleThwompDroppedOrRaisedSendsItsPartnerTheOtherWay ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		TumperPuzzleLogic[] blocks = new TumperPuzzleLogic[2];
		for (int i = 0; i < 2; i++)
		{
			// Block 0 hangs at (-4, 3) and block 1 sits down at (4, -2) (3 - 5 × i). Only block 0
			// is given block 1 as its drop target.
			GameObject block = Play.Asleep("Thwomp" + i, 8 * i - 4, 3 - 5 * i, "Movable");
			block.transform.parent = Play.Thing("Rail" + i, 8 * i - 4, 0).transform;
			block.AddComponent<BoxCollider>();
			TumperPuzzleLogic t = blocks[i] = block.AddComponent<TumperPuzzleLogic>();
			t.ClampedPosition = t.ClampXAxis = true;
			t.topClamp = 3;
			t.bottomClamp = -2;
			t.isDown = i == 1;
			t.upEffect = "SendDown";
			t.downEffect = "SendUp";
		}
		blocks[0].thingToTargetAfterDrop = blocks[1].gameObject;
		blocks[0].gameObject.SetActive(true);
		blocks[1].gameObject.SetActive(true);
		// Waking the puzzle blocks sets the objective to 18.
		Assert.Equal(18, Inventory.objectiveNo);
		Play.Drag(blocks[0].gameObject, -4, -4);
		// Right after landing, block 0 is down and able to crush; 2.1 s later its partner has
		// risen to 3 and block 0 can no longer crush.
		Assert.True(blocks[0].isDown && blocks[0].Thwompable);
		Host.Run(2.1f);
		Assert.Equal(3, blocks[1].transform.position.y, 2);
		Assert.False(blocks[0].Thwompable);
		// Raising block 0 sends the partner back down to -2 after 2.1 s.
		Play.Drag(blocks[0].gameObject, -4, 4);
		Host.Run(2.1f);
		Assert.Equal(-2, blocks[1].transform.position.y, 2);
		Assert.False(blocks[0].isDown);
	}

	// ---- J30: computers and power strips ----

	class Hall
	{
		public GameObject computer, oldExit, newExit, hallOff, hallOn, wall;
		public GameObject[] pieces = new GameObject[2];
	}

	// The main hall: the computer, the two strips it lights (the entrance one after a delay), the
	// exits it swaps and the room data it wakes (its offState), and the hall's own strip and
	// secret wall, which the room data switch when the hall loads again.
	static Hall HallLevel ()
	{
		Hall h = new Hall();
		GameObject strips = Play.Thing("Strips", 0, 5);
		for (int i = 0; i < 2; i++)
		{
			GameObject strip = Play.Asleep("Strip" + i, 0, 5);
			strip.transform.parent = strips.transform;
			Play.Thing("Off", 0, 5, "Untagged", strip);
			// Each strip has an Off child and an On child holding an inactive Piece; the asserts
			// read a strip's lit state from its piece.
			h.pieces[i] = Play.Thing("Piece", 0, 5, "Untagged", Play.Thing("On", 0, 5, "Untagged", strip));
			h.pieces[i].SetActive(false);
			if (i == 0) strip.AddComponent<PowerStrips>();
			else strip.AddComponent<PowerStripsEntrance>();
			strip.SetActive(true);
		}
		h.computer = Play.Asleep("Computer", 3, 2, "Interactive");
		Play.Box(h.computer, 1, 1);
		Play.Sound(h.computer, "beep");
		ButtonComputer c = h.computer.AddComponent<ButtonComputer>();
		c.ThingToActivate = strips;
		c.messageToSend = "Activate";
		c.onState = Play.Thing("ComputerOn", 3, 2);
		// The room data starts asleep and already marked triggered, so the computer waking it is
		// what lets a reload of the hall find it.
		c.offState = Play.Asleep("RoomData", 0, 0);
		c.offState.AddComponent<PersistantRoomData>().triggered = true;
		c.levelLoaderOld = h.oldExit = Play.Thing("LevelLoader", -6, 0);
		c.levelLoaderNew = h.newExit = Play.Asleep("NewLevelLoader", 6, 0);
		h.computer.SetActive(true);
		GameObject hallStrip = Play.Asleep("HallStrip", 0, -5);
		SwitchAssest sw = hallStrip.AddComponent<SwitchAssest>();
		sw.Asset1 = h.hallOff = Play.Thing("HallStripOff", 0, -5);
		sw.Asset2 = h.hallOn = Play.Asleep("HallStripOn", 0, -5);
		hallStrip.AddComponent<MainHallPowerStrip>();
		hallStrip.SetActive(true);
		h.wall = Play.Thing("SecretWall", -6, 3);
		return h;
	}

	/// <summary>
	/// Set by the BuildLevel callback on each load, so after a reload it holds the newest build,
	/// not the first.
	/// </summary>
	Hall hall;

	[Fact]
	public void TheComputerSwapsTheExitsAndLightsTheStripsAndTheHallStaysLitWhenReloaded ()
	{
		// Host.LoadLevel runs the callback, building the hall afresh under the given level name
		// each time it loads.
		Host.BuildLevel = name => hall = HallLevel();
		Host.LoadLevel("dungeon_mainHall_Beta");
		Play.Level(new Vector3(0, -1, 0)).Wake();
		Hall first = hall;
		Play.Click(first.computer);
		Host.Step();
		Assert.False(first.oldExit.activeSelf);
		Assert.True(first.newExit.activeSelf);
		// The first strip's piece lights at once; the entrance strip's only after a delay, checked
		// at 1.6 s.
		Assert.True(first.pieces[0].activeSelf);
		Assert.False(first.pieces[1].activeSelf);
		Assert.Equal(1, Play.Played("win"));
		Assert.Equal(1, Play.Played("beep"));
		Host.Run(1.6f);
		Assert.True(first.pieces[1].activeSelf);
		// The hall's own strip stays dark until the hall is loaded again.
		Assert.False(first.hallOn.activeSelf);

		// After reloading and two steps, a new Hall exists. The carried room data lit its strip
		// and removed the secret wall, and PersistantRoomData.roomData is null again.
		Application.LoadLevel("dungeon_mainHall_Beta");
		Host.Step(2);
		Assert.NotSame(first, hall);
		Assert.True(hall.hallOn.activeSelf);
		Assert.False(hall.hallOff.activeSelf);
		Assert.True(hall.wall == null);
		Assert.True(PersistantRoomData.roomData == null);
		Play.NoExceptions();
	}

	[Fact]
	public void OnlyTheFirstRoomDataIsKeptAndAHallLoadedWithoutItsTriggerStaysDark ()
	{
		Host.BuildLevel = name => hall = HallLevel();
		// Two room data objects exist before the load: the second is destroyed and the first
		// becomes roomData. Since it was never triggered, the hall stays dark and the wall
		// remains.
		GameObject first = Play.Thing("RoomData1", 0, 0), second = Play.Thing("RoomData2", 0, 0);
		first.AddComponent<PersistantRoomData>();
		second.AddComponent<PersistantRoomData>();
		Host.LoadLevel("dungeon_mainHall_Beta");
		Host.Step();
		Assert.True(second == null);
		Assert.Same(first.GetComponent<PersistantRoomData>(), PersistantRoomData.roomData);
		Assert.False(hall.hallOn.activeSelf);
		Assert.True(hall.wall != null);
	}

	// ---- Thwomps again: the enemy killed once, the puzzle block's half second ----

	[Fact]
	public void TheThwompKillsItsEnemyAndOpensThePassageOnce ()
	{
		HeroWorld w = Play.Level(new Vector3(4, -3, 0)).Wake();
		// A second enemy, the wolf, stands beside the target. After the passage sequence (16 s)
		// the block is dropped again, and the eyes sound must still have played only once.
		GameObject sheela = Play.Thing("Sheela", 0, -2, "Enemy"), wolf = Play.Thing("Wolf", 0.5f, -2, "Enemy");
		sheela.AddComponent<BoxCollider>();
		wolf.AddComponent<BoxCollider>();
		GameObject block = Thwomp(w, sheela);
		Play.Drag(block, 0, -3);
		Host.Run(16);
		Play.Drag(block, 0, -3);
		Assert.Equal(1, Play.Played("eyes"));
		Play.NoExceptions();
	}

	[Fact]
	public void APuzzleThwompHurtsTheHeroOnlyJustAfterItLands ()
	{
		HeroWorld w = Play.Level(new Vector3(-7, -2, 0)).Wake();
		GameObject block = Play.Asleep("Thwomp", -4, 3, "Movable");
		block.transform.parent = Play.Thing("Rail", -4, 0).transform;
		block.AddComponent<BoxCollider>();
		TumperPuzzleLogic t = block.AddComponent<TumperPuzzleLogic>();
		t.ClampedPosition = t.ClampXAxis = true;
		t.topClamp = 3;
		t.bottomClamp = -2;
		t.upEffect = t.downEffect = "Landed";
		// The partner is a bare object, and both effect messages are named "Landed".
		t.thingToTargetAfterDrop = Play.Thing("Partner", 8, 0);
		block.SetActive(true);
		int health = HealthLevel.kuHealth;
		Play.Drag(block, -4, -4);
		// One second after the drop, the hero stepping under the block takes no damage.
		Host.Run(1);
		w.hero.transform.position = new Vector3(-4.6f, -2, 0);
		Host.Step();
		Assert.Equal(health, HealthLevel.kuHealth);
		w.hero.transform.position = new Vector3(-7, -2, 0);
		Play.Drag(block, -4, 4);
		// Raised and dropped again, with the hero moved under it for a single step right after
		// landing, he loses 10 health.
		Play.Drag(block, -4, -4);
		w.hero.transform.position = new Vector3(-4.6f, -2, 0);
		Host.Step();
		Assert.Equal(health - 10, HealthLevel.kuHealth);
	}

	static Texture2D Picture (string name) { return new Texture2D(1, 1) { name = name }; }

	[Fact]
	public void TheVaultComputerShowsThreePicturesWhilePausedThenBlinksItsButton ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject vault = Play.Asleep("VaultComputer", 0, 1, "Interactive");
		Play.Box(vault, 1, 1);
		VaultComputer v = vault.AddComponent<VaultComputer>();
		// Four images are given, but the test expects the sequence to end after the third.
		v.imagesToShow = new[] { Picture("page1"), Picture("page2"), Picture("page3"), Picture("page4") };
		v.button = Play.Asleep("Button", 0, 5);
		MeshRenderer light = v.button.AddComponent<MeshRenderer>();
		vault.SetActive(true);
		Host.Step();
		Assert.Equal(10, w.heroScript.attackRange);
		Play.Click(vault);
		Host.Step();
		Assert.True(IsPaused.isPaused);
		// Each page fills the whole screen while the game is paused.
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Host.Find("page1").rect);
		Host.Click("page1");
		Assert.NotNull(Host.Find("page2"));
		// Joystick1Button1 advances a page just as a click does.
		Host.Press(KeyCode.Joystick1Button1);
		Assert.NotNull(Host.Find("page3"));
		Assert.True(IsPaused.isPaused);
		// Clicking the third page ends the show, unpauses and activates the button. Its light then
		// goes off at about 1.05 s and back on a second later.
		Host.Click("page3");
		Assert.False(IsPaused.isPaused);
		Assert.Null(Host.Find("page1"));
		Assert.True(v.button.activeSelf);
		Host.Run(1.05f);
		Assert.False(light.enabled);
		Host.Run(1);
		Assert.True(light.enabled);
		// Once disableBlink is received, the light stays on through four more seconds.
		vault.SendMessage("disableBlink", null, SendMessageOptions.RequireReceiver);
		Host.Run(4);
		Assert.True(light.enabled);
		Play.NoExceptions();
	}

	// ---- J27: the beam once what crossed it has moved ----

	// The hero's weapon on the Ignore Raycast layer, so the beam meets the hero himself.
	[Fact]
	public void TheBeamGrowsBackOnceTheHeroHasWalkedOutOfIt ()
	{
		HeroWorld w = Play.Level(new Vector3(3, -3, 0)).Wake();
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		w.weapon.layer = 2;
		LaserEmiter beam = LaserLevel(2).emitter.GetComponent<LaserEmiter>();
		// With the hero at (0, -3) in the beam, its end lies between -4 and -2; once he walks back
		// to x 3, it returns to -196.
		Play.WalkTo(w, 0, -3);
		Assert.InRange(beam.end.y, -4, -2);
		Play.WalkTo(w, 3, -3);
		Assert.Equal(-196, beam.end.y);
		// A rock is placed at (0, -8) before the hero crosses the beam a second time, and the end
		// is checked again after he leaves.
		Play.Thing("Rock", 0, -8).AddComponent<BoxCollider>();
		Play.WalkTo(w, 0, -3);
		Play.WalkTo(w, 3, -3);
		Assert.Equal(-196, beam.end.y);
	}

	[Fact]
	public void ASplitterPutInTheBeamAboveAnotherPutsTheOtherOut ()
	{
		Play.Level(new Vector3(3, -3, 0)).Wake();
		Laser l = LaserLevel(2);
		GameObject below = Play.Thing("Splitter2", 0, -2, "Movable");
		below.AddComponent<BoxCollider>();
		below.AddComponent<LineRenderer>();
		below.AddComponent<LaserSplitter>();
		// The lower splitter already sits in the beam at (0, -2), and after one step its line is
		// on. Dragging the other splitter to (0, 1) above it takes the beam, and the lower line
		// goes out.
		Host.Step();
		Assert.True(below.GetComponent<LineRenderer>().enabled);
		Play.Drag(l.splitter, 0, 1);
		Assert.True(l.splitter.GetComponent<LineRenderer>().enabled);
		Assert.False(below.GetComponent<LineRenderer>().enabled);
	}
}
