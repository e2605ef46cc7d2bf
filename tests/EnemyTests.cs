/*
 * Tests each enemy family in a hero level built by Enemies.Level. Enemies are made inactive by the
 * Enemies factories with their fields set, then activated. Enemies.Follow steps frames until a
 * condition holds, usually the hero's health falling below 10, and returns the enemy's behaviour
 * states in the order they were entered, which the tests compare with an expected list. Health is
 * read from the static HealthLevel.kuHealth, and sounds are matched by the clip names the
 * factories give. Level seeds the random source and writes a save, so the runs repeat.
 * ScriptErrors is the error check most tests end with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J19: the enemy families in the hero's level (HeroWorld). Each notices the hero, closes in and
// strikes him; EnemyDamage takes it through hurt, death and its drop.
public class EnemyTests : HostTest
{
	[Fact]
	public void ASavageSeesTheHeroStrikesHimAndFallsToTwoSwordBlowsDroppingAHealthBottle ()
	{
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject savage = Enemies.Savage(new Vector3(6, 0, 0));
		EnemyDrop drop = savage.AddComponent<EnemyDrop>();
		drop.objectToCreate = Enemies.HealthBottle(Host.NewPrefab("HealthBottle"));
		drop.chanceToDrop = 1;
		savage.SetActive(true);
		Savage s = savage.GetComponent<Savage>();

		// Follow stops at the first step where health is below 10. The states run from spotting
		// the hero to the one spear blow and back to Idle.
		Assert.Equal(new[] { "Idle", "FindTarget", "CanSeeTarget", "MoveToAttack", "Attack", "None", "MoveAfterAttack", "Idle" },
			Enemies.Follow(() => s.currentBehaviour, () => HealthLevel.kuHealth < 10));
		// One spear blow takes 1 of the 10 health.
		Assert.Equal(9, HealthLevel.kuHealth);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "yell");

		Enemies.ClickAt(savage.transform.position);
		Host.Run(1.5f);
		// Each click sends the hero to swing at the savage; two blows take its 2 health to 1, then
		// kill it.
		Assert.Equal(1, savage.GetComponent<EnemyDamage>().Health);
		Enemies.ClickAt(savage.transform.position);
		Host.Run(1.5f);
		Assert.True(savage.GetComponent<EnemyDamage>().isDead);
		Assert.Equal(global::Savage.Behaviours.Dead, s.currentBehaviour);
		Assert.False(s.alive);
		Assert.Equal("SavageDeath", savage.GetComponent<SuperSprite>().CurrentAnimationName);
		Assert.False(savage.collider.enabled);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "die");

		GameObject bottle = GameObject.Find("HealthBottle(Clone)");
		// The drop appears between 0.1 and 0.8 units from the body.
		Assert.InRange(Vector3.Distance(bottle.transform.position, savage.transform.position), 0.1f, 0.8f);
		int hurt = HealthLevel.kuHealth;
		Enemies.ClickAt(bottle.transform.position);
		Host.Run(1);
		// The bottle heals 2 up to the maximum of 10; for example, 9 becomes 10, not 11.
		Assert.Equal(Math.Min(hurt + 2, 10), HealthLevel.kuHealth);
		// After use, the bottle's collider child is untagged, so it is no longer Interactive.
		Assert.Equal("Untagged", bottle.transform.GetChild(0).tag);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void TheDruidWalksToAFallenSavageOfItsCampAndRaisesItWithFullHealth ()
	{
		Enemies.Level(Vector3.zero);
		// The camp's trigger sphere of radius 10 at (8, 0, 0) holds the savage about 3.6 away and
		// the druid 4 away.
		GameObject camp = new GameObject("SavageOrigin");
		camp.tag = "SavageOrigin";
		camp.transform.position = new Vector3(8, 0, 0);
		SphereCollider area = camp.AddComponent<SphereCollider>();
		area.radius = 10;
		area.isTrigger = true;
		GameObject savage = Enemies.Savage(new Vector3(6, 3, 0)), druid = Enemies.Druid(new Vector3(12, 0, 0));
		savage.SetActive(true);
		druid.SetActive(true);
		// A druid outside every camp keeps no origin.
		Enemies.Druid(new Vector3(40, 0, 0)).SetActive(true);
		Host.Step(2);
		// Five damage kills the savage, which has 2 health.
		Enemies.Strike(savage, 5);
		Savage s = savage.GetComponent<Savage>();
		SavageDruid d = druid.GetComponent<SavageDruid>();

		Assert.Equal(new[] { "Idle", "FindTarget", "MoveToAttack", "Revive", "Idle" }, Enemies.Follow(() => d.currentBehaviour, () => s.alive));
		// Revival restores the full 2 health, re-enables the collider and returns the savage to
		// Idle.
		Assert.Equal(2, savage.GetComponent<EnemyDamage>().Health);
		Assert.False(savage.GetComponent<EnemyDamage>().isDead);
		Assert.True(savage.collider.enabled);
		Assert.Equal(global::Savage.Behaviours.Idle, s.currentBehaviour);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void AWolfLeavesIdleRunsAtTheHeroAndBitesHimAfterEachAttackClip ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.Wolf(new Vector3(6, 0, 0));
		go.SetActive(true);
		Wolf wolf = go.GetComponent<Wolf>();

		Assert.Equal(new[] { "Idle", "FindTarget", "CanSeeTarget", "MoveToAttack", "Attack" },
			Enemies.Follow(() => wolf.currentBehaviour, () => HealthLevel.kuHealth < 10));
		Assert.Contains(Host.SoundsPlayed, c => c.name == "bark");
		// Follow asserts that a second bite takes health below 9, so the wolf attacks again after
		// its first clip.
		Enemies.Follow(() => wolf.currentBehaviour, () => HealthLevel.kuHealth < 9);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void ATrollWakesWhenTheHeroComesWithinTenChasesHimAndClubsHim ()
	{
		Enemies.Level(Vector3.zero);
		// The troll starts 12 below the hero, beyond the 10 at which it wakes, and it is still
		// asleep after a second.
		GameObject go = Enemies.Troll(new Vector3(0, -12, 0));
		go.SetActive(true);
		TrollBehaviour troll = go.GetComponent<TrollBehaviour>();
		Host.Run(1);
		Assert.Equal(TrollBehaviour.Behaviors.asleep, troll.currentBehavior);

		// The click walks the hero toward (0, −3), into the troll's waking range.
		Enemies.ClickAt(new Vector3(0, -3, 0));
		Assert.Equal(new[] { "asleep", "wakeUp", "agro" }, Enemies.Follow(() => troll.currentBehavior, () => HealthLevel.kuHealth < 10));
		// One club blow takes 2 health, from 10 to 8.
		Assert.Equal(8, HealthLevel.kuHealth);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "fight");
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void ASparkoBotRollsAtTheHeroOnceHeIsWithinTenAndZapsHimEveryTwoSeconds ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.SparkoBot(new Vector3(14, 0, 0));
		go.SetActive(true);
		EnemyBehaviour_SparkoBot bot = go.GetComponent<EnemyBehaviour_SparkoBot>();
		Host.Run(0.5f);
		// The bot is 14 away; walking the hero toward x = 6 brings it within 10.
		Enemies.ClickAt(new Vector3(6, 0, 0));

		Assert.Equal(new[] { "idle", "agro" }, Enemies.Follow(() => bot.currentBehavior, () => HealthLevel.kuHealth < 10));
		Assert.Equal("attackLeft", go.GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "zap");
		Host.Run(2.1f);
		// Each zap takes 1, and the second zap about two seconds after the first leaves 8.
		Assert.Equal(8, HealthLevel.kuHealth);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void AHellikinIdlesASecondThenClosesInAndSpitsAProjectileThatHitsTheHero ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.Helikin(new Vector3(8, 0, 0));
		go.SetActive(true);
		EnemyBehaviour helikin = go.GetComponent<EnemyBehaviour>();

		Assert.Equal(new[] { "idle", "alert", "agro" }, Enemies.Follow(() => helikin.currentBehavior, () => HealthLevel.kuHealth < 10));
		Assert.Equal("Attack", go.GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "spit");
		GameObject shot = go.GetComponent<EnemyAttack>().Projectile[0];
		// After the hit, the projectile is back under the Hellikin at local zero, ready to be
		// fired again.
		Assert.Equal(go.transform, shot.transform.parent);
		Assert.Equal(Vector3.zero, shot.transform.localPosition);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void AMistFairyChasesTheHeroExplodesOnHimKnocksHimBackAndIsGoneSevenSecondsLater ()
	{
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject go = Enemies.MistFairy(new Vector3(12, 0, 0));
		go.SetActive(true);
		MistFairy fairy = go.GetComponent<MistFairy>();
		Host.Run(0.5f);
		// The fairy's aggro range is 8, and this walk brings the hero within it.
		Enemies.ClickAt(new Vector3(5, 0, 0));

		Assert.Equal(new[] { "idle", "aggro", "idle" }, Enemies.Follow(() => fairy.currentBehavior, () => HealthLevel.kuHealth < 10));
		Assert.Equal("HeadExplode", fairy.FairyDude.CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "pop");
		// The fairy came from positive x, so the hero's knockback points far along −x.
		Assert.True(w.hero.GetComponent<HeroHealth>().impact.x < -10);
		Host.Run(7.5f);
		// Unity's == reports a destroyed object as null, which shows the fairy has been removed.
		Assert.True(go == null);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void TheGolemRollsUpAndSlamsTheGuardianFistIntoTheHeroThenDrawsItBack ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.Golem(new Vector3(6, 0, 0));
		go.SetActive(true);
		Transform fist = go.GetComponent<EnemyAttack_Golem>().Weapon.transform;

		Enemies.Follow(() => go.GetComponent<EnemyBehaviour_SparkoBot>().currentBehavior, () => HealthLevel.kuHealth < 10);
		Assert.Equal(8, HealthLevel.kuHealth);
		// The hero is to the left, so the slam puts the fist 2 units left of the golem, its
		// AttackDistance. The GuardianWeapon's 2 damage leaves 8 health.
		Assert.Equal(go.transform.position.x - 2, fist.position.x, 3);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "slam");
		Host.Run(1);
		// A second later, the fist is back at the golem's centre.
		Assert.Equal(go.transform.position, fist.position);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void TheTurtleWalksItsRoundAndABlowOnItsShellDownsItForTwoSeconds ()
	{
		Enemies.Level(Vector3.zero);
		GameObject laser = new GameObject("LaserEmiter");
		// The emitter is placed far from the turtle's path.
		laser.transform.position = new Vector3(50, 50, 0);
		laser.AddComponent<LineRenderer>();
		laser.AddComponent<LaserEmiter>();
		GameObject go = Enemies.Turtle(new Vector3(2, 2, 0), new Vector3(6, 2, 0), laser);
		go.SetActive(true);
		Host.Run(1);
		// The turtle starts at (2, 2) and walks toward its first waypoint at (6, 2).
		Assert.True(go.transform.position.x > 2.5f);

		Enemies.ClickAt(go.transform.position);
		PackedSprite sprite = go.GetComponentInChildren<PackedSprite>();
		Enemies.Follow(() => go.transform.position, () => sprite.CurrentAnimationName == "down");
		Assert.Contains(Host.SoundsPlayed, c => c.name == "pop");
		float x = go.transform.position.x;
		Host.Run(1.5f);
		// A downed turtle holds still for 1.5 s, then walks on again within the next second.
		Assert.Equal(x, go.transform.position.x);
		Host.Run(1);
		Assert.Equal("walk", sprite.CurrentAnimationName);
		Assert.True(go.transform.position.x > x);
		// Told not to recover, a downed turtle stays down.
		go.BroadcastMessage("doNotRecover");
		Enemies.ClickAt(go.transform.position);
		// The second pop sound marks the second blow on the shell.
		Enemies.Follow(() => go.transform.position, () => Host.SoundsPlayed.Count(c => c.name == "pop") == 2);
		x = go.transform.position.x;
		Host.Run(3);
		Assert.Equal(x, go.transform.position.x);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void TriggeredTurretsOpenTheWallTurretLasersTheHeroAndKillingBothOpensTheDoor ()
	{
		Host.LoadLevel("dungeon_entrance_Beta");
		HeroWorld w = Enemies.Level(Vector3.zero);
		// The hero is put on layer 8.
		w.hero.layer = 8;
		GameObject door = new GameObject("DungeonDoor");
		door.SetActive(false);
		door.AddComponent<PackedSprite>().animations = HeroWorld.Animations(new string[0], new[] { "on", "open" });
		door.AddComponent<BoxCollider>();
		door.AddComponent<DungeonDoor>();
		GameObject turrets = new GameObject("FloorTurrets");
		turrets.SetActive(false);
		FloorTurrets count = turrets.AddComponent<FloorTurrets>();
		count.thingToTrigger = door;
		count.functionToCall = "Activate";
		// Both turrets are children of FloorTurrets, which calls Activate on the door.
		GameObject wall = Enemies.WallTurret(new Vector3(0, 6, 0), new Vector3(0, 2, 0)), floor = Enemies.FloorTurret(new Vector3(-4, 0, 0));
		wall.transform.parent = floor.transform.parent = turrets.transform;
		wall.SetActive(true);
		floor.SetActive(true);
		door.SetActive(true);
		turrets.SetActive(true);
		GameObject trigger = new GameObject("TurretTrigger");
		trigger.SetActive(false);
		// The trigger sets off both turrets together.
		trigger.AddComponent<turretTrigger>().thingsToTrigger = new[] { wall, floor };
		trigger.SetActive(true);

		// The wall turret starts untagged and turns Enemy when it opens, before its laser hurts
		// the hero. The objective number becomes 21.
		Assert.Equal(new[] { "Untagged", "Enemy" }, Enemies.Follow(() => wall.tag, () => HealthLevel.kuHealth < 10));
		Assert.Equal(21, Inventory.objectiveNo);
		Assert.Equal("Open", floor.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "laser");
		Enemies.ClickAt(wall.transform.position);
		Host.Run(2);
		Assert.True(wall.GetComponent<EnemyDamage>().isDead);
		// One dead turret leaves the door closed.
		Assert.True(door.collider.enabled);
		Enemies.ClickAt(floor.transform.position);
		Host.Run(2.5f);
		Assert.True(floor.GetComponent<EnemyDamage>().isDead);
		Assert.Equal("Dead", floor.GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Equal("open", door.GetComponent<PackedSprite>().CurrentAnimationName);
		// When the second turret dies, FloorTurrets activates the door: it plays "open" and its
		// collider turns off.
		Assert.False(door.collider.enabled);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "win");
		Assert.Empty(Enemies.ScriptErrors());
	}

	// ---- the rules the families rest on ----

	static GUIRecord HealthBar () { return new List<GUIRecord>(Host.Drawn).Find(r => r.text == "Enemy Health"); }

	[Fact]
	public void EnemyDamageHurtsKnocksBackFlashesAndShowsHealthThenKillsOnceAndTheBodyDecays ()
	{
		Enemies.Level(Vector3.zero);
		GameObject group = new GameObject("Group");
		GameObject go = Enemies.SparkoBot(new Vector3(20, 0, 0));
		go.transform.parent = group.transform;
		go.AddComponent<MeshRenderer>();
		DamageFlash flash = go.AddComponent<DamageFlash>();
		EnemyDamage life = go.GetComponent<EnemyDamage>();
		// Three health gives room for one blow that hurts without killing.
		life.Health = 3;
		life.ShowHealth = true;
		go.SetActive(true);
		Host.Step();

		Enemies.Strike(go, 1);
		Assert.Equal(2, life.Health);
		Assert.Equal("hurt", Host.SoundsPlayed[Host.SoundsPlayed.Count - 1].name);
		Assert.True(flash.flashing);
		// The bot is at (20, 0, 0) and the hero at the origin, so the knockback points along +x,
		// away from the hero.
		Assert.Equal(new Vector3(1.25f, 0, 0), life.impact);
		Host.Step();
		Assert.Equal(100, HealthBar().rect.width);
		Host.Run(1.1f);
		Assert.False(flash.flashing);
		Assert.False(life.weWantToKnockBack);
		// About a second after the blow, the flash, the knockback flag and the impact are all
		// cleared.
		Assert.Equal(Vector3.zero, life.impact);

		// Five damage takes the 2 remaining health to −3.
		Enemies.Strike(go, 5);
		Assert.True(life.isDead);
		Assert.Equal("die", Host.SoundsPlayed[Host.SoundsPlayed.Count - 1].name);
		Assert.Equal("death", go.GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Assert.False(go.collider.enabled);
		// On death, the body is taken out of its group.
		Assert.Null(go.transform.parent);
		Enemies.Strike(go, 5);
		// A dead body takes no more damage, so health stays at −3.
		Assert.Equal(-3, life.Health);
		Host.Step();
		Assert.Null(HealthBar());
		Host.Run(9.8f);
		// The body is still there at 9.8 s and gone by 10.1 s.
		Assert.True(go != null);
		Host.Run(0.3f);
		Assert.True(go == null);
		Assert.Empty(Enemies.ScriptErrors());
	}

	[Fact]
	public void ABodyIsKeptForATurretWithoutCanDecayAfterStopDecayAndInTrollLevels ()
	{
		foreach (string level in new[] { "village_trainingGrounds_Beta", "dungeon_troll_Beta" })
		{
			// Host.Reset clears the previous level's objects and state before the next level
			// loads.
			Host.Reset();
			Host.LoadLevel(level);
			Enemies.Level(Vector3.zero);
			List<EnemyDamage> bodies = new List<EnemyDamage>();
			for (int i = 0; i < 4; i++)
			{
				GameObject go = Enemies.SparkoBot(new Vector3(20, 3 * i, 0));
				go.SetActive(true);
				bodies.Add(go.GetComponent<EnemyDamage>());
			}
			Host.Step();
			// These flags are set after the first step and before the kills. StopDecay is called
			// only after body 3 has died.
			bodies[1].isTurret = true;
			bodies[2].canDecay = false;
			foreach (EnemyDamage body in bodies) Enemies.Strike(body.gameObject, 5);
			bodies[3].StopDecay();
			Host.Run(10.5f);
			// An ordinary body decays within 10.5 s except in the troll level. The turret, the
			// body with canDecay off and the body that had StopDecay called all stay.
			Assert.Equal(level != "dungeon_troll_Beta", bodies[0] == null);
			Assert.True(bodies[1] != null && bodies[2] != null && bodies[3] != null);
		}
	}

	[Fact]
	public void WithNoPrefabADropCopiesTheLevelsHealthBottleAndATurnedOffDropMakesNone ()
	{
		Enemies.Level(Vector3.zero);
		// This level bottle carries the Interactive collider child, so it counts as one of the
		// two.
		Enemies.HealthBottle(new GameObject("HealthBottle")).transform.position = new Vector3(30, 30, 0);
		GameObject dropper = Enemies.SparkoBot(new Vector3(20, 0, 0)), keeper = Enemies.SparkoBot(new Vector3(20, 6, 0));
		dropper.AddComponent<EnemyDrop>();
		keeper.AddComponent<EnemyDrop>().doDropItem = false;
		dropper.SetActive(true);
		keeper.SetActive(true);
		Host.Step();
		Enemies.Strike(dropper, 5);
		Enemies.Strike(keeper, 5);
		Host.Run(1);

		GameObject[] bottles = GameObject.FindGameObjectsWithTag("Interactive");
		// The original bottle plus one copy from the dropper make two, so the keeper dropped none.
		// The copy is the second one found.
		Assert.Equal(2, bottles.Length);
		Assert.InRange(Vector3.Distance(bottles[1].transform.position, dropper.transform.position), 0.1f, 0.8f);
	}

	[Fact]
	public void AWolfLeashedToItsEnemyOriginTurnsBackPastItsRadiusAndIdlesOnceHome ()
	{
		HeroWorld w = Enemies.Level(Vector3.zero);
		// The leash is a radius-3 sphere at (8, 0, 0), and the wolf starts inside it at (9, 0, 0).
		GameObject origin = Enemies.Origin(new Vector3(8, 0, 0), 3);
		GameObject go = Enemies.Wolf(new Vector3(9, 0, 0));
		go.AddComponent<EnemyOrigin>();
		go.SetActive(true);
		Wolf wolf = go.GetComponent<Wolf>();

		Enemies.Follow(() => wolf.currentBehaviour, () => wolf.currentBehaviour == global::Wolf.Behaviours.GoBackToOrigin);
		Assert.True(Vector3.Distance(go.transform.position, origin.transform.position) > 3);
		// While it turns back, the wolf's hero field points at something other than the hero.
		Assert.NotSame(w.hero, wolf.hero);
		Enemies.Follow(() => wolf.currentBehaviour, () => wolf.hero == w.hero);
		Assert.Equal(global::Wolf.Behaviours.Idle, wolf.currentBehaviour);
		// Once home, it retargets the real hero, idles, and is back inside the radius.
		Assert.True(Vector3.Distance(go.transform.position, origin.transform.position) < 3);
	}

	[Fact]
	public void AFlockOfSparkoBotsSpreadsToItsSpacingAsItClosesOnTheHero ()
	{
		Enemies.Level(Vector3.zero);
		GameObject flock = new GameObject("Flock");
		flock.SetActive(false);
		Flocking rules = flock.AddComponent<Flocking>();
		rules.areWeFlocking = true;
		rules.distanceToKeep = 2;
		// The two bots start 0.5 apart; the flock keeps them 2 apart.
		GameObject a = Enemies.SparkoBot(new Vector3(8, 0, 0)), b = Enemies.SparkoBot(new Vector3(8, 0.5f, 0));
		a.transform.parent = b.transform.parent = flock.transform;
		a.SetActive(true);
		b.SetActive(true);
		flock.SetActive(true);
		Host.Run(1);

		Assert.True(a.GetComponent<EnemyBehaviour_SparkoBot>().flocking);
		// Within a second, they are between 2 and 2.5 apart while both have moved toward the hero,
		// below x = 6.5.
		Assert.InRange(Vector3.Distance(a.transform.position, b.transform.position), 2, 2.5f);
		Assert.True(a.transform.position.x < 6.5f && b.transform.position.x < 6.5f);
	}

	// ---- the SparkoBot's attack, stun and way home, the Hellikin's shot, and a kill ----

	[Fact]
	public void ASparkoBotWhoseHeroLeavesAndComesBackStillZapsOnlyEveryTwoSeconds ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.SparkoBot(new Vector3(2, 0, 0));
		// With a range of 3, the bot at x = 2 loses the hero when he walks to x = −3, 5 away.
		go.GetComponent<EnemyBehaviour_SparkoBot>().range = 3;
		go.SetActive(true);
		Host.Run(0.5f);
		Enemies.ClickAt(new Vector3(-3, 0, 0));
		Host.Run(0.7f);
		Enemies.ClickAt(new Vector3(0.5f, 0, 0));
		Host.Run(1.5f);
		// Over 2.7 s, with the hero leaving and returning, only two zaps land (10 to 8), so the
		// cooldown outlasts the gap.
		Assert.Equal(8, HealthLevel.kuHealth);
	}

	[Fact]
	public void ASparkoBotStunnedInOrJustBeforeAnAttackAttacksAgainOnceTheStunEnds ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.SparkoBot(new Vector3(2, 0, 0));
		go.SetActive(true);
		PackedSprite sprite = go.GetComponentInChildren<PackedSprite>();
		// Two steps put the bot, 2 from the hero, into its attack animation.
		Host.Step(2);
		Assert.Equal("attackLeft", sprite.CurrentAnimationName);
		go.BroadcastMessage("Stun");
		Host.Run(2.2f);
		// After the first stun ends, the bot is attacking again.
		Assert.Equal("attackLeft", sprite.CurrentAnimationName);
		Host.Run(1.6f);
		go.BroadcastMessage("Stun");
		Host.Run(0.6f);
		// A stun landing just before an attack still returns the bot to agro.
		Assert.Equal(EnemyBehaviour_SparkoBot.Behaviors.agro, go.GetComponent<EnemyBehaviour_SparkoBot>().currentBehavior);
	}

	[Fact]
	public void ASparkoBotLeashedToItsEnemyOriginRollsBackInsideItThenTurnsOnTheHeroAgain ()
	{
		HeroWorld w = Enemies.Level(Vector3.zero);
		GameObject origin = Enemies.Origin(new Vector3(8, 0, 0), 3);
		GameObject go = Enemies.SparkoBot(new Vector3(9, 0, 0));
		go.AddComponent<EnemyOrigin>();
		go.SetActive(true);
		EnemyBehaviour_SparkoBot bot = go.GetComponent<EnemyBehaviour_SparkoBot>();

		Enemies.Follow(() => bot.currentBehavior, () => bot.Hero != w.hero);
		// Hunting the hero pulls the bot out of its radius-3 leash at x = 8, so it turns back
		// while it is below x = 5.
		Assert.True(go.transform.position.x < 5);
		Enemies.Follow(() => bot.currentBehavior, () => bot.Hero == w.hero);
		// Back inside the leash, it turns on the hero again.
		Assert.True(go.transform.position.x > 5.5f);
	}

	[Fact]
	public void AHellikinsOnlyProjectileFiredAgainSoonAfterAHitFliesOnToTheHero ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.Helikin(new Vector3(8, 0, 0));
		EnemyAttack spit = go.GetComponent<EnemyAttack>();
		// Only one projectile is left, so any second hit must come from it.
		spit.Projectile = new[] { spit.Projectile[0] };
		go.SetActive(true);
		Enemies.Follow(() => 0, () => HealthLevel.kuHealth < 10);
		Host.Run(3.5f);
		// The first hit takes 10 to 9; the same projectile fired again takes it to 8 within 3.5 s.
		Assert.Equal(8, HealthLevel.kuHealth);
	}

	[Fact]
	public void AKilledEnemysDieSoundPlaysOnASourceLeftAtItsVolume ()
	{
		Enemies.Level(Vector3.zero);
		GameObject go = Enemies.SparkoBot(new Vector3(20, 0, 0));
		go.SetActive(true);
		Host.Step();
		Enemies.Strike(go, 5);
		Assert.Equal("die", Host.SoundsPlayed[Host.SoundsPlayed.Count - 1].name);
		// The source stays at full volume for the death sound.
		Assert.Equal(1, go.audio.volume);
	}

	[Fact]
	public void ASavageRaisedByTheDruidDropsAFreshBottleWhenKilledAgain ()
	{
		// The hero stands beside the savage at (6, 3, 0), so each dropped bottle reaches him and
		// heals 2.
		Enemies.Level(new Vector3(5.5f, 5, 0));
		HealthLevel.kuHealth = 6;
		GameObject camp = new GameObject("SavageOrigin");
		camp.tag = "SavageOrigin";
		camp.transform.position = new Vector3(8, 0, 0);
		SphereCollider area = camp.AddComponent<SphereCollider>();
		area.radius = 10;
		area.isTrigger = true;
		GameObject savage = Enemies.Savage(new Vector3(6, 3, 0)), druid = Enemies.Druid(new Vector3(12, 0, 0));
		EnemyDrop drop = savage.AddComponent<EnemyDrop>();
		drop.objectToCreate = Enemies.HealthBottle(Host.NewPrefab("HealthBottle"));
		savage.SetActive(true);
		druid.SetActive(true);
		Host.Step(2);
		Enemies.Strike(savage, 5);
		Enemies.Follow(() => 0, () => savage.GetComponent<Savage>().alive);
		// The first death's bottle heals 6 to 8 while the druid raises the savage.
		Assert.Equal(8, HealthLevel.kuHealth);
		Enemies.Strike(savage, 5);
		Host.Run(1.5f);
		// The revived savage drops a new bottle on its second death, which takes 8 to 10.
		Assert.Equal(10, HealthLevel.kuHealth);
		Assert.Empty(Enemies.ScriptErrors());
	}
}

// The hero's level and the enemies of J19 and J20 as their levels and prefabs hold them (scenes and
// prefabs are not written): made inactive with their inspector fields set; SetActive(true) wakes them.
static class Enemies
{
	// An EnemyOrigin leash: a trigger sphere of the given radius.
	public static GameObject Origin (Vector3 at, float radius)
	{
		GameObject origin = new GameObject("EnemyOrigin");
		origin.transform.position = at;
		SphereCollider leash = origin.AddComponent<SphereCollider>();
		leash.radius = radius;
		leash.isTrigger = true;
		return origin;
	}

	// The hero's level from a save that holds the sword and full health.
	public static HeroWorld Level (Vector3 heroAt)
	{
		// The fixed seed makes random choices repeat from run to run. The save gives the hero a
		// sword and 10 of 10 health.
		Host.SeedRandom(8);
		SaveGame.SaveTheGame(new SaveGame.SaveGameData { gameStarted = true, levelToLoad = "wasteland_glade_Beta", hasSword = true,
			health = 10, maxHealth = 10, fairyCirlcesFound = new List<int>() }, "savegame.dat");
		return new HeroWorld(heroAt).Wake();
	}

	// Clicks a world point as the player does: the Target script reads Fire1 and the mouse.
	public static void ClickAt (Vector3 world) { HeroWorld.Click(world); }

	// A sword blow as Hero.attack deals it.
	public static void Strike (GameObject enemy, int damage) { enemy.BroadcastMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver); }

	// Steps until the condition holds (at most 30 s), listing the states the enemy went through.
	public static List<string> Follow (Func<object> state, Func<bool> until)
	{
		List<string> seen = new List<string>();
		// At most 1500 steps run. The condition is checked before each step, so a condition that
		// is already true returns an empty list. The state at the step where it turns true is not
		// recorded.
		for (int i = 0; i < 1500 && !until(); i++)
		{
			string now = state().ToString();
			// Only changes are recorded; for example, Idle, Idle, FindTarget is listed as Idle,
			// FindTarget.
			if (seen.Count == 0 || seen[seen.Count - 1] != now) seen.Add(now);
			Host.Step();
		}
		// If 1500 steps pass without the condition holding, this fails the test.
		Assert.True(until());
		return seen;
	}

	// What the scripts threw or logged as errors, but the GameManager's native memory probe.
	public static List<object> ScriptErrors ()
	{
		List<object> errors = new List<object>(Host.Errors);
		// The filter works on a copy, so Host.Errors keeps every entry.
		errors.RemoveAll(e => e.ToString().Contains("DllNotFound"));
		return errors;
	}

	public static GameObject Child (GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// A part placed at local zero sits exactly on its parent, so hit and position checks treat
		// them as one point.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static AudioClip Clip (string name) { return HeroWorld.Clip(name); }
	static AudioClip[] Clips (string name) { return new[] { Clip(name) }; }

	static readonly string[] Dirs = { "Up", "Down", "Left", "Right", "UpRight", "UpLeft", "DownRight", "DownLeft" };

	// The eight-way animation names of each prefix, plus the extra names.
	static string[] Each (string[] prefixes, params string[] more)
	{
		List<string> all = new List<string>();
		// Each prefix gives eight names in Dirs order, so Each(new[] { "SavageAttack" }) yields
		// SavageAttackUp through SavageAttackDownLeft, and two prefixes give sixteen before the
		// extras.
		foreach (string p in prefixes) foreach (string d in Dirs) all.Add(p + d);
		all.AddRange(more);
		return all.ToArray();
	}

	static T Sprite<T> (GameObject go, string[] loops, params string[] once) where T : Component
	{
		T sprite = go.AddComponent<T>();
		SpriteAnimation[] animations = HeroWorld.Animations(loops, once);
		// SuperSprite gets its own animations field; any other T must derive from SpriteBase for
		// the cast to work.
		if (sprite is SuperSprite) (sprite as SuperSprite).animations = animations;
		else (sprite as SpriteBase).animations = animations;
		return sprite;
	}

	// An enemy's body: tagged Enemy, a CharacterController, a sound source and, with health,
	// EnemyDamage. Made on the prefab when one is given.
	public static GameObject Body (string name, Vector3 at, int health, GameObject prefab = null)
	{
		GameObject go = prefab ?? new GameObject(name);
		// A given prefab is used as it is and stays active; a new object is made inactive so
		// SetActive(true) wakes it.
		if (prefab == null) go.SetActive(false);
		go.tag = "Enemy";
		go.transform.position = at;
		go.AddComponent<AudioSource>();
		go.AddComponent<CharacterController>();
		// Zero health means no EnemyDamage, as for the mist fairy.
		if (health == 0) return go;
		EnemyDamage damage = go.AddComponent<EnemyDamage>();
		damage.Health = health;
		damage.damageSound = Clips("hurt");
		damage.dieSound = Clips("die");
		return go;
	}

	// The dropped health bottle: it floats out, and heals the hero who comes within 2 or is sent to it.
	public static GameObject HealthBottle (GameObject bottle)
	{
		bottle.AddComponent<DroppedItem>();
		GameObject pick = Child(bottle, "HealthBottleCollider");
		pick.tag = "Interactive";
		pick.AddComponent<BoxCollider>();
		pick.AddComponent<AudioSource>().clip = Clip("gulp");
		pick.AddComponent<Interact>().thingToDo = Interact.Interactions.PickUpHealth;
		Interactions use = pick.AddComponent<Interactions>();
		// The pickup points at its own collider child and at the root bottle, which ItemToPickUp
		// takes away.
		use.healthbottle = pick;
		use.ItemToPickUp = bottle;
		Child(pick, "Bottle").AddComponent<MeshRenderer>();
		return bottle;
	}

	// The savage is its own sprite; its spear is child 0.
	public static GameObject Savage (Vector3 at)
	{
		GameObject go = Body("Savage", at, 2);
		GameObject spear = Child(go, "Spear");
		spear.AddComponent<BoxCollider>().isTrigger = true;
		spear.AddComponent<SavageAttack>();
		Sprite<SuperSprite>(go, Each(new[] { "SavageWalk", "SavageIdle" }), Each(new[] { "SavageAttack" }, "SavageDeath", "SavageRevive", "SavageStun"));
		go.AddComponent<SavageAnimation>();
		audioPlayList chant = go.AddComponent<audioPlayList>();
		chant.audioArray = Clips("chant");
		// The chant list is added switched off.
		chant.enabled = false;
		go.AddComponent<SavageWalkingAudio>().SavageSteps = Clips("step");
		Savage s = go.AddComponent<Savage>();
		// The savage's sprite is its own root, not a child.
		s.savageSprite = go;
		s.behaviourAfterIdle = global::Savage.Behaviours.FindTarget;
		s.behaviourAfterAttack = global::Savage.Behaviours.MoveAfterAttack;
		s.behaviourAfterRevive = global::Savage.Behaviours.Idle;
		s.angleToSee = 60;
		s.turnSpeed = 360;
		s.speed = 3;
		s.savageAttacks = Clips("yell");
		return go;
	}

	public static GameObject Druid (Vector3 at)
	{
		GameObject go = Body("SavageDruid", at, 2);
		GameObject sprite = Child(go, "DruidSprite");
		Sprite<SuperSprite>(sprite, Each(new[] { "Walk", "Idle" }), Each(new[] { "Attack" }, "Death", "SavageDruidStun"));
		sprite.AddComponent<SavageDruidAnimation>();
		Child(sprite, "Spell").AddComponent<ParticleSystem>();
		go.AddComponent<audioPlayList>().audioArray = Clips("chant");
		go.AddComponent<SavageWalkingAudio>().SavageSteps = Clips("step");
		SavageDruid druid = go.AddComponent<SavageDruid>();
		druid.savageSprite = sprite;
		druid.behaviourAfterIdle = SavageDruid.Behaviours.FindTarget;
		// The druid returns to Idle after attacking and after reviving.
		druid.behaviourAfterAttack = druid.behaviourAfterRevive = SavageDruid.Behaviours.Idle;
		druid.attackingDistance = 2;
		druid.speed = 3;
		return go;
	}

	public static GameObject Wolf (Vector3 at)
	{
		GameObject go = Body("Wolf", at, 2);
		go.AddComponent<audioPlayList>().audioArray = Clips("howl");
		go.AddComponent<WolfWalkingAudio>().WolfSteps = Clips("paw");
		GameObject sprite = Child(go, "WolfSprite");
		Sprite<SuperSprite>(sprite, new[] { "MoveLeft", "MoveUpLeft", "MoveDownLeft" }, "Idle", "AttackLeft", "AttackUpLeft", "AttackDownLeft", "Death", "Stun");
		sprite.AddComponent<WolfAnimation>();
		Wolf wolf = go.AddComponent<Wolf>();
		wolf.wolfSprite = sprite;
		wolf.behaviourAfterIdle = global::Wolf.Behaviours.FindTarget;
		wolf.behaviourAfterAttack = global::Wolf.Behaviours.MoveToAttack;
		wolf.distanceToSee = 12;
		wolf.angleToSee = 60;
		wolf.turnSpeed = 360;
		wolf.speed = 4;
		wolf.attackSounds = wolf.idleSounds = Clips("bark");
		return go;
	}

	// The troll: its sprite, its club, three parts that pass blows to its EnemyDamage, and footsteps.
	public static GameObject Troll (Vector3 at)
	{
		// Twenty health, with Head, Belly and Feet each tagged Enemy and carrying TrollDamage.
		GameObject go = Body("Troll", at, 20);
		TrollBehaviour troll = go.AddComponent<TrollBehaviour>();
		troll.MusicPlayer = new GameObject("MusicPlayer").AddComponent<AudioSource>();
		troll.MusicPlayer.clip = Clip("fight");
		troll.AttackSound = Clips("roar");
		GameObject sprite = Child(go, "TrollSprite");
		Sprite<SuperSprite>(sprite, new[] { "WalkDown", "WalkUp" }, "WakeUp", "AttackDown", "AttackUp", "RangedDown", "RangedUp",
			"MeleeRecoverDown", "MeleeRecoverUp", "MeleeRestDown", "MeleeRestUp", "Death");
		sprite.AddComponent<TrollAnimation>();
		GameObject club = Child(go, "Club");
		club.AddComponent<BoxCollider>().isTrigger = true;
		club.AddComponent<TrollWeapon>();
		foreach (string name in new[] { "Head", "Belly", "Feet" })
		{
			GameObject part = Child(go, name);
			part.tag = "Enemy";
			part.AddComponent<BoxCollider>();
			part.AddComponent<TrollDamage>();
		}
		GameObject feet = Child(go, "Footsteps");
		feet.AddComponent<AudioSource>();
		feet.AddComponent<WalkingAudio>().GrassSteps = Clips("thud");
		return go;
	}

	public static GameObject SparkoBot (Vector3 at)
	{
		GameObject go = Body("SparkoBot", at, 2);
		EnemyBehaviour_SparkoBot bot = go.AddComponent<EnemyBehaviour_SparkoBot>();
		bot.rollingSound = Clip("roll");
		bot.stunSound = Clip("fizz");
		EnemyAttack_SparkoBot zap = go.AddComponent<EnemyAttack_SparkoBot>();
		// Each zap deals 1 within range 3.
		zap.Range = 3;
		zap.attackSound = Clip("zap");
		zap.damageAmount = 1;
		GameObject sprite = Child(go, "SparkoSprite");
		Sprite<PackedSprite>(sprite, new[] { "moveLeft", "moveUp", "moveDown" }, "attackLeft", "attackUp", "attackDown", "Stun", "death");
		sprite.AddComponent<SparkoBotAnimation>();
		return go;
	}

	// The Hellikin spits its two projectiles in turn.
	public static GameObject Helikin (Vector3 at, GameObject prefab = null)
	{
		GameObject go = Body("Helikin", at, 2, prefab);
		go.AddComponent<EnemyBehaviour>().attackRange = 6;
		EnemyAttack spit = go.AddComponent<EnemyAttack>();
		spit.fireSound = Clip("spit");
		// Both projectiles are children at local zero, fired in turn.
		spit.Projectile = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject shot = spit.Projectile[i] = Child(go, "Projectile");
			shot.AddComponent<SphereCollider>().isTrigger = true;
			shot.AddComponent<EnemyProjectile>().child = Child(shot, "Sparks").AddComponent<ParticleSystem>();
		}
		GameObject sprite = Child(go, "HelikinSprite");
		Sprite<PackedSprite>(sprite, new[] { "Fly" }, "Attack", "Death", "Stun");
		AnimationInterface_Hellikin anim = sprite.AddComponent<AnimationInterface_Hellikin>();
		anim.parent = go;
		anim.flyLoop = Clip("flap");
		anim.stunSound = Clip("fizz");
		return go;
	}

	public static GameObject MistFairy (Vector3 at)
	{
		GameObject go = Body("MistFairy", at, 0);
		go.AddComponent<audioPlayList>().audioArray = Clips("giggle");
		MistFairy fairy = go.AddComponent<MistFairy>();
		fairy.FairyDude = Sprite<PackedSprite>(Child(go, "FairyDude"), new[] { "FairyWalk" }, "HeadExplode");
		fairy.aggroRange = 8;
		fairy.moveSpeed = 3;
		fairy.explodeRange = 1.5f;
		fairy.damage = 1;
		fairy.headExplode = Clip("pop");
		return go;
	}

	// The golem rolls like a SparkoBot and slams the guardian's fist at the hero.
	public static GameObject Golem (Vector3 at)
	{
		GameObject go = Body("Golem", at, 6);
		// The golem uses the SparkoBot's behaviour for its movement.
		go.AddComponent<EnemyBehaviour_SparkoBot>().rollingSound = Clip("grind");
		EnemyAttack_Golem slam = go.AddComponent<EnemyAttack_Golem>();
		slam.AttackDistance = 2;
		slam.attackSound = Clip("slam");
		slam.Weapon = Child(go, "Fist");
		slam.Weapon.AddComponent<BoxCollider>().isTrigger = true;
		slam.Weapon.AddComponent<GuardianWeapon>().Damage = 2;
		GameObject sprite = Child(go, "GolemSprite");
		Sprite<PackedSprite>(sprite, new[] { "moveLeft", "moveUp", "moveDown" }, "attackLeft", "attackUp", "attackDown", "Stun", "death");
		sprite.AddComponent<SparkoBotAnimation>();
		return go;
	}

	// The turtle walks between its two waypoints; its shell takes the blows.
	public static GameObject Turtle (Vector3 from, Vector3 to, GameObject laser)
	{
		// The turtle is built without Body: its root has no Enemy tag, and only the Shell child
		// takes blows.
		GameObject go = new GameObject("Turtle");
		go.SetActive(false);
		go.transform.position = from;
		go.AddComponent<AudioSource>().clip = Clip("plod");
		Turtle turtle = go.AddComponent<Turtle>();
		// Waypoint 1 is the far end and waypoint 2 the start, so the turtle walks out first.
		turtle.wayPoint1 = new GameObject("WayPoint1");
		turtle.wayPoint1.transform.position = to;
		turtle.wayPoint2 = new GameObject("WayPoint2");
		turtle.wayPoint2.transform.position = from;
		turtle.speed = 0.02f;
		turtle.prisomPop = Clip("pop");
		turtle.LaserEmiter = laser;
		GameObject sprite = Child(go, "TurtleSprite");
		Sprite<PackedSprite>(sprite, new[] { "walk" }, "down");
		sprite.AddComponent<TurtleAnimation>();
		GameObject shell = Child(go, "Shell");
		shell.tag = "Enemy";
		shell.AddComponent<BoxCollider>();
		shell.AddComponent<TurtleHitBox>();
		return go;
	}

	// A wall turret, untagged until it opens, lasering along the line to its aim point: a
	// MorriganTarget under a holder that chases the hero while the laser fires.
	public static GameObject WallTurret (Vector3 at, Vector3 aimAt)
	{
		GameObject go = Body("WallTurret", at, 1);
		// Body tags it Enemy; it is reset to Untagged until it opens.
		go.tag = "Untagged";
		go.GetComponent<EnemyDamage>().isTurret = true;
		go.AddComponent<LineRenderer>();
		Sprite<PackedSprite>(Child(go, "TurretSprite"), new string[0], "Open", "Dead");
		WallTurret turret = go.AddComponent<WallTurret>();
		turret.activate = Clip("whirr");
		(turret.laserStart = Child(go, "LaserStart")).AddComponent<MeshRenderer>();
		GameObject beam = Child(go, "LaserParticles");
		beam.AddComponent<MeshRenderer>();
		turret.laserPartile = beam.AddComponent<ParticleSystem>();
		// The aim holder is not a child of the turret; its LaserAim child carries the
		// MorriganTarget.
		GameObject holder = new GameObject("LaserAimHolder");
		holder.transform.position = aimAt;
		turret.myTarget = Child(holder, "LaserAim");
		turret.myTarget.AddComponent<AudioSource>();
		turret.myTarget.AddComponent<MorriganTarget>().laserSound = Clip("laser");
		GameObject glow = Child(turret.myTarget, "Glow");
		glow.AddComponent<MeshRenderer>();
		glow.AddComponent<ParticleSystem>();
		return go;
	}

	public static GameObject FloorTurret (Vector3 at)
	{
		GameObject go = Body("FloorTurret", at, 1);
		go.GetComponent<EnemyDamage>().isTurret = true;
		// The floor turret's sprite sits on its root, where its "Open" and "Dead" animations are
		// checked.
		Sprite<PackedSprite>(go, new string[0], "Open", "Dead");
		go.AddComponent<EnemyTurret>();
		return go;
	}
}
