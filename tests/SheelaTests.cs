/*
 * Builds the sacrifice chamber around Sheela-na-Gig with BossLevel helpers, drives her from the
 * altar's WakeUp through her behaviours and checks damage in both directions. Chamber fixes each
 * behaviour's successor, so dig up, attack, idle, dig down and walk underground follow one
 * another. Her death is checked to switch the Thwomp, play the blood and raise the rock. Each test
 * calls Chamber, then level.Wake, then clicks the altar.
 */
using UnityEngine;
using Xunit;
using static BossLevel;

// J22: Sheela-na-Gig in the sacrifice chamber: the boss and her sprite, the dirt she leaves, the
// altar that wakes her (an Interact that does something: WakeUp), the Thwomp, the rock puzzle and
// the blood groove.
public class SheelaTests : HostTest
{
	/// <summary>
	/// Rebuilt by Chamber for each test; the GameObject fields keep handles the assertions read
	/// back.
	/// </summary>
	BossLevel level;
	GameObject sheela, sprite, dirt, altar, thwompOn, thwompOff, rock, blood;
	SheelaNaGig boss;

	/// <summary>
	/// health is the only varying input; every other tuning value is fixed so timings and ranges
	/// repeat.
	/// </summary>
	void Chamber (int health)
	{
		level = new BossLevel("cave_sacrificeChamber_Beta", Vector3.zero);
		sheela = level.Make("SheelaNaGig", new Vector3(2, -1, 0), "Enemy");
		sheela.AddComponent<CharacterController>();
		Sound(sheela);
		sprite = Child(sheela, "SheelaSprite", Vector3.zero);
		HeroWorld.Sprites(sprite.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "Walk" }, new[] { "DigUp", "DigDown", "Attack" }));
		sprite.AddComponent<SheelaNaGigAnimation>();
		boss = sheela.AddComponent<SheelaNaGig>();
		boss.sngSprite = sprite;
		boss.Dirt = dirt = level.Make("Dirt", sheela.transform.position);
		// The dirt starts hidden and the shadow shown; the test expects the dirt shown while she
		// is underground and hidden once DigUp plays.
		Shown(dirt, false);
		boss.SNGShadow = Child(sheela, "Shadow", Vector3.zero);
		Shown(boss.SNGShadow, true);
		boss.SNGMoveHere = level.Make("SNGMoveHere", new Vector3(8, 2, 0)).transform;
		boss.health = health;
		boss.speed = 3;
		boss.wakeUpDelay = 1;
		boss.maxIdleTime = 2;
		boss.attackingDistance = 3;
		// Successor chain: dig up to attack, attack to idle, idle to dig down, dig down to walk
		// underground.
		boss.bahaviourAfterDigUp = SheelaNaGig.Behaviours.attack;
		boss.behaviourAfterAttack = SheelaNaGig.Behaviours.idle;
		boss.behaviourAfterIdle = SheelaNaGig.Behaviours.digDown;
		boss.behaviourAfterDigDown = SheelaNaGig.Behaviours.walkUnderground;
		boss.squashSound = HeroWorld.Clip("squash");

		altar = level.Make("Altar", new Vector3(-3, 1, 0), "Interactive");
		altar.AddComponent<BoxCollider>();
		altar.AddComponent<Interact>().thingToDo = Interact.Interactions.DoSomething;
		Interactions wake = altar.AddComponent<Interactions>();
		wake.ObjectToTargetAfterInteract = sheela;
		// Clicking the altar calls WakeUp on Sheela by name.
		wake.FunctionToCall = "WakeUp";

		GameObject thwomp = level.Make("Thwomp", new Vector3(-6, 4, 0), "Movable");
		Sound(thwomp);
		Tumper tumper = thwomp.AddComponent<Tumper>();
		tumper.on = thwompOn = Child(thwomp, "On", Vector3.zero);
		tumper.off = thwompOff = Child(thwomp, "Off", Vector3.zero);
		// The Thwomp's On child starts inactive; her death must swap it with Off.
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
		Click(altar.transform.position);
		Host.Run(0.5f);
		Assert.True(dirt.GetComponent<MeshRenderer>().enabled);
		Assert.True(Host.StepUntil(() => Animation == "DigUp", 100));
		Assert.False(dirt.GetComponent<MeshRenderer>().enabled);
		// The hero's health before her swing, so a loss of exactly one point can be checked.
		int health = HealthLevel.kuHealth;
		Assert.True(Host.StepUntil(() => Animation == "Attack", 100));
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 100));
		Assert.Equal(health - 1, HealthLevel.kuHealth);
		// The hero walks off to (-8, 0); idle then gives way to DigDown.
		level.WalkTo(new Vector3(-8, 0, 0));
		Assert.True(Host.StepUntil(() => Animation == "DigDown", 200));
		Host.Run(1.1f);
		Assert.True(dirt.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(SheelaNaGig.Behaviours.walkUnderground, boss.currentBehaviour);
		// Underground her CharacterController is off.
		Assert.False(sheela.GetComponent<CharacterController>().enabled);

		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 400));
		// She surfaces and idles within attackingDistance 3 of the hero.
		Assert.True(Vector3.Distance(sheela.transform.position, level.hero.transform.position) < 3);
		Assert.True(StrikeUntil(sheela, () => sheela == null, 20));
		Assert.True(thwompOn.activeSelf);
		Assert.False(thwompOff.activeSelf);
		Assert.Equal("Blood", blood.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "win");
		Host.Run(5);
		// The rock starts at y 20, rises to about 27.8 within five seconds, and its script is then
		// disabled.
		Assert.Equal(27.80272f, rock.transform.position.y, 1);
		Assert.False(rock.GetComponent<SacrificeChamber_RockPuzzle>().enabled);
		Assert.Empty(Errors());
	}

	[Fact]
	public void StrikesWhileSheDigsAreLostAndHerSwingMissesAHeroWhoSteppedAway ()
	{
		Chamber(3);
		level.Wake();
		Click(altar.transform.position);
		Assert.True(Host.StepUntil(() => Animation == "DigUp", 100));
		// Five damage during DigUp is lost: health stays 3.
		sheela.BroadcastMessage("TakeDamage", 5);
		level.WalkTo(new Vector3(-8, 0, 0));
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == SheelaNaGig.Behaviours.idle, 100));
		Assert.Equal(3, boss.health);
		// The hero stepped to (-8, 0) before the swing, so his health stays at 10.
		Assert.Equal(10, HealthLevel.kuHealth);
		// Once idle she takes damage normally: 3 - 1 = 2.
		sheela.BroadcastMessage("TakeDamage", 1);
		Assert.Equal(2, boss.health);
	}
}
