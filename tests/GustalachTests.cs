/*
 * Builds Gustalach's camp on a BossLevel and plays it with the hero's hurley shots, checking his
 * death, the quest stage, the gate, the trap cage, the dialogue and the balloon's take-off. Camp
 * takes Gustalach's tag and the number of bottles, and keeps the objects in fields that the tests
 * read. ShootBottle fires at one bottle and steps until its collider is switched off, which the
 * tests take as its burst.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BossLevel;

// J21: Gustalach's snail camp: Gustalach with his dialogue, the moonshine bottles (TheMoonShine),
// the still, the front gate, the trap and its cage, and the balloon. The hero has the hurley from
// the first camp; its shot (the middle button) is what strikes a bottle.
public class GustalachTests : HostTest
{
	static readonly Vector3 HeroAt = new Vector3(0, -40, 0);
	BossLevel level;
	GameObject gust, shine, gate, cage, balloon, exit;
	Gustalach gustalach;
	Interactions talk;

	void Camp (string tag, int bottles)
	{
		level = new BossLevel("wasteland_snailCamp2_Beta", HeroAt);
		level.save.hasHurley = true;
		// The ball is a child of the hero and the shooter's only ball, with a trigger collider and
		// a hit sound.
		GameObject ball = Child(level.hero, "Ball", Vector3.zero);
		ball.AddComponent<SphereCollider>().isTrigger = true;
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<ParticleSystem>();
		Sound(ball);
		ball.AddComponent<Ball>().projectileSound = new[] { HeroWorld.Clip("whack") };
		level.hero.GetComponent<FlickShooter>().Balls = new[] { ball };
		GameObject popUp = Child(level.hero, "NewItem", Vector3.zero);
		Sound(popUp);
		popUp.AddComponent<newItem>().newItemSound = HeroWorld.Clip("item");
		level.PauseMenuAndDialogue();

		gust = level.Make("Gustalach", HeroAt + new Vector3(8, 0, 0), tag);
		gust.AddComponent<CharacterController>();
		Sound(gust);
		GameObject sprite = Child(gust, "GustalachSprite", Vector3.zero);
		HeroWorld.Sprites(sprite.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "Idle", "Walk" }, new[] { "Blow", "Death" }));
		sprite.AddComponent<GustalachAnimation>();
		Steps(gust);
		talk = gust.AddComponent<Interactions>();
		// Four dialogue entries: the first and last hold a line, and the middle two are empty.
		talk.XMLFile = new TextAsset("<d><English><s><l>Poteen!</l></s><s/><s/><s><l>Off with us.</l></s></English></d>");
		// Five after-conversation slots, left empty unless a test fills one.
		talk.ObjectToTargetAfterConversation = new GameObject[5];
		talk.DoSomthingAfterConversation = new string[5];
		gustalach = gust.AddComponent<Gustalach>();
		// Both fields point at the sprite child, which GustAnimation reads.
		gustalach.Gust = gustalach.gustalachSprite = sprite;
		gustalach.currentBehavior = Gustalach.Behaviors.Inactive;
		gustalach.speed = 4;
		gustalach.targetDistance = 0.5f;
		gustalach.thingToTarget = gust;
		gustalach.FunctionToRun = "equipHurley";
		gustalach.HurleyIcon = new Texture2D(64, 64);
		// The chained assignment also keeps the exit in a field for the walk-off test.
		gustalach.placeToGo = exit = level.Make("CampExit", HeroAt + new Vector3(8, 6, 0));

		gustalach.moonshine = shine = level.Make("TheMoonShine", HeroAt + new Vector3(7, 2, 0));
		shine.AddComponent<TheMoonshine>();
		// The first bottle stands beside Gustalach, the next ones are 5.4 and 4.1 units from him.
		for (int i = 0; i < bottles; i++) Bottle(shine, new Vector3(new[] { 0, -4, -1.5f }[i], new[] { 0, 0, -3.9f }[i], 0));

		gate = level.Make("GateFront", HeroAt + new Vector3(-4, 6, 0));
		Sound(gate);
		Gate g = gate.AddComponent<Gate>();
		g.gateCollider = gate.AddComponent<BoxCollider>();
		g.speed = 6;
		g.gateState = Gate.GateState.Opened;
		// The trap trigger lies 2 units right of the hero, where the first test clicks to walk
		// into it; the gate then closes.
		level.Make("TrapTrigger", HeroAt + new Vector3(2, 0, 0)).AddComponent<KuTrap>();
		cage = level.Make("KuTrap", HeroAt);
		// The cage's collider is its first child, which the first test expects to be switched off.
		Child(cage, "Collider", new Vector3(-3, 0, 0)).AddComponent<BoxCollider>();

		balloon = level.Make("FlyingBirdActivate", HeroAt + new Vector3(2, -4.5f, 0), "Interactive");
		balloon.AddComponent<BoxCollider>();
		HeroWorld.Sprites(balloon.AddComponent<PackedSprite>(), new[] { "KuIdle", "Flying" }, "TakeOff");
		Steps(balloon);
		GroundBalloon takeOff = balloon.AddComponent<GroundBalloon>();
		takeOff.FlyingBird = balloon;
		takeOff.speed = 4;
		takeOff.levelToLoad = "FlyingBirdGameTutorial";
		takeOff.levelLoader = level.Make("LevelLoader", Vector3.zero);
		// Disabled until Gustalach dies; the first test expects his death to enable it.
		takeOff.enabled = false;
	}

	static GameObject Bottle (GameObject parent, Vector3 local)
	{
		GameObject b = Child(parent, "Moonshine", local, "Enemy");
		b.AddComponent<BoxCollider>();
		Sound(b, "smash");
		Moonshine m = b.AddComponent<Moonshine>();
		m.sprite = Child(b, "Bottle", Vector3.zero);
		HeroWorld.Sprites(m.sprite.AddComponent<PackedSprite>(), new string[0], "Explode");
		m.moonshine = b;
		return b;
	}

	/// <summary>
	/// Read live from TheMoonShine's children, so destroyed bottles drop out; the second test
	/// copies the array once before shooting.
	/// </summary>
	Transform[] Bottles { get { return shine.transform.Cast<Transform>().ToArray(); } }
	string GustAnimation { get { return gustalach.Gust.GetComponent<SuperSprite>().CurrentAnimationName; } }
	QuestManager Quests { get { return level.world.gameManager.GetComponent<QuestManager>(); } }

	// The hurley shot at a bottle, until the ball reaches it and it bursts.
	static void ShootBottle (Transform bottle)
	{
		Shoot(bottle.position);
		// Up to 100 frames for the ball to arrive; a switched-off collider marks the burst.
		Assert.True(Host.StepUntil(() => !bottle.GetComponent<BoxCollider>().enabled, 100));
	}

	[Fact]
	public void ABottleShotBesideGustalachKillsHimAndTheBalloonTakesOff ()
	{
		Camp("Untagged", 1);
		level.Wake();
		// Walks the hero onto the trap trigger.
		Click(HeroAt + new Vector3(2, 0, 0));
		Host.Run(1.5f);
		Assert.Equal(Gate.GateState.Closed, gate.GetComponent<Gate>().gateState);

		ShootBottle(Bottles[0]);
		Assert.Equal("Death", GustAnimation);
		Assert.True(balloon.GetComponent<GroundBalloon>().enabled);
		Assert.Equal(QuestManager.QuestStages.InProgress, Quests.SapQuest);
		Assert.Equal(Gate.GateState.Opening, gate.GetComponent<Gate>().gateState);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "win");
		Assert.Equal(10, Inventory.objectiveNo);
		Host.Run(1.5f);
		Assert.Contains(Host.Drawn, r => r.kind == "label" && r.text == "Off with us.");
		Assert.Contains(Host.Drawn, r => r.kind == "texture" && r.texture == gustalach.HurleyIcon);
		Assert.True(Inventory.hasHurley);
		Assert.Equal(9, Inventory.objectiveNo);
		Host.Run(1.5f);
		// Three seconds after the hit, the cage's collider child is inactive.
		Assert.False(cage.transform.GetChild(0).gameObject.activeSelf);

		ReadDialogue();
		// Clicking the balloon after the dialogue starts the take-off, and the game level follows
		// within 500 frames.
		Click(balloon.transform.position);
		Host.Run(9);
		Assert.Equal(14, Inventory.objectiveNo);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "FlyingBirdGameTutorial", 500));
		Assert.Empty(Errors());
	}

	[Fact]
	public void OnlyABottleBurstingWithinFiveUnitsOfHimOnceHisTagIsClearedKillsHim ()
	{
		Camp("Enemy", 3);
		GameObject still = level.Make("Still", HeroAt + new Vector3(-2, 3, 0));
		still.AddComponent<Still>().moonshine = Bottle(Host.NewPrefab("Poteen"), Vector3.zero);
		Transform[] bottles = Bottles;
		bottles[1].GetComponent<Moonshine>().isSnailcamp2 = true;
		bottles[1].GetComponent<Moonshine>().objectToMessageTo = still;
		level.Wake();

		// Clicking Gustalach starts his Blow animation.
		Click(gust.transform.position);
		Assert.True(Host.StepUntil(() => GustAnimation == "Blow", 100));
		Host.Run(1);
		ShootBottle(bottles[0]);
		Host.Run(1.5f);
		// A destroyed object compares equal to null, so the first bottle is gone.
		Assert.True(bottles[0] == null);
		Assert.NotEqual("Death", GustAnimation);

		// SetTagToEnemy is broadcast here; the next bottle, marked for the snail camp and the
		// still, hurts the hero by 1 and lowers the still's child by 2 without killing Gustalach.
		gust.BroadcastMessage("SetTagToEnemy");
		int health = HealthLevel.kuHealth;
		ShootBottle(bottles[1]);
		Assert.NotEqual("Death", GustAnimation);
		Assert.Equal(health - 1, HealthLevel.kuHealth);
		Assert.Equal(still.transform.position.y - 2, still.transform.GetChild(0).position.y, 3);
		Assert.Equal(QuestManager.QuestStages.NotStarted, Quests.SapQuest);

		// The third bottle is within five units of him, so it kills him and starts the quest.
		ShootBottle(bottles[2]);
		Assert.Equal("Death", GustAnimation);
		Assert.Equal(QuestManager.QuestStages.InProgress, Quests.SapQuest);
		Assert.Empty(Errors());
	}

	[Fact]
	public void AfterTheLastBottleOfTheFirstCampGustalachLeadsTheHeroOffTo4SnailDudeTrek ()
	{
		Camp("Interactive", 1);
		// Slot 3 makes Gustalach walk to the exit once the dialogue is over.
		talk.ObjectToTargetAfterConversation[3] = gust;
		talk.DoSomthingAfterConversation[3] = "WalkToExit";
		level.Wake();

		ShootBottle(Bottles[0]);
		Assert.NotEqual("Death", GustAnimation);
		ReadDialogue();
		Assert.False(Camera.main.GetComponent<CameraCode>().enabled);
		// 0.5 is his targetDistance, so he has reached the exit.
		Assert.True(Vector3.Distance(gust.transform.position, exit.transform.position) < 0.5f);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "4SnailDudeTrek", 400));
		Assert.Empty(Errors());
	}
}
