/*
 * Runs the cutscene and story-trigger components over the host clock and checks when the hero
 * loses and regains control, what becomes visible, which dialogue or camera target is active, and
 * which level loads. Each test builds its objects with Play helpers, keeping the scripted object
 * inactive until its fields are set. Shown and Visible use a MeshRenderer's enabled flag as the
 * marker for shown or hidden. Two tests replace Host.BuildLevel so that Application.LoadLevel
 * rebuilds their objects, which checks what a second visit to the level remembers. StartTag reads
 * a private GameManager field through reflection to confirm the start position a story card passes
 * on.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// J31: the cutscenes and story events: each takes control from the player, plays its sequence,
// then hands control back or loads its level.
public class StoryEventTests : HostTest
{
	/// <summary>
	/// Every marker is placed at (0, 5), and only its renderer's enabled flag matters.
	/// </summary>
	static GameObject Shown (string name, bool shown)
	{
		GameObject go = Play.Thing(name, 0, 5);
		go.AddComponent<MeshRenderer>().enabled = shown;
		return go;
	}

	/// <summary>
	/// This works only on objects that have a MeshRenderer, since GetComponent returns null
	/// otherwise.
	/// </summary>
	static bool Visible (GameObject go) { return go.GetComponent<MeshRenderer>().enabled; }

	[Fact]
	public void TheMorriganIntroPlaysWhenTheHeroWalksInAndHandsBackControlAfterHerSpeech ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject trigger = Play.Asleep("MorriganIntro", 0, 2);
		// A 3-by-1 trigger box at y = 2 sits on the hero's walk to y = 3.
		Play.Box(trigger, 3, 1, true);
		Play.Sound(trigger);
		MorriganIntro intro = trigger.AddComponent<MorriganIntro>();
		intro.lookat = Play.Thing("Lookat", 0, 8);
		intro.lookatNew = Play.Thing("LookatNew", 0, 6);
		intro.BarrierCollider = Play.Thing("Barrier", 0, -1);
		// The barrier collider starts off, and the intro turns it on and plays "barrier" as soon
		// as the hero enters.
		Play.Box(intro.BarrierCollider, 6, 1).enabled = false;
		Play.Sound(intro.BarrierCollider, "barrier");
		intro.BarrierSprites = new[] { Shown("BarrierSprite", false) };
		// Light layer 1 starts visible and is expected to be hidden after the first 12 seconds.
		intro.lightlayer1 = Shown("Light1", true);
		intro.lightlayer2 = Shown("Light2", false);
		intro.torch1 = Shown("Torch1", false);
		intro.torch2 = Shown("Torch2", false);
		intro.lightthing = Shown("LightThing", false);
		intro.morriganSprite = Shown("MorriganSprite", false);
		intro.Shield = Shown("Shield", false);
		intro.healthBar = Shown("HealthBar", false);
		intro.morrigan = Play.Thing("Morrigan", 0, 8);
		Play.Sound(intro.morrigan, "cackle");
		intro.hero = w.hero;
		intro.musicPlayer = Play.Thing("MusicPlayer", 0, 0, "musicPlayer");
		Play.Sound(intro.musicPlayer);
		intro.musicPlayer.AddComponent<Musicfade>();
		intro.music = HeroWorld.Clip("bossMusic");
		intro.curse = HeroWorld.Clip("curse");
		// The dialogue is wired back to the trigger under the name "AfterDialogueEvent".
		intro.dialogue = Play.Talker(Play.Asleep("MorriganTalk", 0, 8), trigger, "AfterDialogueEvent");
		trigger.SetActive(true);

		Play.WalkTo(w, 0, 3);
		Assert.False(Hero.heroIsActive);
		Assert.True(Play.Bars);
		Assert.True(intro.BarrierCollider.collider.enabled);
		Assert.Equal(1, Play.Played("barrier"));
		Host.Run(12);
		Assert.True(Visible(intro.torch2) && Visible(intro.morriganSprite) && Visible(intro.BarrierSprites[0]));
		Assert.False(Visible(intro.lightlayer1));
		Assert.Equal("bossMusic", intro.musicPlayer.audio.clip.name);
		Assert.True(Inventory.isDialogueOpen);
		Play.EndTalk();
		Assert.Equal(1, Play.Played("curse"));
		// Closing the talk plays the curse but does not yet return control.
		Assert.False(Hero.heroIsActive);
		Host.Run(8);
		Assert.True(Visible(intro.Shield) && Visible(intro.healthBar));
		// Eight seconds later, the shield and health bar are shown, the camera targets lookatNew
		// and the hero can move again.
		Assert.Same(intro.lookatNew, w.camera.GetComponent<CameraCode>().target);
		Assert.True(Hero.heroIsActive);
		Assert.False(intro.dialogue.activeSelf);
		Host.Run(1.5f);
		// The trigger destroys itself about 1.5 seconds after handing back control.
		Assert.True(trigger == null);
		Play.NoExceptions();
	}

	[Fact]
	public void CutscenesPlayedOnLoadTakeControlAndHandItBack ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject scene = Play.Asleep("ElderRedHerring", 0, 0);
		ElderRedHerring herring = scene.AddComponent<ElderRedHerring>();
		// With speed 2, amtToMove 3 and delay 1, the elders stand at y = 3 by the 3.6-second mark.
		herring.speed = 2;
		herring.amtToMove = 3;
		herring.delay = 1;
		herring.newLookat = Play.Thing("RingLookat", 0, 4);
		herring.ring = Play.Thing("Ring", 0, 4);
		herring.elder1 = Play.Thing("Elder1", -2, 0);
		herring.elder2 = Play.Thing("Elder2", 2, 0);
		foreach (GameObject elder in new[] { herring.elder1, herring.elder2 })
		{
			Play.Sound(elder);
			elder.AddComponent<Musicfade>();
			// Each elder gets one child sprite, which is why GetChild(0) below finds it.
			Play.Sprite(Play.Thing("Sprite", elder.transform.position.x, 0, "Untagged", elder), "Grab", "Holding");
		}
		herring.elder1Sprite = herring.elder1.transform.GetChild(0).gameObject;
		herring.elder2Sprite = herring.elder2.transform.GetChild(0).gameObject;
		GameObject bots = herring.sparkoHolder = Play.Asleep("SparkoBotSpawner", 0, 2);
		SparkoBotSpawner spawner = bots.AddComponent<SparkoBotSpawner>();
		// Each holder carries one "Enemy"-tagged bot, and only Holder is expected active when the
		// cutscene ends.
		spawner.Holder = Play.Thing("Holder", 8, 2);
		spawner.Holder2 = Play.Thing("Holder2", 8, 2);
		Play.Thing("SparkoBot", 8, 2, "Enemy", spawner.Holder);
		Play.Thing("SparkoBot", 8, 2, "Enemy", spawner.Holder2);
		bots.SetActive(true);
		scene.SetActive(true);
		Host.Run(1.1f);
		Assert.False(Hero.heroIsActive);
		Host.Run(2.5f);
		Assert.Equal("Grab", Play.Anim(herring.elder1Sprite));
		Assert.Equal(3, herring.elder1.transform.position.y, 1);
		Host.Run(6.7f);
		// The ring ends near y = 1, and control returns at the same point.
		Assert.Equal(0, herring.ring.transform.position.y - 1, 1);
		Assert.True(Hero.heroIsActive);
		Assert.True(spawner.Holder.activeSelf);
		Host.Run(1);
		// A second later the elder's volume has dropped below 0.1.
		Assert.True(herring.elder1.audio.volume < 0.1f);

		GameObject dungeon = Play.Asleep("CheckQuestStateDungeon", 0, 0), sparkoBots = Play.Thing("SparkoBots", 6, 0);
		Play.Sound(dungeon, "rumble");
		CheckQuestStateDungeon check = dungeon.AddComponent<CheckQuestStateDungeon>();
		check.lookat = Play.Thing("DoorLookat", 0, 5);
		check.secretDoor = Play.Thing("SecretDoor", 0, 5);
		check.theLight = Play.Asleep("Light", 0, 5);
		check.levelLoader1 = Play.Asleep("LevelLoader1", 0, 6);
		check.openEnd = HeroWorld.Clip("doorOpen");
		dungeon.SetActive(true);
		// These bots start inactive, are not assigned to any field of the check, and are expected
		// to be active once the door sequence ends.
		sparkoBots.SetActive(false);
		Host.Run(5.1f);
		Assert.False(Hero.heroIsActive);
		// By 5.1 seconds the light and the first level loader are awake and "doorOpen" has played.
		Assert.True(check.theLight.activeSelf && check.levelLoader1.activeSelf);
		Assert.Equal(1, Play.Played("doorOpen"));
		Host.Run(4);
		// The secret door rises from y = 5 to about 13 before control returns.
		Assert.Equal(13, check.secretDoor.transform.position.y, 1);
		Assert.True(Hero.heroIsActive);
		Assert.True(sparkoBots.activeSelf);
		Play.NoExceptions();
	}

	[Fact]
	public void TheEldersKeeperIntroRaisesTheBullAndLoadsItsLevel ()
	{
		Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject scene = Play.Asleep("EldersKeeperIntro", 0, 0);
		EldersKeeperIntro intro = scene.AddComponent<EldersKeeperIntro>();
		intro.speed = 2;
		intro.amtToMove = 3;
		// A 7-second delay means the elders have grabbed and risen only by the 9.1-second check.
		intro.delay = 7;
		intro.levelToLoad = "intro_bullplatform_Beta";
		intro.loader = Play.Thing("LevelLoader", 0, 0);
		FadeInOut fade = intro.loader.AddComponent<FadeInOut>();
		intro.elder1 = Play.Thing("Elder1", -2, 0);
		intro.elder2 = Play.Thing("Elder2", 2, 0);
		intro.ring = Play.Thing("Ring", 0, 3);
		intro.elder1Sprite = Play.Thing("Elder1Sprite", -2, 0, "Untagged", intro.elder1);
		intro.elder2Sprite = Play.Thing("Elder2Sprite", 2, 0, "Untagged", intro.elder2);
		intro.ringSprite = Play.Thing("RingSprite", 0, 3, "Untagged", intro.ring);
		Play.Sprite(intro.elder1Sprite, "Grab", "Holding");
		Play.Sprite(intro.elder2Sprite, "Grab");
		Play.Sprite(intro.ringSprite, "Close", "Closed");
		intro.bullCalm = Play.Thing("BullCalm", 0, 6);
		intro.bull = Play.Asleep("Bull", 0, 6);
		Play.Sound(intro.bull, "bullRoar");
		// The bull's script starts disabled, and the intro enables it when the ring closes.
		intro.bull.AddComponent<Bull>().enabled = false;
		intro.bull.SetActive(true);
		intro.steam1 = Play.Thing("Steam1", -3, 6).AddComponent<ParticleSystem>();
		intro.steam2 = Play.Thing("Steam2", 3, 6).AddComponent<ParticleSystem>();
		Play.Sound(intro.steam1.gameObject, "steam");
		Play.Sound(intro.steam2.gameObject, "steam");
		scene.SetActive(true);
		Host.Run(9.1f);
		Assert.Equal("Grab", Play.Anim(intro.elder1Sprite));
		Assert.Equal(3, intro.elder1.transform.position.y, 1);
		Host.Run(2.7f);
		Assert.Equal("Closed", Play.Anim(intro.ringSprite));
		Assert.True(intro.bullCalm == null);
		Assert.True(intro.bull.GetComponent<Bull>().enabled);
		Assert.Equal(1, Play.Played("bullRoar"));
		// "steam" counts two plays, one for each steam source.
		Assert.Equal(2, Play.Played("steam"));
		Host.Run(6);
		// Six seconds after the bull wakes, the fade is running and nothing has loaded. Three
		// seconds more, and the level loads.
		Assert.False(fade.fadeIn);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(3);
		Assert.Equal(new[] { "intro_bullplatform_Beta" }, Host.LoadedLevels);
		Play.NoExceptions();
	}

	// Two story triggers of the dungeon: the elder who climbs the rope (ElderRD) and the elder
	// who walks off (ElderHall), who also wakes a mushroom.
	static GameObject[] StoryTriggers ()
	{
		GameObject rope = Play.Asleep("ElderRopeTrigger", -4, 2), hall = Play.Asleep("ElderHallTrigger", 4, 2);
		GameObject mushroom = Play.Thing("Mushroom", 6, 4);
		mushroom.AddComponent<Mushroom>();
		Play.Thing("Particle System", 6, 4, "Untagged", mushroom).AddComponent<ParticleSystem>();
		// Index 0 is the rope trigger, 1 the hall trigger, 2 the rope elder, 3 the rope, 4 the
		// hall elder and 5 the mushroom. The test reads these positions.
		GameObject[] made = { rope, hall, Play.Thing("Elder", -4, 4), Play.Thing("Rope", -2, 0), Play.Thing("Elder", 4, 4), mushroom };
		Play.Sprite(made[2], "Walk", "Idle", "Jump", "OnRope").gameObject.AddComponent<SavageWalkingAudio>();
		Play.Sprite(made[4], "Walk").gameObject.AddComponent<SavageWalkingAudio>();
		Play.Box(rope, 2, 2, true);
		Play.Box(hall, 2, 2, true);
		ElderTriggerEvent climb = rope.AddComponent<ElderTriggerEvent>();
		climb.elderSprite = made[2];
		climb.elderRope = made[3];
		// Distance 2 at speed 1 takes the elder from x = -4 to x = -2 in about two seconds, after
		// which it is on the rope.
		climb.Distance = 2;
		climb.speed = 1;
		EventTrigger walk = hall.AddComponent<EventTrigger>();
		walk.elderSprite = made[4];
		walk.thingsToTrigger = new[] { mushroom };
		rope.SetActive(true);
		hall.SetActive(true);
		return made;
	}

	[Fact]
	public void StoryTriggersPlayOnceAdvanceTheirQuestsAndAreGoneWhenTheLevelLoadsAgain ()
	{
		Host.LoadLevel("dungeon_R&D_Beta");
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		QuestManager quests = w.gameManager.GetComponent<QuestManager>();
		GameObject[] story = StoryTriggers();
		Play.WalkTo(w, -4, 2);
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.ElderRD);
		Assert.Equal("Walk", Play.Anim(story[2]));
		Host.Run(2.1f);
		Assert.Equal("OnRope", Play.Anim(story[2]));
		Assert.Equal(-2, story[2].transform.position.x, 1);
		Play.WalkTo(w, -4, -2);
		// Leaving and re-entering the rope trigger does not restart its event.
		Play.WalkTo(w, -4, 2);
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.ElderRD);
		Host.Run(6);
		Assert.Equal(20, story[3].transform.position.y, 1);

		Play.WalkTo(w, 4, 2);
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.ElderHall);
		// Entering the hall sets the mushroom's particle emission to 512, and it falls to 1 once
		// the elder has walked off to x = -146.
		Assert.Equal(512, story[5].transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate);
		Host.Run(7.6f);
		Assert.Equal(-146, story[4].transform.position.x, 1);
		Assert.Equal(1, story[5].transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate);

		// Reloading now rebuilds through StoryTriggers and replaces the array, so the null checks
		// apply to the second build.
		Host.BuildLevel = name => story = StoryTriggers();
		Application.LoadLevel("dungeon_R&D_Beta");
		Host.Step(2);
		// After the reload the rope trigger remains, its elder and rope are gone, and the hall
		// trigger and its elder are gone entirely.
		Assert.True(story[0] != null && story[2] == null && story[3] == null);
		Assert.True(story[1] == null && story[4] == null);
		Play.NoExceptions();
	}

	[Fact]
	public void TheKingsTalkTakesControlAndItsEndMovesTheGuardsUntilTheLevelRemembers ()
	{
		Host.LoadLevel("village_residential_Beta");
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject king = null, left = null, right = null;
		// The builder reassigns king, left and right on every load, so the assertions after the
		// reload look at the rebuilt objects.
		Host.BuildLevel = name =>
		{
			king = Play.Asleep("KingTrigger", 0, 1);
			Play.Box(king, 4, 1, true);
			Auto_Dialogue auto = king.AddComponent<Auto_Dialogue>();
			auto.lookat = Play.Thing("KingLookat", 0, 6);
			auto.hero = w.hero;
			auto.LeftMove = Play.Thing("LeftMove", -3, 4).transform;
			auto.RightMove = Play.Thing("RightMove", 3, 4).transform;
			auto.LeftGuard = left = Play.Thing("LeftGuard", -1, 3);
			auto.RightGuard = right = Play.Thing("RightGuard", 1, 3);
			left.AddComponent<Interactions>();
			right.AddComponent<Interactions>();
			Play.Talker(king, king, "AfterKingDialogue");
		};
		// The first build is called by hand, and the later Application.LoadLevel triggers it
		// again.
		Host.BuildLevel("");
		Play.WalkTo(w, 0, 2);
		Assert.False(Hero.heroIsActive);
		Assert.Equal(CameraCode.States.panTo, w.camera.GetComponent<CameraCode>().state);
		Host.Run(2.1f);
		Assert.True(IsPaused.isPaused);
		Play.EndTalk();
		Assert.True(Hero.heroIsActive);
		Assert.False(king.collider.enabled);
		// Ending the talk moves the left guard to LeftMove and advances its dialogue counter to 1.
		Assert.Equal(new Vector3(-3, 4, 0), left.transform.position);
		Assert.Equal(1, left.GetComponent<Interactions>().dialogueCounter);
		Assert.Equal(QuestManager.QuestStages.Completed, w.gameManager.GetComponent<QuestManager>().KingsQuest);
		Assert.Equal(3, Inventory.objectiveNo);
		Assert.Equal(1, Play.Played("win"));

		Application.LoadLevel("village_residential_Beta");
		Host.Step();
		// On the second load the right guard is already at RightMove one step in, and the king
		// trigger is gone within 1.1 seconds.
		Assert.Equal(new Vector3(3, 4, 0), right.transform.position);
		Host.Run(1.1f);
		Assert.True(king == null);
		Play.NoExceptions();
	}

	[Fact]
	public void TheHammerScreenHidesTheHeroUntilThePlayerPresses ()
	{
		HeroWorld w = Play.Level(new Vector3(0, -3, 0)).Wake();
		GameObject screen = Play.Asleep("Hammer", 0, 0);
		Play.Sound(screen);
		Hammer hammer = screen.AddComponent<Hammer>();
		hammer.hammerSounds = new[] { HeroWorld.Clip("clang") };
		// Over 100 steps with HammerFrame 10, "clang" plays exactly twice.
		hammer.HammerFrame = 10;
		screen.SetActive(true);
		// Activating the screen hides the hero, its target and its sprite straight away.
		Assert.False(w.hero.activeSelf || w.target.activeSelf || w.sprite.activeSelf);
		Host.Step(100);
		Assert.Equal(2, Play.Played("clang"));
		Host.PressButton("Fire1");
		// Pressing "Fire1" brings all three back and destroys the screen.
		Assert.True(w.hero.activeSelf && w.target.activeSelf && w.sprite.activeSelf);
		Assert.True(screen == null);
		Play.NoExceptions();
	}

	static Arrow StoryCard ()
	{
		HeroWorld w = Play.Level(Vector3.zero).Wake();
		Arrow card = Play.Asleep("StoryCard", 0, 0).AddComponent<Arrow>();
		card.levelToLoad = "village_residential_Beta";
		card.NextScreenStartPosition = LevelLoader.ScreenStartPosition.West;
		// Both button states share one 200-wide texture, which the test expects as the button's
		// rect width.
		card.continueButton = card.continueButtonHover = new Texture2D(200, 80);
		card.bButton = new Texture2D(90, 90);
		card.gameObject.SetActive(true);
		// The card is expected to clear this flag when it loads its level.
		Inventory.isTransition = true;
		Host.Step();
		return card;
	}

	/// <summary>
	/// The private field is read through reflection on the component of the object tagged
	/// "GameManager".
	/// </summary>
	static string StartTag () { return (string)typeof(GameManager).GetField("newStartPositionTag", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.FindWithTag("GameManager").GetComponent<GameManager>()); }

	[Fact]
	public void TheStoryCardLoadsItsLevelOnContinueOrThePadsB ()
	{
		StoryCard();
		// The continue button has an empty label, so it is found and clicked by "".
		Assert.Equal(200, Host.Find("").rect.width);
		Host.Click("");
		Assert.Equal(new[] { "village_residential_Beta" }, Host.LoadedLevels);
		Assert.Equal("West", StartTag());
		Assert.False(Inventory.isTransition);

		// After a reset, a fresh card is dismissed with joystick button 1 instead and must load
		// the same level with the same West start.
		Host.Reset();
		StoryCard();
		Host.Press(KeyCode.Joystick1Button1);
		Assert.Equal(new[] { "village_residential_Beta" }, Host.LoadedLevels);
		Assert.Equal("West", StartTag());
	}
}
