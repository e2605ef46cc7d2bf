using System.Linq;
using UnityEngine;
using Xunit;

// J22: Sheela-na-Gig in the sacrifice chamber: the boss and her sprite, the dirt she leaves, the
// altar that wakes her (an Interact that does something: WakeUp), the Thwomp, the rock puzzle and
// the blood groove.
public class SheelaTests : HostTest
{
	BossLevel level;
	GameObject sheela, sprite, dirt, altar, thwompOn, thwompOff, rock, blood;
	SheelaNaGig boss;

	void Chamber (int health, string levelName = "cave_sacrificeChamber_Beta")
	{
		level = new BossLevel(levelName, Vector3.zero);
		sheela = level.Make("SheelaNaGig", new Vector3(2, -1, 0), "Enemy");
		sheela.AddComponent<CharacterController>();
		sheela.AddComponent<AudioSource>();
		sprite = BossLevel.Child(sheela, "SheelaSprite", Vector3.zero);
		HeroWorld.Sprites(sprite.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "Walk" },
			new[] { "DigUp", "DigDown", "Attack", "Defence", "Deafened" }));
		sprite.AddComponent<SheelaNaGigAnimation>();
		boss = sheela.AddComponent<SheelaNaGig>();
		boss.sngSprite = sprite;
		boss.Dirt = dirt = level.Make("Dirt", sheela.transform.position);
		dirt.AddComponent<MeshRenderer>().enabled = false;
		boss.SNGShadow = BossLevel.Child(sheela, "Shadow", Vector3.zero);
		boss.SNGShadow.AddComponent<MeshRenderer>();
		boss.SNGMoveHere = level.Make("SNGMoveHere", new Vector3(8, 2, 0)).transform;
		boss.health = health;
		boss.speed = 3;
		boss.wakeUpDelay = 1;
		boss.maxIdleTime = 2;
		boss.attackingDistance = 3;
		boss.bahaviourAfterDigUp = SheelaNaGig.Behaviours.attack;
		boss.behaviourAfterAttack = SheelaNaGig.Behaviours.idle;
		boss.behaviourAfterIdle = SheelaNaGig.Behaviours.digDown;
		boss.behaviourAfterDigDown = SheelaNaGig.Behaviours.walkUnderground;
		boss.behaiourAfterDefend = SheelaNaGig.Behaviours.idle;
		boss.burrowUpSound = HeroWorld.Clip("burrowUp");
		boss.burrowDownSound = HeroWorld.Clip("burrowDown");
		boss.moveUndergroundSound = HeroWorld.Clip("rumble");
		boss.squashSound = HeroWorld.Clip("squash");

		altar = level.Make("Altar", new Vector3(-3, 1, 0), "Interactive");
		altar.AddComponent<BoxCollider>();
		altar.AddComponent<Interact>().thingToDo = Interact.Interactions.DoSomething;
		Interactions wake = altar.AddComponent<Interactions>();
		wake.ObjectToTargetAfterInteract = sheela;
		wake.FunctionToCall = "WakeUp";

		GameObject thwomp = level.Make("Thwomp", new Vector3(-6, 4, 0), "Movable");
		thwomp.AddComponent<AudioSource>();
		Tumper tumper = thwomp.AddComponent<Tumper>();
		tumper.on = thwompOn = BossLevel.Child(thwomp, "On", Vector3.zero);
		tumper.off = thwompOff = BossLevel.Child(thwomp, "Off", Vector3.zero);
		thwompOn.SetActive(false);
		rock = level.Make("RockPuzzle", new Vector3(12, 20, 0));
		rock.AddComponent<SacrificeChamber_RockPuzzle>();
		blood = level.Make("BloodGroove", new Vector3(6, -3, 0));
		HeroWorld.Sprites(blood.AddComponent<PackedSprite>(), new string[0], "Blood");
		blood.AddComponent<SacrificeChamber_BloodGrove>();
	}

	string Animation { get { return sprite.GetComponent<SuperSprite>().CurrentAnimationName; } }

	[Fact]
	public void SheelaDigsUpAttacksAndDigsDownAndHerDeathTurnsOnTheThwompAndRaisesTheRock ()
	{
		Chamber(3);
		level.Wake();
		BossLevel.Click(altar.transform.position);
		Host.Run(0.5f);
		Assert.True(dirt.GetComponent<MeshRenderer>().enabled);
		Assert.True(Host.StepUntil(() => Animation == "DigUp", 100));
		Assert.False(dirt.GetComponent<MeshRenderer>().enabled);
		int health = HealthLevel.kuHealth;
		Assert.True(Host.StepUntil(() => Animation == "Attack", 100));
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 100));
		Assert.Equal(health - 1, HealthLevel.kuHealth);
		level.WalkTo(new Vector3(-8, 0, 0));
		Assert.True(Host.StepUntil(() => Animation == "DigDown", 200));
		Host.Run(1.1f);
		Assert.True(dirt.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(SheelaNaGig.Behaviours.walkUnderground, boss.currentBehaviour);
		Assert.False(sheela.GetComponent<CharacterController>().enabled);

		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 400));
		Assert.True(Vector3.Distance(sheela.transform.position, level.hero.transform.position) < 3);
		Assert.True(BossLevel.StrikeUntil(sheela, () => sheela == null, 20));
		Assert.True(thwompOn.activeSelf);
		Assert.False(thwompOff.activeSelf);
		Assert.Equal("Blood", blood.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "win");
		Host.Run(5);
		Assert.Equal(27.80272f, rock.transform.position.y, 1);
		Assert.False(rock.GetComponent<SacrificeChamber_RockPuzzle>().enabled);
		Assert.Empty(BossLevel.Errors());
	}

	[Fact]
	public void StrikesWhileSheDigsAreLostAndHerSwingMissesAHeroWhoSteppedAway ()
	{
		Chamber(3);
		level.Wake();
		BossLevel.Click(altar.transform.position);
		Assert.True(Host.StepUntil(() => Animation == "DigUp", 100));
		sheela.BroadcastMessage("TakeDamage", 5);
		BossLevel.Click(new Vector3(-8, 0, 0));
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 100));
		Assert.Equal(3, boss.health);
		Assert.Equal(10, HealthLevel.kuHealth);
		sheela.BroadcastMessage("TakeDamage", 1);
		Assert.Equal(2, boss.health);
	}

	// In the wasteland's dead end the hero steps into the trigger that wakes her; she cannot be
	// killed there, and Gustalach's horn deafens her twice: after the second blow she digs away.
	[Fact]
	public void InTheDeadEndStrikesOnlyMakeHerDefendAndGustalachsSecondHornSendsHerUnder ()
	{
		Chamber(-1, "wasteland_deadEnd_Beta");
		boss.behaviourAfterDeaf = SheelaNaGig.Behaviours.walk;
		boss.behaviourAfterWalk = SheelaNaGig.Behaviours.attack;
		GameObject music = level.Make("MusicPlayer", Vector3.zero);
		music.AddComponent<AudioSource>();
		music.AddComponent<audioPlayList>().audioArray = new[] { HeroWorld.Clip("glade") };
		GameObject sheelaMusic = level.Make("SheelaMusic", Vector3.zero);
		sheelaMusic.AddComponent<AudioSource>().clip = HeroWorld.Clip("sheela");
		GameObject gust = level.Make("Gustalach", new Vector3(-12, 0, 0));
		gust.AddComponent<CharacterController>();
		gust.AddComponent<AudioSource>();
		GameObject gustSprite = BossLevel.Child(gust, "GustalachSprite", Vector3.zero);
		HeroWorld.Sprites(gustSprite.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "Idle", "Walk", "WalkHorn" }, new[] { "Blow" }));
		GameObject steps = BossLevel.Child(gust, "Footsteps", Vector3.zero);
		steps.AddComponent<AudioSource>();
		steps.AddComponent<SavageWalkingAudio>().SavageSteps = new[] { HeroWorld.Clip("squelch") };
		Gustalach horn = gust.AddComponent<Gustalach>();
		horn.Gust = horn.gustalachSprite = gustSprite;
		horn.currentBehavior = Gustalach.Behaviors.Inactive;
		horn.hornSound = HeroWorld.Clip("horn");
		horn.speed = 4;
		horn.targetDistance = 0.5f;
		horn.placeToGo = level.Make("HornPlace", new Vector3(-9, 0, 0));
		horn.target = level.Make("HornPlace2", new Vector3(-9, 3, 0));
		horn.behaviourAfterBlowHorn = Gustalach.Behaviors.Walking;
		horn.behaviourAfterWalk = Gustalach.Behaviors.BlowHorn;
		horn.sngMusic = sheelaMusic;
		boss.Gustalach = gust;
		GameObject trigger = level.Make("SheelaTrigger", new Vector3(0, -4, 0));
		BoxCollider zone = trigger.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(3, 3, 1);
		WastlelandTriggerEnemy wake = trigger.AddComponent<WastlelandTriggerEnemy>();
		wake.enemyToTrigger = sheela;
		wake.gustalach = gust;
		wake.timeToHornBlow = 4;
		wake.Musicplayer = music;
		wake.SheelaMusic = sheelaMusic;
		level.Wake();

		level.WalkTo(new Vector3(0, -4, 0));
		Assert.False(Hero.heroIsActive);
		Assert.False(music.GetComponent<audioPlayList>().playTheList);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "sheela");
		Assert.True(Host.StepUntil(() => Animation == "Attack", 200));
		sheela.BroadcastMessage("TakeDamage", 1);
		Assert.Equal(SheelaNaGig.Behaviours.defend, boss.currentBehaviour);
		Assert.Equal(1, boss.timesHit);
		Assert.Equal(-1, boss.health);

		Assert.True(Host.StepUntil(() => Host.SoundsPlayed.Any(c => c.name == "horn"), 300));
		Assert.True(Host.StepUntil(() => Animation == "Deafened", 100));
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.walk, 200));
		Assert.True(Host.StepUntil(() => Animation == "DigDown", 300));
		Assert.Equal(2, boss.horn);
		Assert.True(Hero.heroIsActive);
		Assert.Empty(BossLevel.Errors());
	}
}
