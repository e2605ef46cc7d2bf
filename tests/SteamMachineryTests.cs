/*
 * Builds the steam puzzles of a woken hero level and plays them through by clicking, dragging,
 * walking and broadcasting damage, then checks quest stages, sound counts, colliders and loaded
 * levels. LeverLevel, PillarLevel and NewLift each assemble their objects with Play helpers and
 * return handles to them, and they leave the scripted object inactive until every field is set.
 * Some tests call a builder a second time after a win or a failure to check how a fresh copy
 * starts, given what the quest manager has recorded. The lift and keyhole test relies on message
 * names ("ActivateLift", "SteamOff") that must match the methods on the target objects.
 */
using UnityEngine;
using Xunit;

// J28: the steam machinery: the lever lock of the steam door, the pillars of the old gate, the
// bull's keyhole and lift, and the steam vents.
public class SteamMachineryTests : HostTest
{
	/// <summary>
	/// Holds handles to a built lever puzzle so tests can pull levers and inspect the door, loader,
	/// barrier, shadow and quest state.
	/// </summary>
	class Levers
	{
		public SteamLockMechanic lockScript;
		/// <summary>
		/// Index i holds lever i + 1 and its down sprite.
		/// </summary>
		public GameObject[] levers = new GameObject[4], down = new GameObject[4];
		public GameObject door, loader, barrier, shadow;
		public QuestManager quests;
	}

	// Four levers worth 1, 2, 3 and 4; 7 opens the steam door, 9 is too much.
	static Levers LeverLevel (HeroWorld w)
	{
		Levers l = new Levers();
		l.quests = w.gameManager.GetComponent<QuestManager>();
		GameObject steamLock = Play.Asleep("SteamLock", 0, 0);
		Play.Sound(steamLock, "clunk");
		l.lockScript = steamLock.AddComponent<SteamLockMechanic>();
		SteamLockMechanic s = l.lockScript;
		// Pulls of 3 then 4 reach the win total of 7, and pulls of 2, 3 and 4 reach the fail total
		// of 9.
		s.Lever1Amount = 1; s.Lever2Amount = 2; s.Lever3Amount = 3; s.Lever4Amount = 4;
		s.winAmount = 7;
		s.failAmount = 9;
		s.arrow = Play.Thing("Arrow", 0, 5);
		l.door = s.steamDoor = Play.Thing("SteamDoor", 0, 7);
		Play.Sprite(l.door, "PowerOn");
		l.loader = s.levelLoader = Play.Asleep("LevelLoader", 0, 8);
		l.barrier = s.barrier = Play.Thing("Barrier", 0, 6);
		l.shadow = s.doorShadow = Play.Thing("DoorShadow", 0, 7);
		for (int i = 0; i < 4; i++)
		{
			// The levers stand at x = -3, -1, 1 and 3 with the "Interactive" tag, each with a
			// 1-by-1 box so it can be clicked.
			GameObject lever = l.levers[i] = Play.Thing("Lever" + (i + 1), 2 * i - 3, 2, "Interactive");
			Play.Box(lever, 1, 1);
			lever.AddComponent<Interact>().thingToDo = Interact.Interactions.DoSomething;
			Interactions pull = lever.AddComponent<Interactions>();
			pull.ObjectToTargetAfterInteract = steamLock;
			// Each lever is set to target the lock with the name "Lever1" to "Lever4", which must
			// match the lock's method names.
			pull.FunctionToCall = "Lever" + (i + 1);
			l.down[i] = Play.Thing("LeverDown" + (i + 1), 2 * i - 3, 2);
			// The down sprites start hidden, and a counted pull shows the matching one.
			l.down[i].AddComponent<MeshRenderer>().enabled = false;
		}
		s.lever1 = l.levers[0]; s.lever2 = l.levers[1]; s.lever3 = l.levers[2]; s.lever4 = l.levers[3];
		s.levelDown1Sprite = l.down[0]; s.levelDown2Sprite = l.down[1]; s.levelDown3Sprite = l.down[2]; s.levelDown4Sprite = l.down[3];
		steamLock.SetActive(true);
		return l;
	}

	// An asleep lift at (-5, -3) that rises to (-5, 3) at speed 4.
	static Lift NewLift ()
	{
		// The lift is returned inactive so callers can set ready, LoadOnArive or LevelToLoad
		// before waking it.
		GameObject lift = Play.Asleep("Lift", -5, -3);
		Play.Box(lift, 2, 2, true);
		Play.Sound(lift, "liftHum");
		Lift l = lift.AddComponent<Lift>();
		// The destination is 6 units straight above the lift's start.
		l.Destination = Play.Thing("LiftTop", -5, 3).transform;
		l.Speed = 4;
		return l;
	}

	static void Pull (Levers l, int lever)
	{
		// Lever numbers are 1-based, as the lock's method names are.
		Play.Click(l.levers[lever - 1]);
		Host.Step();
	}

	[Fact]
	public void LeversAddingUpToTheWinAmountPowerTheSteamDoor ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Levers l = LeverLevel(w);
		Pull(l, 3);
		Assert.Equal(QuestManager.QuestStages.InProgress, l.quests.SteamDoor);
		Assert.True(l.down[2].renderer.enabled);
		// Two seconds pass between pulls, because the next test shows that quick repeat pulls are
		// not counted.
		Host.Run(2);
		// The pull of 4 brings the total from 3 to 7, the win amount, so the quest completes and
		// "win" plays once.
		Pull(l, 4);
		Assert.Equal(QuestManager.QuestStages.Completed, l.quests.SteamDoor);
		Assert.Equal(1, Play.Played("win"));
		Host.Run(3);
		Assert.Equal("PowerOn", Play.Anim(l.door));
		// On completion the door shadow is pushed to z = -60 and the barrier is destroyed.
		Assert.Equal(-60, l.shadow.transform.position.z);
		Assert.True(l.loader.activeSelf);
		Assert.True(l.barrier == null);
		Assert.All(l.levers, lever => Assert.False(lever.collider.enabled));
		Assert.All(l.down, d => Assert.False(d.renderer.enabled));
		Assert.Equal(2.5f, w.heroScript.attackRange);
		// A freshly built lock in the same session starts with its loader already awake, because
		// the quest is recorded as complete.
		Assert.True(LeverLevel(w).loader.activeSelf);
		Play.NoExceptions();
	}

	[Fact]
	public void TooMuchPressureResetsTheLeversAndAQuickSecondPullIsIgnored ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Levers l = LeverLevel(w);
		Pull(l, 4);
		Pull(l, 1);
		Pull(l, 4);
		// The pulls of 4 then 1 make 5, and the immediate repeat of lever 4 adds nothing.
		Assert.Equal(5, l.lockScript.counter);
		Host.Run(2);
		Pull(l, 4);
		Pull(l, 1);
		// After the two-second wait, pulls of 4 then 1 leave the counter at 0 with lever 4's down
		// sprite hidden.
		Assert.Equal(0, l.lockScript.counter);
		Assert.False(l.down[3].renderer.enabled);
		foreach (int lever in new[] { 2, 3, 4 })
		{
			Host.Run(2);
			Pull(l, lever);
		}
		// Pulls of 2, 3 and 4 made two seconds apart reach exactly the fail amount of 9, which
		// locks every lever.
		Assert.Equal(9, l.lockScript.counter);
		Assert.All(l.levers, lever => Assert.False(lever.collider.enabled));
		Host.Run(7);
		// Seven seconds later the counter is back to 0 and the levers can be used again, but the
		// quest is still only InProgress.
		Assert.Equal(0, l.lockScript.counter);
		Assert.All(l.levers, lever => Assert.True(lever.collider.enabled));
		Assert.All(l.down, d => Assert.False(d.renderer.enabled));
		Assert.False(l.loader.activeSelf);
		Assert.Equal(QuestManager.QuestStages.InProgress, l.quests.SteamDoor);
		Assert.Equal(10, w.heroScript.attackRange);
		// After a failure, a fresh lock does not start with its loader awake.
		Assert.False(LeverLevel(w).loader.activeSelf);
	}

	class Pillars
	{
		public PillarHolder holder;
		public GameObject[] pillars = new GameObject[4];
		public GameObject gate;
	}

	// Four pillars the hero strikes, and the old gate they open.
	static Pillars PillarLevel ()
	{
		Pillars p = new Pillars();
		p.gate = Play.Thing("OldGate", 0, 8);
		Play.Sprite(p.gate, "Open");
		Play.Box(p.gate, 4, 1);
		Play.Sound(p.gate, "gate");
		GameObject holder = Play.Asleep("Pillars", 0, 0);
		p.holder = holder.AddComponent<PillarHolder>();
		p.holder.Gate = p.gate;
		for (int i = 0; i < 4; i++)
		{
			// The pillars stand 3 units apart at x = -4.5, -1.5, 1.5 and 4.5, tagged "Enemy" and
			// parented to the holder.
			GameObject pillar = p.pillars[i] = Play.Thing("Pillar" + i, 3 * i - 4.5f, 2, "Enemy", holder);
			Play.Box(pillar, 1, 1);
			Play.Sound(pillar, "steam");
			// Emission starts off, and the slow-strike test checks that it is off again after the
			// timeout.
			pillar.AddComponent<ParticleSystem>().enableEmission = false;
			GameObject sprite = Play.Thing("PillarSprite", pillar.transform.position.x, 2, "Untagged", pillar);
			Play.Sprite(sprite, "Hit");
			sprite.AddComponent<Depth>().enabled = false;
			Pillar script = pillar.AddComponent<Pillar>();
			script.pillarGO = sprite;
			script.pillarHit = HeroWorld.Clip("thud");
		}
		holder.SetActive(true);
		// A step after activation lets the holder and pillars start before the test strikes them.
		Host.Step();
		return p;
	}

	[Fact]
	public void PillarsStruckTogetherOpenTheOldGate ()
	{
		Inventory.hasSword = true;
		HeroWorld w = Play.Level(new Vector3(0, -1, 0)).Wake();
		Pillars p = PillarLevel();
		foreach (GameObject pillar in p.pillars)
		{
			Play.Click(pillar);
			// Clicks 1.05 seconds apart land all four strikes inside the four-second window.
			Host.Run(1.05f);
		}
		Assert.Equal(QuestManager.QuestStages.Completed, w.gameManager.GetComponent<QuestManager>().OldGate);
		Assert.Equal(1, Play.Played("win"));
		// The gate needs about five more seconds to play "Open" and lose its collider.
		Host.Run(5.2f);
		Assert.Equal("Open", Play.Anim(p.gate));
		Assert.False(p.gate.collider.enabled);
		Assert.All(p.pillars, pillar => Assert.Equal("Untagged", pillar.tag));
		Host.Run(2);
		Assert.Equal(8, Inventory.objectiveNo);
		// A rebuilt gate starts with its collider already off, because the quest is recorded as
		// complete.
		Assert.False(PillarLevel().gate.collider.enabled);
		Play.NoExceptions();
	}

	[Fact]
	public void APillarGoesOutAfterFourSecondsSoSlowStrikesLeaveTheGateShut ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Pillars p = PillarLevel();
		// Pillar 2 takes two of the four damage messages, which leaves pillarsHit at 6 and "thud"
		// played 7 times.
		foreach (int i in new[] { 0, 1, 2, 2 }) p.pillars[i].BroadcastMessage("TakeDamage", 2);
		Assert.Equal(6, p.holder.pillarsHit);
		Assert.Equal(7, Play.Played("thud"));
		Host.Run(4.1f);
		// After 4.1 seconds the count falls back to 0, so the later strike on the fourth pillar is
		// on its own.
		Assert.Equal(0, p.holder.pillarsHit);
		Assert.False(p.pillars[0].GetComponent<ParticleSystem>().enableEmission);
		p.pillars[3].BroadcastMessage("TakeDamage", 2);
		Host.Run(6);
		Assert.Null(Play.Anim(p.gate));
		Assert.True(p.gate.collider.enabled);
		Assert.Equal(QuestManager.QuestStages.NotStarted, w.gameManager.GetComponent<QuestManager>().OldGate);
	}

	[Fact]
	public void TheGearDroppedInTheBullsKeyholeFixesTheBullAndReadiesTheLift ()
	{
		Host.LoadLevel("intro_bullplatform_Beta");
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject bull = Play.Asleep("Bull", 4, 2), mechSprite = Play.Thing("BullMech", 4, 2);
		Play.Sound(bull);
		Bull bullScript = bull.AddComponent<Bull>();
		bullScript.bullFixedSound = HeroWorld.Clip("bullFixed");
		// The mechanic is a talker with no callback target, and finishing its dialogue releases
		// the pause checked below.
		bullScript.mechanic = Play.Talker(Play.Asleep("Mechanic", 4, 0), null, "");
		bull.SetActive(true);
		Play.Sprite(mechSprite, "Idle");
		// The gear is tagged "Movable" and knows its keyhole, so dropping it there is what starts
		// the fix.
		GameObject gear = Play.Thing("Gear", -3, 0, "Movable"), keyhole = Play.Asleep("BullKeyhole", 4, 2);
		gear.AddComponent<BoxCollider>();
		gear.AddComponent<MovableObject>().TheKeyHole = keyhole;
		gear.AddComponent<BullGear>();
		GameObject pipeSteam = Play.Thing("PipeSteam", 6, 2);
		Lift liftScript = NewLift();
		GameObject lift = liftScript.gameObject;
		liftScript.LoadOnArive = true;
		liftScript.LevelToLoad = "intro_utilityRoom_Beta";
		lift.SetActive(true);
		pipeSteam.AddComponent<ParticleSystem>();
		pipeSteam.AddComponent<BullSteam>();
		keyhole.AddComponent<SphereCollider>().isTrigger = true;
		KeyHoleBull hole = keyhole.AddComponent<KeyHoleBull>();
		hole.Key = gear; hole.mechSprite = mechSprite; hole.Mechanic = bullScript.mechanic; hole.bullObject = bull;
		hole.liftObject = lift; hole.liftFunction = "ActivateLift";
		// The keyhole sends "ActivateLift" to the lift and "SteamOff" to each steam object, and
		// the pipe steam is gone afterwards.
		hole.steamObject = new[] { pipeSteam }; hole.steamFunction = "SteamOff";
		keyhole.SetActive(true);
		w.camera.GetComponent<CameraCode>().StartPan(bull, false);
		Assert.True(Hero.heroIsActive);

		// Dropping the gear away from the keyhole leaves the lift unready.
		Play.Drag(gear, 0, 1);
		Assert.False(liftScript.ready);
		Play.Drag(gear, 4, 0.5f);
		// Dropped on the keyhole, the gear is reparented to the bull, keeps rotating and can no
		// longer be grabbed.
		Assert.Same(bull.transform, gear.transform.parent);
		Assert.True(gear.GetComponent<BullGear>().rotate);
		Assert.False(gear.collider.enabled);
		Assert.Equal("Idle", Play.Anim(mechSprite));
		Assert.Equal(1, Play.Played("win"));
		Assert.Equal(2, Inventory.objectiveNo);
		Assert.Equal(0.04f, bullScript.shakeAmount);
		Assert.Equal(1, Play.Played("bullFixed"));
		Assert.True(liftScript.ready);
		Assert.True(pipeSteam == null);
		Assert.True(IsPaused.isPaused);
		Play.EndTalk();
		// Walking onto the readied lift sets it shaking, then carries the hero as a child until
		// arrival loads LevelToLoad.
		Play.WalkTo(w, -5, -3);
		Assert.True(liftScript.shakeLift);
		Host.Run(1.1f);
		Assert.Same(lift.transform, w.hero.transform.parent);
		Host.Run(1.5f);
		Assert.Equal(new[] { "intro_bullplatform_Beta", "intro_utilityRoom_Beta" }, Host.LoadedLevels);
		Play.NoExceptions();
	}

	[Fact]
	public void ALiftStopsSwayingWhenItArrives ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		Lift l = NewLift();
		GameObject lift = l.gameObject;
		// Setting ready directly skips the keyhole, so the only check is that the swaying stops
		// once the lift arrives.
		l.ready = true;
		lift.SetActive(true);
		Play.WalkTo(w, -5, -3);
		Host.Run(3);
		Assert.True(Hero.heroIsActive);
		float tilt = lift.transform.eulerAngles.z;
		Host.Run(0.2f);
		// The z angle is unchanged 0.2 seconds after arrival.
		Assert.Equal(tilt, lift.transform.eulerAngles.z);
	}

	[Fact]
	public void ASteamVentKnocksTheHeroDownWhileItBlowsAndLetsHimPassWhileItRests ()
	{
		Host.LoadLevel("intro_bullplatform_Beta");
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		// The vent is tagged "Steam" and has a trigger box one unit across, placed between the
		// hero and the target at y = 4.
		GameObject vent = Play.Asleep("Vent", 0, 2, "Steam");
		Play.Box(vent, 1, 1, true);
		vent.AddComponent<ParticleSystem>();
		Play.Sound(vent);
		Steam steam = vent.AddComponent<Steam>();
		// Two seconds of blowing alternate with two seconds of rest.
		steam.steamTimeLength = steam.particleTimeLength = 2;
		steam.Valve = Play.Thing("Valve", 1, 2);
		steam.steamSounds = new[] { HeroWorld.Clip("hiss") };
		vent.SetActive(true);
		Play.Point(new Vector3(0, 4, 0), true);
		Host.Run(1);
		Play.Point(new Vector3(0, 4, 0), false);
		// Holding the pointer toward y = 4 for a second leaves the hero below y = -1.2, knocked
		// back and Idle.
		Assert.True(w.hero.transform.position.y < -1.2f);
		Assert.Equal(Hero.Action.Idle, w.heroScript.currentAction);
		// Stepping stops at the first frame the vent rests, when its collider is off and the hero
		// can walk through.
		Host.StepUntil(() => !steam.steamOn);
		Assert.False(vent.collider.enabled);
		Play.WalkTo(w, 0, 4);
		Assert.Equal(4, w.hero.transform.position.y, 0);
		// No "hiss" has played during the first blow, and one plays when the vent turns back on.
		Assert.Equal(0, Play.Played("hiss"));
		Host.StepUntil(() => steam.steamOn);
		Assert.True(vent.collider.enabled);
		Assert.Equal(1, Play.Played("hiss"));
		Play.NoExceptions();
	}
}
