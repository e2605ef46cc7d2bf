/*
 * Builds small scenes of scenery and tooltip objects with Obj, Sprite and Load, steps the host
 * clock and asserts what the scripts did to positions, animations, GUI draws and sounds. Obj parks
 * every parentless object inactive in the shared asleep list. Load installs a build callback that
 * creates the scene and only then activates those roots, so each script wakes with its fields
 * already set. Each test therefore calls Load first and then reads objects back by name through
 * GameObject.Find or Anim.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J37: the ambient scenery (animals, birds, droplets, clouds, blinking and bobbing) and the touch
// and swipe tooltips.
public class SceneryTests : HostTest
{
	/// <summary>
	/// Roots made by Obj during a build, held inactive until Load's callback wakes them; being
	/// static, the list is shared by every test and is emptied after each wake-up.
	/// </summary>
	static readonly List<GameObject> asleep = new List<GameObject>();

	// A scene object: its scripts wake when the level is built, once their fields are set.
	static GameObject Obj (string name, Vector3 position, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		// Children are not parked: a child is only live when every ancestor is active, so it stays
		// dormant until its root wakes.
		if (parent != null) go.transform.parent = parent;
		else { go.SetActive(false); asleep.Add(go); }
		go.transform.position = position;
		return go;
	}

	static PackedSprite Sprite (GameObject go, params string[] names)
	{
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		// Every clip gets four frames at 10 frames a second, so one pass lasts 0.4 seconds and the
		// last frame index is 3, which the flower test reads back.
		sprite.animations = names.Select(n => new SpriteAnimation { name = n, frameCount = 4, framerate = 10 }).ToArray();
		return sprite;
	}

	static void Load (string level, System.Action build)
	{
		// The callback runs the build, then activates the parked roots in creation order and
		// empties the list so the next Load starts with none.
		Host.BuildLevel = name => { build(); foreach (GameObject go in asleep) go.SetActive(true); asleep.Clear(); };
		Host.LoadLevel(level);
	}

	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so this throws unless the
	/// named object is live.
	/// </summary>
	static string Anim (string name) { return GameObject.Find(name).GetComponent<PackedSprite>().CurrentAnimationName; }

	// The Morrigan's hall: a blinking eye, a butterfly, a storm cloud with its light layer, a
	// dripping ceiling, a flashing screen and a bobbing lantern.
	static void MorriganHall ()
	{
		Sprite(Obj("Eye", new Vector3(-4, 2, 0)), "Blink").gameObject.AddComponent<EyeBlink>();
		Sprite(Obj("Butterfly", new Vector3(3, 2, 0)), "Flying").gameObject.AddComponent<Butterfly>();
		GameObject cloud = Obj("StormCloud", Vector3.zero);
		Sprite(cloud, "Clouds");
		MorriganClouds clouds = cloud.AddComponent<MorriganClouds>();
		// The cloud's travel bounds; the test treats any frame on which the cloud's x grows as a
		// wrap.
		clouds.outOfRange = -10;
		clouds.popBackRange = 10;
		clouds.lightlayer = Obj("LightLayer", Vector3.zero);
		clouds.lightlayer.AddComponent<MeshRenderer>();

		// The droplet comes from the host as a prefab rather than a scene object, so it is not
		// parked; the test finds its spawned copies as Droplet(Clone) children of the ceiling.
		DropletDrop drop = Host.NewPrefab("Droplet").AddComponent<DropletDrop>();
		drop.dropletSpeed = 2;
		drop.killDelay = 1.4f;
		GameObject ceiling = Obj("Ceiling", new Vector3(6, 4, 0));
		Droplet drip = ceiling.AddComponent<Droplet>();
		drip.droplet = drop.gameObject;
		drip.timeDelay = 1;
		drip.splashDelay = 0.5f;
		// Parented to the ceiling, so it wakes with the ceiling instead of joining the asleep
		// list.
		drip.DripSplash = Obj("Splash", new Vector3(6, 0, 0), ceiling.transform);
		Sprite(drip.DripSplash, "Splash");

		Obj("Screen", Vector3.zero).AddComponent<MeshRenderer>().gameObject.AddComponent<ScreenBlink>();
		Obj("Lantern", new Vector3(0, 1, 0)).AddComponent<BobUpAndDown>().BobAmount = 0.5f;
		Obj("Leaves", Vector3.zero).AddComponent<LeafOverlay>();
	}

	[Fact]
	public void SceneryAnimatesOnItsTimers ()
	{
		Load("dungeon_morrigan_Beta", MorriganHall);
		Transform butterfly = GameObject.Find("Butterfly").transform, cloud = GameObject.Find("StormCloud").transform;
		Transform ceiling = GameObject.Find("Ceiling").transform, lantern = GameObject.Find("Lantern").transform;
		Transform leaves = GameObject.Find("Leaves").transform;
		Renderer light = GameObject.Find("LightLayer").renderer, screen = GameObject.Find("Screen").renderer;
		// After 0.9 seconds the eye has not started blinking; the 300 frames that follow must show
		// Blink.
		Host.Run(0.9f);
		Assert.Null(Anim("Eye"));

		bool cloudWrapped = false, lightWentOff = false, dropFell = false;
		int flashes = 0, mostDrops = 0;
		// bobLow starts at 9 and bobHigh at -9 so the first frame's lantern height replaces both.
		float lastX = cloud.position.x, wander = 0, bobLow = 9, bobHigh = -9, leafHigh = 0;
		bool shown = screen.enabled;
		for (int frame = 0; frame < 300; frame++)
		{
			Host.Step();
			// The flag rests only on x growing on some frame; steady movement the other way would
			// leave it false.
			cloudWrapped |= cloud.position.x > lastX;
			lastX = cloud.position.x;
			lightWentOff |= !light.enabled;
			if (screen.enabled != shown) { flashes++; shown = screen.enabled; }
			// Largest offset from the butterfly's start (3, 2) on either axis; the assert later
			// wants it between 0.3 and about 1.
			wander = System.Math.Max(wander, System.Math.Max(System.Math.Abs(butterfly.position.x - 3), System.Math.Abs(butterfly.position.y - 2)));
			bobLow = System.Math.Min(bobLow, lantern.position.y);
			bobHigh = System.Math.Max(bobHigh, lantern.position.y);
			leafHigh = System.Math.Max(leafHigh, leaves.position.x);
			// Enumerating a Transform yields its direct children, so this counts the drops hanging
			// under the ceiling on this frame.
			List<Transform> drops = ceiling.Cast<Transform>().Where(t => t.name == "Droplet(Clone)").ToList();
			mostDrops = System.Math.Max(mostDrops, drops.Count);
			// The ceiling is at y 4, so a drop below 3 has fallen more than a unit.
			dropFell |= drops.Any(t => t.position.y < 3);
		}

		Assert.Equal("Blink", Anim("Eye"));
		Assert.Equal("Flying", Anim("Butterfly"));
		Assert.InRange(wander, 0.3f, 1.01f);
		Assert.True(cloudWrapped && lightWentOff);
		Assert.Equal("Clouds", Anim("StormCloud"));
		Assert.True(dropFell);
		// At most one drop was ever alive at once, and at least one was seen.
		Assert.Equal(1, mostDrops);
		Assert.Equal("Splash", Anim("Splash"));
		Assert.True(flashes > 20);
		// The lantern starts at y 1 with BobAmount 0.5, so these bounds expect it to move between
		// its start and about half a unit above.
		Assert.InRange(bobLow, 0.99f, 1.1f);
		Assert.InRange(bobHigh, 1.4f, 1.51f);
		// The leaves drift right to somewhere between 1.5 and 2 and end within 0 to 2.
		Assert.InRange(leafHigh, 1.5f, 2.01f);
		Assert.InRange(leaves.position.x, 0, 2.01f);
		Assert.Empty(Host.Errors);
	}

	// The training grounds: the camera, a lever with a touch hint and a crate with a swipe hint,
	// both used through Interact.
	static void TrainingGrounds ()
	{
		// Tagged MainCamera so Camera.main returns it.
		Obj("Main Camera", new Vector3(0, 0, -10), null, "MainCamera").AddComponent<Camera>();
		GameObject lever = Usable("Lever", new Vector3(2, 1, 0));
		// The hints are children of their objects, so they wake with them and BroadcastMessage
		// sent to the lever or crate reaches them.
		touchToolTip touch = Obj("TouchTip", Vector3.zero, lever.transform).AddComponent<touchToolTip>();
		touch.parent = lever;
		// Textures are named so Drawn can pick each hint's record out of the frame's GUI draws.
		touch.background = new Texture2D(4, 4) { name = "tipBack" };
		touch.fingerPrint = new Texture2D(4, 4) { name = "tipFinger" };
		GameObject crate = Usable("Crate", new Vector3(-2, -1, 0));
		SwipeToolTip swipe = Obj("SwipeTip", Vector3.zero, crate.transform).AddComponent<SwipeToolTip>();
		swipe.parent = crate;
		swipe.background = new Texture2D(4, 4) { name = "swipeCircle" };
		swipe.fingerPrint = new Texture2D(4, 4) { name = "swipeFinger" };
		// Circle sizes in pixels; the tooltip test expects the drawn circle to reach 120 wide at
		// most.
		swipe.smallCircle = 60;
		swipe.bigCircle = 120;
	}

	/// <summary>
	/// Makes a parked interactive object whose Interact is flagged as a tooltip and does something
	/// on use, with an Interactions component beside it.
	/// </summary>
	static GameObject Usable (string name, Vector3 position)
	{
		GameObject thing = Obj(name, position);
		Interact interact = thing.AddComponent<Interact>();
		interact.isTooltip = true;
		interact.thingToDo = Interact.Interactions.DoSomething;
		thing.AddComponent<Interactions>();
		return thing;
	}

	/// <summary>
	/// Finds this frame's draw of the named texture; SingleOrDefault throws if it was drawn twice
	/// and gives null if not drawn, so callers reading rect or color also fail when the hint is
	/// missing.
	/// </summary>
	static GUIRecord Drawn (string texture) { return Host.Drawn.SingleOrDefault(r => r.texture != null && r.texture.name == texture); }

	[Fact]
	public void TooltipsDrawTheirHintsOverTheirObjectsUntilTheHeroUsesThem ()
	{
		Load("village_trainingGrounds_Beta", TrainingGrounds);
		Host.Run(0.9f);
		Rect back = Drawn("tipBack").rect;
		// Worked: screen centre (512, 384), 76.8 pixels per unit, lever at (2, 1): left 512 +
		// 153.6 = 665.6, top 384 - 76.8 - 158 = 149.2, so the 186 by 158 background has its
		// lower-left corner on the lever's screen point.
		Assert.Equal(new Rect(512 + 2 * 76.8f, 768 - 384 - 76.8f - 158, 186, 158), back);
		// dim starts above and bright below any expected alpha; low tracks the largest GUI y, the
		// lowest point on screen, and high the smallest.
		float dim = 2, bright = 0, low = 0, high = 768, widest = 0;
		for (int frame = 0; frame < 39; frame++)
		{
			Host.Step();
			dim = System.Math.Min(dim, Drawn("tipFinger").color.a);
			bright = System.Math.Max(bright, Drawn("tipFinger").color.a);
			Rect circle = Drawn("swipeCircle").rect, finger = Drawn("swipeFinger").rect;
			// The crate at x -2 maps to 512 - 153.6 = 358.4, and the circle stays centred there
			// while it grows.
			Assert.Equal(512 - 2 * 76.8f, circle.center.x, 2);
			low = System.Math.Max(low, finger.center.y);
			high = System.Math.Min(high, finger.center.y);
			widest = System.Math.Max(widest, circle.width);
		}
		Assert.True(dim < 0.3f && bright > 1.7f);
		// The finger's path spans 300 pixels from top to bottom within the 39 frames.
		Assert.Equal(300, low - high, 0);
		Assert.Equal(120, widest, 1);

		// Activate reaches Interact and the hint children through BroadcastMessage; a second later
		// neither hint draws anything.
		GameObject.Find("Lever").BroadcastMessage("Activate");
		GameObject.Find("Crate").BroadcastMessage("Activate");
		Host.Run(1);
		Assert.Empty(Host.Drawn);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTouchHintsPulseDoesNotDimTheSwipeHintDrawnAfterIt ()
	{
		Load("village_trainingGrounds_Beta", TrainingGrounds);
		for (int frame = 0; frame < 20; frame++)
		{
			Host.Step();
			// While the touch finger's alpha swings, the swipe circle drawn after it must keep
			// alpha 1 on every frame.
			Assert.Equal(1, Drawn("swipeCircle").color.a);
		}
	}

	[Fact]
	public void ASwipeHintTurnedOffAndOnMidCycleRunsOneLoopFromItsObject ()
	{
		Load("village_trainingGrounds_Beta", TrainingGrounds);
		GameObject crate = GameObject.Find("Crate");
		Host.Run(0.5f);
		// Toggled at 0.5 seconds, part way through a swipe.
		crate.BroadcastMessage("TurnOffTooltip");
		crate.BroadcastMessage("TurnOnTooltip");
		Host.Run(1);
		float low = 0, high = 768;
		for (int frame = 0; frame < 100; frame++)
		{
			Host.Step();
			low = System.Math.Max(low, Drawn("swipeFinger").rect.center.y);
			high = System.Math.Min(high, Drawn("swipeFinger").rect.center.y);
		}
		// After the toggle the finger still spans exactly 300 pixels, one full loop.
		Assert.Equal(300, low - high, 0);

		crate.BroadcastMessage("TurnOffTooltip");
		Host.Run(1);
		crate.BroadcastMessage("TurnOnTooltip");
		Host.Step(2);
		// Two frames after turning back on, the finger is at the lowest point seen, where the loop
		// starts at the object.
		Assert.Equal(low, Drawn("swipeFinger").rect.center.y, 1);
	}

	[Fact]
	public void TheBunnyHopsUntilItsTenthHitThenDiesAndIsGoneSevenSecondsLater ()
	{
		Load("wasteland_glade_Beta", () => {
			GameObject hare = Obj("Bunny", Vector3.zero);
			hare.AddComponent<AudioSource>();
			Sprite(Obj("BunnySprite", Vector3.zero, hare.transform), "lollop", "Paw", "Death");
			Obj("Confetti", Vector3.zero, hare.transform).AddComponent<ParticleSystem>();
			Bunny bunny = hare.AddComponent<Bunny>();
			// Equal bounds fix the random wait at 1 second; after 1.6 seconds the bunny sits at x
			// -1, one Distance left of its start.
			bunny.randomMin = bunny.randomMax = 1;
			bunny.Distance = 1;
			bunny.speed = 0.5f;
			bunny.yay = new[] { new AudioClip("yay", 1), new AudioClip("yippee", 1) };
		});
		GameObject bunnyObject = GameObject.Find("Bunny");
		Host.Run(1.6f);
		Assert.Equal(-1, bunnyObject.transform.position.x, 3);
		Assert.Equal("lollop", Anim("BunnySprite"));
		// Nine hits leave it hopping and silent; the tenth switches it to Death and plays exactly
		// one of the two clips.
		for (int hit = 0; hit < 9; hit++) bunnyObject.BroadcastMessage("TakeDamage", 1);
		Assert.Equal("lollop", Anim("BunnySprite"));
		Assert.Empty(Host.SoundsPlayed);

		bunnyObject.BroadcastMessage("TakeDamage", 1);
		Assert.Equal("Death", Anim("BunnySprite"));
		Assert.Single(Host.SoundsPlayed);
		// It stays at x -1 through 6.8 seconds and is destroyed by 7.1.
		Host.Run(6.8f);
		Assert.Equal(-1, bunnyObject.transform.position.x, 3);
		Host.Run(0.3f);
		// Unity's overloaded == reports a destroyed object as null even though the C# reference
		// remains.
		Assert.True(bunnyObject == null);
	}

	// A meadow: the hero, a fox, a flock of swifts with their sound behind a bird trigger, and a
	// hiding flower.
	static void Meadow ()
	{
		// Ku is the only object tagged Hero; the fox has a collider too and acts as the non-hero
		// passer-by.
		Obj("Ku", new Vector3(-20, 0, 0), null, "Hero").AddComponent<BoxCollider>();
		Obj("Fox", new Vector3(-20, 5, 0)).AddComponent<BoxCollider>();
		GameObject flock = Obj("Flock", Vector3.zero);
		flock.AddComponent<BoxCollider>().isTrigger = true;
		flock.AddComponent<BirdTrigger>();
		for (int i = 0; i < 2; i++)
		{
			// Two swifts under the flock trigger, each holding itself as swift, with xPos -8 and
			// speed 4.
			GameObject swift = Obj("Swift" + i, new Vector3(1 + i, 10, 0), flock.transform);
			Sprite(swift, "Fly", "Hover");
			SwiftBird bird = swift.AddComponent<SwiftBird>();
			bird.swift = swift;
			bird.xPos = -8;
			bird.speed = 4;
		}
		GameObject swillips = Obj("Swillips", Vector3.zero, flock.transform);
		swillips.AddComponent<AudioSource>().clip = new AudioClip("swillips", 2);
		swillips.AddComponent<swillipsAudio>();
		GameObject patch = Obj("FlowerPatch", new Vector3(10, 0, 0));
		patch.AddComponent<BoxCollider>().isTrigger = true;
		// The flower is a child of its patch trigger; its single QuickHide clip has frames 0 to 3.
		patch.AddComponent<HidingFlowerProximity>().Flower = Obj("Flower", new Vector3(10, 0, 0), patch.transform);
		Sprite(patch.GetComponent<HidingFlowerProximity>().Flower, "QuickHide");
	}

	/// <summary>
	/// Moves an object to (x, 0, 0), so the fox at y 5 also drops onto the trigger row, then steps
	/// one frame so triggers see the new position.
	/// </summary>
	static void MoveTo (string name, float x) { GameObject.Find(name).transform.position = new Vector3(x, 0, 0); Host.Step(); }

	[Fact]
	public void OnlyTheHeroSetsTheSwiftsOffOnceAndMakesTheFlowerHideUntilHeLeaves ()
	{
		Load("wasteland_beginning_Beta", Meadow);
		Host.Run(3);
		Assert.NotNull(Anim("Swift0"));
		// The fox walks through both triggers: the swifts stay at x 1 and the flower never starts
		// an animation.
		MoveTo("Fox", 0);
		MoveTo("Fox", 10);
		Host.Run(1);
		Assert.Equal(1, GameObject.Find("Swift0").transform.position.x);
		Assert.Null(Anim("Flower"));

		// The hero enters, leaves and re-enters the flock: swillips plays once and the swifts
		// start moving left.
		MoveTo("Ku", 0);
		MoveTo("Ku", -20);
		MoveTo("Ku", 0);
		Assert.Single(Host.SoundsPlayed, c => c.name == "swillips");
		Assert.True(GameObject.Find("Swift0").transform.position.x < 1);
		// Within 2.6 more seconds both swifts are destroyed.
		Host.Run(2.6f);
		Assert.Null(GameObject.Find("Swift0"));
		Assert.Null(GameObject.Find("Swift1"));

		PackedSprite flower = GameObject.Find("Flower").GetComponent<PackedSprite>();
		// After 0.5 seconds in the patch the four-frame clip holds its last frame, 3; after 0.5
		// seconds away it is back at frame 0.
		MoveTo("Ku", 10);
		Host.Run(0.5f);
		Assert.Equal("QuickHide", flower.CurrentAnimationName);
		Assert.Equal(3, flower.CurrentFrame);
		MoveTo("Ku", -20);
		Host.Run(0.5f);
		Assert.Equal(0, flower.CurrentFrame);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ABushWithButterfliesLetsOutAPairThatFliesAroundItForThreeSeconds ()
	{
		Load("wasteland_glade_Beta", () => {
			// Both butterflies start far off at (-30, 5) and stay there; the bush's butterflies
			// appear as clones named with (Clone).
			Sprite(Obj("OrangeButterfly", new Vector3(-30, 5, 0)), "Flying").gameObject.AddComponent<Butterfly>();
			Sprite(Obj("BlueButterfly", new Vector3(-30, 5, 0)), "Flying").gameObject.AddComponent<Butterfly>();
			GameObject bush = Obj("Bush", new Vector3(10, 0, 0));
			bush.AddComponent<BoxCollider>().isTrigger = true;
			bush.AddComponent<Bush>().doesHaveButterFlies = true;
			Obj("Ku", new Vector3(-20, 0, 0), null, "Hero").AddComponent<BoxCollider>();
		});
		// One frame runs before the hero steps into the bush.
		Host.Step();
		MoveTo("Ku", 10);
		Host.Run(2.5f);
		foreach (string name in new[] { "OrangeButterfly(Clone)", "BlueButterfly(Clone)" })
		{
			Vector3 at = GameObject.Find(name).transform.position;
			// Each clone stays within a unit of the bush at (10, 0) on both axes and sits at z
			// -78.
			Assert.True(System.Math.Abs(at.x - 10) <= 1 && System.Math.Abs(at.y) <= 1 && at.z == -78);
			Assert.Equal("Flying", Anim(name));
		}
		// By 3.1 seconds the clones are gone while the originals remain.
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("OrangeButterfly(Clone)"));
		Assert.Null(GameObject.Find("BlueButterfly(Clone)"));
		Assert.NotNull(GameObject.Find("OrangeButterfly"));
	}

	[Fact]
	public void TheRandomizerPlaysItsAnimationsInTurnSkippingAnEmptyThirdAndItsBunnyHopsBackAndForth ()
	{
		Load("village_residential_Beta", () => {
			AnimationRandomizer owl = Sprite(Obj("Owl", Vector3.zero), "Look", "Hoot", "Preen").gameObject.AddComponent<AnimationRandomizer>();
			AnimationRandomizer hare = Sprite(Obj("Hare", Vector3.zero), "Look", "Hoot", "Preen").gameObject.AddComponent<AnimationRandomizer>();
			foreach (AnimationRandomizer r in new[] { owl, hare })
			{
				r.Anim1 = "Look";
				r.Anim2 = "Hoot";
				// An empty third name makes the owl go Look, Hoot, Look; the hare's third is set
				// to Preen below.
				r.Anim3 = "";
				// Equal bounds put every switch exactly one second apart, so checks at 1.5, 2.5
				// and 3.5 seconds each land mid-interval.
				r.minTime = r.maxTime = 1;
			}
			hare.Anim3 = "Preen";
			hare.isBunny = true;
			hare.Distance = 2;
			hare.speed = 0.5f;
		});
		Host.Run(1.5f);
		Assert.Equal(new[] { "Look", "Look" }, new[] { Anim("Owl"), Anim("Hare") });
		Host.Run(1);
		Assert.Equal(new[] { "Hoot", "Hoot" }, new[] { Anim("Owl"), Anim("Hare") });
		Host.Run(1);
		Assert.Equal(new[] { "Look", "Preen" }, new[] { Anim("Owl"), Anim("Hare") });
		// While the hare plays Preen it is at x -2, one Distance left, and 1.5 seconds later it is
		// back at 0.
		Assert.Equal(-2, GameObject.Find("Hare").transform.position.x, 3);
		Host.Run(1.5f);
		Assert.Equal(0, GameObject.Find("Hare").transform.position.x, 3);
	}

	[Fact]
	public void TintAllReachesTheFlashOfEveryChildAndLeavesHiddenOnesHidden ()
	{
		Color tint = new Color(0.2f, 0.4f, 0.6f, 1);
		Load("dungeon_mainHall_Beta", () => {
			GameObject guards = Obj("Guards", Vector3.zero);
			for (int i = 0; i < 3; i++)
			{
				GameObject guard = Obj("Guard" + i, Vector3.zero, guards.transform);
				guard.AddComponent<MeshRenderer>();
				guard.AddComponent<DamageFlash>();
				// Guard1 is switched off before the scene wakes.
				guard.SetActive(i != 1);
			}
			guards.AddComponent<TintAll>().tint = tint;
		});
		Host.Step();
		Transform group = GameObject.Find("Guards").transform;
		Assert.Equal(new[] { true, false, true }, group.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		// Every child, the inactive one included, gets the tint as its DamageFlash colorStart, and
		// no activation flag changes.
		Assert.All(group.Cast<Transform>(), t => Assert.Equal(tint, t.GetComponent<DamageFlash>().colorStart));
	}
}
