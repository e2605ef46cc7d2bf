/*
 * Drives the story-level enemy spawners inside a built hero level, stepping or running the host
 * clock and asserting where each wave group sits, which groups are active and what changes once
 * the last enemy falls. Group parents enemy objects under a positioned holder, Near compares two
 * objects' distance, and StrikeAll hits every child of a group and then steps two frames, so each
 * assertion after it sees the struck enemies already handled. Each test sets a component's fields
 * while its object is inactive and activates the object only afterwards, so Unity does not run the
 * component's Awake or Start before its references are assigned.
 */
using UnityEngine;
using Xunit;

// J20: the enemy waves of the story levels, in the hero's level (HeroWorld): the spawners bring in
// their groups one after another, and the last one opens the way on.
public class SpawnerTests : HostTest
{
	// A group of enemies parked far off, as a wave waits in its level.
	static GameObject Group (string name, Vector3 at, params GameObject[] enemies)
	{
		GameObject group = new GameObject(name);
		group.transform.position = at;
		foreach (GameObject e in enemies)
		{
			// Parenting moves each enemy with the group and lets StrikeAll reach it by iterating
			// the group's transform.
			e.transform.parent = group.transform;
			e.SetActive(true);
		}
		return group;
	}

	/// <summary>
	/// The comparison is strict, so with a distance of 1 an object exactly 1 unit away counts as
	/// not near.
	/// </summary>
	static bool Near (GameObject a, GameObject b, float distance) { return Vector3.Distance(a.transform.position, b.transform.position) < distance; }

	static void StrikeAll (GameObject group)
	{
		// Iterating a Transform yields only its direct children, so each enemy placed by Group
		// takes 5 damage.
		foreach (Transform e in group.transform) Enemies.Strike(e.gameObject, 5);
		// Stepping two frames here means callers can assert straight after StrikeAll without
		// stepping again.
		Host.Step(2);
	}

	[Fact]
	public void TheHeroStartlesTheCrowWhoseFlightSendsTwoSparkoBotWavesAndTheLiftOpensWhenBothFall ()
	{
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject spawner = new GameObject("SparkoBotSpawner");
		// The spawner stays inactive until its holders and lift are assigned, and it is switched
		// on at the SetActive(true) that follows them.
		spawner.SetActive(false);
		spawner.transform.position = new Vector3(0, 8, 0);
		SparkoBotSpawner waves = spawner.AddComponent<SparkoBotSpawner>();
		// Wave 1 holds two bots parked 20 units to the right of the spawner at (0, 8), and wave 2
		// holds one bot 20 units to the left. The later Near checks with a 1-unit radius show when
		// each group has been moved in.
		waves.Holder = Group("Wave1", new Vector3(20, 8, 0), Enemies.SparkoBot(new Vector3(20, 8, 0)), Enemies.SparkoBot(new Vector3(21, 8, 0)));
		waves.Holder2 = Group("Wave2", new Vector3(-20, 8, 0), Enemies.SparkoBot(new Vector3(-20, 8, 0)));
		waves.theLift = new GameObject("Lift");
		// The lift's sprite gets a single "Rise" animation, which the end of the test expects to
		// be playing.
		waves.theLift.AddComponent<PackedSprite>().animations = HeroWorld.Animations(new string[0], new[] { "Rise" });
		(waves.liftCollider = waves.theLift.AddComponent<BoxCollider>()).enabled = false;
		spawner.SetActive(true);
		GameObject perch = new GameObject("Perch"), exit = new GameObject("CrowExit"), crow = new GameObject("Crow");
		perch.transform.position = new Vector3(0, 12, 0);
		perch.AddComponent<BoxCollider>();
		exit.transform.position = new Vector3(30, 30, 0);
		// The crow also waits inactive until its target, exit and spawner link are set.
		crow.SetActive(false);
		crow.transform.position = new Vector3(-10, 10, 0);
		crow.AddComponent<SphereCollider>().isTrigger = true;
		Enemies.Child(crow, "CrowSprite");
		RedHerringCrow flight = crow.AddComponent<RedHerringCrow>();
		flight.target = perch.transform;
		flight.exit = exit.transform;
		flight.bots = spawner;
		crow.SetActive(true);
		GameObject trigger = new GameObject("CrowTrigger");
		// The trigger sits at x = 3, so the later click at x = 4 sends the hero across it.
		trigger.transform.position = new Vector3(3, 0, 0);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<RedHerringTrigger>().crow = crow;
		Host.Run(1);
		// After a second with no trigger crossed, neither wave is active and the crow has not left
		// (-10, 10).
		Assert.False(waves.Holder.activeSelf || waves.Holder2.activeSelf);
		Assert.Equal(new Vector3(-10, 10, 0), crow.transform.position);

		Enemies.ClickAt(new Vector3(4, 0, 0));
		// The second lambda is the stop condition, which is met once the perch object has been
		// destroyed.
		Enemies.Follow(() => crow.transform.position, () => perch == null);
		// Once the perch is gone, the crow's target has been switched to the exit and the crow
		// trigger's collider is off.
		Assert.Same(exit.transform, flight.target);
		Assert.False(trigger.collider.enabled);
		// The distance is recorded here so the next check can require the crow to come at least 4
		// units closer to the exit within one second.
		float away = Vector3.Distance(crow.transform.position, exit.transform.position);
		Host.Run(1);
		// Only wave 1 arrives at the spawner while wave 2 stays inactive, so the waves come in one
		// at a time.
		Assert.True(waves.Holder.activeSelf && Near(waves.Holder, spawner, 1));
		Assert.True(Near(crow, exit, away - 4));
		Assert.False(waves.Holder2.activeSelf);

		StrikeAll(waves.Holder);
		Host.Run(1);
		Assert.True(waves.Holder2.activeSelf && Near(waves.Holder2, spawner, 1));
		// The lift stays shut while any wave is still alive.
		Assert.False(waves.liftCollider.enabled);
		StrikeAll(waves.Holder2);
		// No extra run is needed before this check, because StrikeAll has already stepped two
		// frames after killing wave 2.
		Assert.True(waves.liftCollider.enabled);
		Assert.Equal("Rise", waves.theLift.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void EnemySpawnerBringsEachGroupInAsThePreviousFallsTheTrollLastWhoseDeathOpensTheDoor ()
	{
		Host.LoadLevel("dungeon_troll_Beta");
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject spawner = new GameObject("EnemySpawner");
		spawner.SetActive(false);
		spawner.transform.position = new Vector3(0, 4, 0);
		EnemySpawner waves = spawner.AddComponent<EnemySpawner>();
		// The spawner's bounds span -1 to 1 on both axes, and every arrival check below uses a
		// 2-unit radius around the spawner at (0, 4).
		waves.xMin = waves.yMin = -1;
		waves.xMax = waves.yMax = 1;
		// The second bot starts 3 units higher, and child 1 is the one checked once the group has
		// been brought in.
		waves.sparkoBots = Group("SparkoBots", new Vector3(60, 0, 0), Enemies.SparkoBot(new Vector3(60, 0, 0)), Enemies.SparkoBot(new Vector3(60, 3, 0)));
		waves.wolves = Group("Wolves", new Vector3(70, 0, 0), Enemies.Wolf(new Vector3(70, 0, 0)));
		waves.mistFairies = Group("MistFairies", new Vector3(80, 0, 0), Enemies.MistFairy(new Vector3(80, 0, 0)));
		waves.helikins = Group("Helikins", new Vector3(90, 0, 0), Enemies.Helikin(new Vector3(90, 0, 0)));
		// The troll is assigned on its own rather than inside a group, and it is placed 100 units
		// out.
		GameObject troll = waves.troll = Enemies.Troll(new Vector3(100, 0, 0));
		TrollBehaviour door = troll.GetComponent<TrollBehaviour>();
		door.DungeonDoor = new GameObject("DungeonDoor");
		door.DungeonDoor.AddComponent<PackedSprite>().animations = HeroWorld.Animations(new string[0], new[] { "on", "open", "Opened" });
		// The door object serves as its own door collider, so the later collider check reads the
		// BoxCollider added on the next line.
		door.doorCollider = door.DungeonDoor;
		door.DungeonDoor.AddComponent<BoxCollider>();
		door.LevelLoader = new GameObject("LevelLoader");
		// The level loader's collider starts disabled, and the test expects the troll's death to
		// enable it.
		door.LevelLoader.AddComponent<BoxCollider>().enabled = false;
		door.lookat = door.DungeonDoor;
		troll.SetActive(true);
		spawner.SetActive(true);

		Host.Step(2);
		// After two steps the first group has reached the spawner, while the wolves at x = 70 are
		// still about 70 units away.
		Assert.True(Near(waves.sparkoBots.transform.GetChild(1).gameObject, spawner, 2));
		Assert.False(Near(waves.wolves, spawner, 50));
		StrikeAll(waves.sparkoBots);
		Assert.True(Near(waves.wolves.transform.GetChild(0).gameObject, spawner, 2));
		StrikeAll(waves.wolves);
		GameObject fairy = waves.mistFairies.transform.GetChild(0).gameObject;
		Assert.True(Near(fairy, spawner, 2));
		// The fairy is not struck. Stepping continues until it has been destroyed, after which
		// HealthLevel.kuHealth is expected to read 9.
		Enemies.Follow(() => waves.wave, () => fairy == null);
		Assert.Equal(9, HealthLevel.kuHealth);
		Host.Step();
		Assert.True(Near(waves.helikins.transform.GetChild(0).gameObject, spawner, 2));
		// After the helikins arrive, the troll is still parked about 100 units away, so it comes
		// last.
		Assert.False(Near(troll, spawner, 50));
		StrikeAll(waves.helikins);
		Assert.True(Near(troll, spawner, 2));

		// A 20-point strike on the troll's Head child, followed by 8.5 seconds, is enough for the
		// tag change and the door's "Opened" animation.
		Enemies.Strike(troll.transform.Find("Head").gameObject, 20);
		Host.Run(8.5f);
		Assert.Equal("Untagged", troll.tag);
		Assert.Equal("Opened", door.DungeonDoor.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.False(door.doorCollider.GetComponent<BoxCollider>().enabled);
		Assert.True(door.LevelLoader.GetComponent<BoxCollider>().enabled);
		Assert.Equal(3, w.heroScript.attackRange);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void WithEveryPrefabSetTheSpawnerMakesABatchOfHelikinsWheneverItHasNoneLeft ()
	{
		Enemies.Level(Vector3.zero);
		GameObject spawner = new GameObject("EnemySpawner");
		spawner.SetActive(false);
		spawner.transform.position = new Vector3(50, 50, 0);
		EnemySpawner waves = spawner.AddComponent<EnemySpawner>();
		// Only the helikin prefab is built as a real enemy. The other three prefabs are bare, and
		// the assertions below count only helikin batches.
		waves.theHelikin = Enemies.Helikin(Vector3.zero, Host.NewPrefab("HelikinR"));
		waves.theSparkoBot = Host.NewPrefab("SparkoBotR");
		waves.theMistFairy = Host.NewPrefab("MistFairyR");
		waves.theWolf = Host.NewPrefab("WolfR");
		// All four group fields share one empty object, and the troll field gets another empty
		// object, so the wave groups contain no enemies.
		waves.sparkoBots = waves.wolves = waves.mistFairies = waves.helikins = new GameObject("NoGroup");
		waves.troll = new GameObject("NoTroll");
		spawner.SetActive(true);

		Host.Step();
		// After one step the spawner holds exactly one spawned child that carries an
		// EnemyBehaviour.
		Assert.Equal(1, spawner.transform.childCount);
		Transform first = spawner.transform.GetChild(0);
		Assert.NotNull(first.GetComponent<EnemyBehaviour>());
		// The child's world x lies between -10 and 10 even though the spawner sits at x = 50.
		Assert.InRange(first.position.x, -10, 10);
		Host.Step(5);
		// Five more steps add nothing while that helikin lives.
		Assert.Equal(1, spawner.transform.childCount);
		Enemies.Strike(first.gameObject, 5);
		Host.Step();
		// One step after the strike the spawner has two children, and the next assertion makes the
		// wave counter equal to 3.
		Assert.Equal(2, spawner.transform.childCount);
		Assert.Equal(waves.wave - 1, spawner.transform.childCount);
		Assert.True(spawner.transform.childCount > 1);
	}

	[Fact]
	public void WalkingIntoTheWastelandTriggerFreezesTheHeroWakesSheelaAndGustalachBlowsTheHorn ()
	{
		Host.LoadLevel("wasteland_snailCamp_Beta");
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject music = new GameObject("MusicPlayer"), sheelaMusic = new GameObject("SheelaMusic");
		// The music player carries both an AudioSource and a playlist, and the hero's arrival is
		// expected to stop both.
		music.AddComponent<AudioSource>().clip = HeroWorld.Clip("glade");
		music.AddComponent<audioPlayList>().audioArray = new[] { HeroWorld.Clip("glade") };
		sheelaMusic.AddComponent<AudioSource>().clip = HeroWorld.Clip("sheela");
		GameObject sheela = Enemies.Body("SheelaNaGig", new Vector3(-8, 0, 0), 0);
		SheelaNaGig boss = sheela.AddComponent<SheelaNaGig>();
		boss.sngSprite = Enemies.Child(sheela, "SheelaSprite");
		boss.sngSprite.AddComponent<SuperSprite>().animations = HeroWorld.Animations(new[] { "Walk", "Idle" }, new[] { "DigUp", "DigDown", "Attack", "Defence", "Deafened" });
		boss.sngSprite.AddComponent<SheelaNaGigAnimation>();
		// With a one-second wake delay, running 1.1 seconds later is enough for Sheela to be in
		// "DigUp".
		boss.wakeUpDelay = 1;
		GameObject gust = Enemies.Body("Gustalach", new Vector3(-30, 0, 0), 0);
		Gustalach horn = gust.AddComponent<Gustalach>();
		horn.Gust = Enemies.Child(gust, "GustSprite");
		horn.Gust.AddComponent<SuperSprite>().animations = HeroWorld.Animations(new[] { "Idle", "Walk", "WalkHorn" }, new[] { "Blow" });
		// Gustalach starts and stays Inactive until the trigger tells it to act.
		horn.currentBehavior = horn.behaviourAfterBlowHorn = Gustalach.Behaviors.Inactive;
		horn.placeToGo = new GameObject("HornPlace");
		horn.placeToGo.transform.position = new Vector3(-12, 2, 0);
		horn.target = w.hero;
		horn.hornSound = HeroWorld.Clip("horn");
		sheela.SetActive(true);
		gust.SetActive(true);
		GameObject trigger = new GameObject("WastelandTrigger");
		// The trigger at x = -3 lies on the path to the click at x = -4.
		trigger.transform.position = new Vector3(-3, 0, 0);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		WastlelandTriggerEnemy ambush = trigger.AddComponent<WastlelandTriggerEnemy>();
		ambush.enemyToTrigger = sheela;
		ambush.gustalach = gust;
		// The horn is due 3 seconds after the trigger. The 1.1-second and 2-second runs below add
		// up to just past that, when Gustalach is at HornPlace and the horn has sounded.
		ambush.timeToHornBlow = 3;
		ambush.Musicplayer = music;
		ambush.SheelaMusic = sheelaMusic;
		Host.Run(1);

		Enemies.ClickAt(new Vector3(-4, 0, 0));
		// Stepping stops as soon as the trigger has taken control away from the hero.
		Enemies.Follow(() => w.hero.transform.position, () => !Hero.heroIsActive);
		Assert.Equal(Hero.Action.Idle, w.heroScript.currentAction);
		// The field music is stopped and muted while Sheela's theme plays.
		Assert.False(music.GetComponent<audioPlayList>().playTheList || music.audio.isPlaying);
		Assert.Equal(0, music.audio.volume);
		Assert.True(sheelaMusic.audio.isPlaying);
		Assert.Equal(SheelaNaGig.Behaviours.wakeUp, boss.currentBehaviour);
		Assert.False(trigger.collider.enabled);
		// The trigger also moves the camera's left limit to 47.
		Assert.Equal(47, w.camera.GetComponent<CameraCode>().leftLimit);
		Host.Run(1.1f);
		Assert.Equal(Hero.Direction.West, w.heroScript.CurrentDirection);
		Assert.Equal("DigUp", boss.sngSprite.GetComponent<SuperSprite>().CurrentAnimationName);
		Host.Run(2);
		Assert.Equal(horn.placeToGo.transform.position, gust.transform.position);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "horn");
		Assert.Equal(1, boss.horn);
		Assert.Empty(Enemies.ScriptErrors());
	}
}
