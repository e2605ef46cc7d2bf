/*
 * Builds the Morrigan's hall on a BossLevel and sets each part's inspector fields as the scene
 * would. It then steps the Host clock and checks the fight's phases, health, sounds and
 * visibility. Hall must run before Intro, because Intro reads the boss, roots, shield and music
 * that Hall sets; both must run before level.Wake. Hall takes the starting phase so a test can
 * begin mid-fight. The first SparkoBot wave is built only for Phase.Alseep, and wave1 stays null
 * otherwise. The two long fight tests drive her through WalkTo, StrikeUntil and Host.StepUntil and
 * end by asserting Errors() is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BossLevel;

// J24: the Morrigan's hall: the Morrigan (Morrigan, MorriganAttack with its two beams, her
// EnemyDamage, her sprite, her aim point), the intro trigger, the roots that bar the way, two
// SparkoBot waves, two crystals behind their covers (each crystal's damage is a MorriganDamage
// with its "Enemy Health" bar), the power strips they light, two trolls and the music.
public class MorriganTests : HostTest
{
	BossLevel level;
	GameObject morrigan, aim, shield, intro, music, troll1;
	GameObject[] wave1, wave2, covers, crystals, roots;
	Morrigan boss;

	/// <summary>
	/// Gives any object the collider, sound and EnemyDamage that an enemy needs, and returns the
	/// same object so calls can be chained.
	/// </summary>
	GameObject Enemy (GameObject go, int health)
	{
		go.AddComponent<BoxCollider>();
		Sound(go);
		go.AddComponent<EnemyDamage>().Health = health;
		return go;
	}

	// A SparkoBot of a wave (J19's family): it rolls at the hero and zaps him.
	GameObject Sparko (GameObject wave, float x)
	{
		GameObject bot = Child(wave, "SparkoBot", new Vector3(x, -2, 0), "Enemy");
		bot.AddComponent<CharacterController>();
		Enemy(bot, 1);
		HeroWorld.Sprites(bot.AddComponent<PackedSprite>(), new[] { "moveLeft", "moveUp", "moveDown" }, "attackLeft", "attackUp", "attackDown", "death");
		bot.AddComponent<SparkoBotAnimation>();
		bot.AddComponent<EnemyBehaviour_SparkoBot>();
		EnemyAttack_SparkoBot zap = bot.AddComponent<EnemyAttack_SparkoBot>();
		zap.Range = 2;
		zap.damageAmount = 1;
		return bot;
	}

	// A troll (J19's family), asleep high above the hall until she drops it in.
	GameObject Troll (float x)
	{
		// Each troll starts at y 30, far above the hall, with 30 health. Later the test expects
		// troll1 to have come down to about y 5.
		GameObject troll = Enemy(level.Make("Troll", new Vector3(x, 30, 0), "Enemy"), 30);
		troll.AddComponent<CharacterController>();
		HeroWorld.Sprites(troll.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "WalkDown" }, new[] { "WakeUp", "Death" }));
		troll.AddComponent<TrollAnimation>();
		troll.AddComponent<TrollBehaviour>();
		// The chained AddComponent puts each box collider on its own TrollBody child, giving three
		// hit zones tagged Enemy.
		for (int i = 0; i < 3; i++) Child(troll, "TrollBody", Vector3.zero, "Enemy").AddComponent<TrollDamage>().gameObject.AddComponent<BoxCollider>();
		Child(troll, "Club", Vector3.zero).AddComponent<BoxCollider>().gameObject.AddComponent<TrollWeapon>();
		return troll;
	}

	/// <summary>
	/// Shown decides whether the prop starts visible. The roots are later checked through their
	/// MeshRenderer.
	/// </summary>
	GameObject Prop (string name, float x, float y, bool shown)
	{
		GameObject go = level.Make(name, new Vector3(x, y, 0));
		Shown(go, shown);
		return go;
	}

	void Hall (Morrigan.Phase phase, Vector3 heroAt)
	{
		level = new BossLevel("dungeon_morrigan_Beta", heroAt);
		level.PauseMenuAndDialogue();
		// She sits at (0, 6) with 100 health. The health ranges asserted later count down from
		// this value.
		morrigan = Enemy(level.Make("Morrigan", new Vector3(0, 6, 0), "Enemy"), 100);
		morrigan.GetComponent<EnemyDamage>().objectToTarget = morrigan;
		morrigan.AddComponent<LineRenderer>();
		Child(morrigan, "Beam2", Vector3.zero).AddComponent<LineRenderer>();
		GameObject sprite = Child(morrigan, "MorriganSprite", Vector3.zero);
		HeroWorld.Sprites(sprite.AddComponent<SuperSprite>(), HeroWorld.Animations(new[] { "Idle", "Recover" }, new[] { "Death" }));
		sprite.AddComponent<MorriganAnimation>();
		Shown(sprite, false);
		aim = Child(morrigan, "MorriganTarget", Vector3.zero);
		Shown(aim, false);
		Sound(aim);
		HeroWorld.Sprites(aim.AddComponent<PackedSprite>(), new string[0], "On", "charge", "blast");
		aim.AddComponent<MorriganTarget>();
		shield = Prop("MorriganSheild", 0, 6, false);
		music = level.Make("MusicPlayer", Vector3.zero);
		Sound(music, "dungeon");
		music.AddComponent<Musicfade>();
		morrigan.AddComponent<MorriganDieEvents>().musicPlayer = music;
		morrigan.GetComponent<MorriganDieEvents>().ambient = HeroWorld.Clip("ambient");

		MorriganAttack attack = morrigan.AddComponent<MorriganAttack>();
		attack.myTarget = aim;
		attack.laserEnd = Prop("LaserEnd", 0, 0, false);
		attack.laserP = level.Make("LaserSparks", Vector3.zero).AddComponent<ParticleSystem>();
		attack.Shield = shield;
		attack.MyCollider = morrigan.GetComponent<BoxCollider>();
		attack.curses = new[] { HeroWorld.Clip("curse") };
		attack.BlastCooldown = 6;
		attack.LaserDuration = 3;
		boss = morrigan.AddComponent<Morrigan>();
		boss.currentPhase = phase;
		boss.MyCollider = attack.MyCollider;
		boss.sparkos = level.Make("Sparkos", Vector3.zero);
		// Later in the fight the first wave is gone.
		if (phase == Morrigan.Phase.Alseep) wave1 = new[] { Sparko(boss.sparkos, -4), Sparko(boss.sparkos, 4) };
		boss.sparkos2 = level.Make("Sparkos2", new Vector3(40, 0, 0));
		wave2 = new[] { Sparko(boss.sparkos2, -4), Sparko(boss.sparkos2, 4) };
		boss.troll1 = troll1 = Troll(-14);
		boss.troll2 = Troll(14);
		boss.lights = Prop("Lights", 0, 0, true);
		boss.overhead = Prop("Overhead", 0, 0, true);
		boss.lookat = level.Make("CentralTree", new Vector3(0, 10, 0));
		// The three roots stand at x = -4, 0 and 4 at y -13. Their barriers stand a unit lower,
		// with colliders off until the intro turns them on.
		boss.BarrierSprites = roots = Enumerable.Range(0, 3).Select(i => Prop("Roots", 4 * i - 4, -13, false)).ToArray();
		GameObject[] barriers = Enumerable.Range(0, 3).Select(i => level.Make("Barrier", new Vector3(4 * i - 4, -14, 0))).ToArray();
		foreach (GameObject barrier in barriers) { barrier.AddComponent<BoxCollider>().enabled = false; Sound(barrier); }
		// After her death the test expects the first and third of these barrier objects to be
		// destroyed.
		boss.BarrierCollider = barriers[0]; boss.BarrierCollider2 = barriers[1]; boss.BarrierCollider3 = barriers[2];

		covers = new GameObject[2];
		crystals = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The holders stand at x = -6 and 6 (12 * i - 6), at y 2, so each cover lies below her
			// and to one side.
			GameObject holder = level.Make("Crystal", new Vector3(12 * i - 6, 2, 0));
			crystals[i] = Child(holder, "CrystalCore", Vector3.zero, "Enemy");
			// The core's collider starts off. The test strikes a crystal only after the laser has
			// opened its cover.
			crystals[i].AddComponent<SphereCollider>().enabled = false;
			Sound(crystals[i]);
			MorriganDamage damage = crystals[i].AddComponent<MorriganDamage>();
			damage.Health = 3;
			damage.damageSounds = new[] { HeroWorld.Clip("chip") };
			damage.ShowHealth = true;
			HeroWorld.Sprites(crystals[i].AddComponent<PackedSprite>(), new string[0], "Shatter");
			CrystalAnim anim = crystals[i].AddComponent<CrystalAnim>();
			anim.theMorrigan = morrigan;
			// Each power strip sits three units below its crystal, with Dark and Lit children for
			// SwitchAssest to switch between.
			anim.PowerStrip = level.Make("PowerStrip", holder.transform.position + new Vector3(0, -3, 0));
			SwitchAssest lit = anim.PowerStrip.AddComponent<SwitchAssest>();
			lit.Asset1 = Child(anim.PowerStrip, "Dark", Vector3.zero);
			lit.Asset2 = Child(anim.PowerStrip, "Lit", Vector3.zero);
			covers[i] = level.Make("CrystalCover", holder.transform.position, "CrystalCover");
			covers[i].AddComponent<BoxCollider>();
			Sound(covers[i]);
			HeroWorld.Sprites(covers[i].AddComponent<PackedSprite>(), new string[0], "Open");
			covers[i].AddComponent<MorriganCrystal>().Crystal = holder;
		}
	}

	// The intro: the hero walks in, the roots close behind him, she appears and speaks.
	void Intro ()
	{
		// The trigger is 12 wide and 2 high at y -12. A hero starting at y -16 walks up into it.
		intro = level.Make("MorriganIntro", new Vector3(0, -12, 0));
		BoxCollider zone = intro.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(12, 2, 2);
		Sound(intro);
		MorriganIntro scene = intro.AddComponent<MorriganIntro>();
		scene.lookat = scene.lookatNew = boss.lookat;
		scene.BarrierCollider = boss.BarrierCollider;
		scene.BarrierSprites = roots;
		scene.lightlayer1 = boss.lights;
		scene.lightlayer2 = boss.overhead;
		scene.torch1 = scene.torch2 = scene.lightthing = Prop("Torches", 0, 0, false);
		scene.morriganSprite = morrigan.transform.Find("MorriganSprite").gameObject;
		scene.Shield = shield;
		scene.healthBar = Prop("HealthBar", 0, 0, false);
		scene.morrigan = morrigan;
		scene.hero = level.hero;
		scene.musicPlayer = music;
		scene.dialogue = level.Make("MorriganVoice", morrigan.transform.position);
		Interactions talk = scene.dialogue.AddComponent<Interactions>();
		talk.XMLFile = new TextAsset("<d><English><s><l>You are mine now.</l></s></English></d>");
		// The two arrays are paired by index: after the line, AfterDialogueEvent is called on the
		// intro object. The second slot is null in both arrays.
		talk.ObjectToTargetAfterConversation = new[] { intro, null };
		talk.DoSomthingAfterConversation = new[] { "AfterDialogueEvent", null };
	}

	/// <summary>
	/// Fails the test unless StrikeUntil reports that the condition was met.
	/// </summary>
	static void Strike (GameObject target, System.Func<bool> until) { Assert.True(StrikeUntil(target, until)); }

	string AimAnimation { get { return aim.GetComponent<PackedSprite>().CurrentAnimationName; } }

	[Fact]
	public void SheWakesAsTheHeroComesInHerWaveFallsAndSheBlastsAndLasersHim ()
	{
		Hall(Morrigan.Phase.Alseep, new Vector3(0, -16, 0));
		Intro();
		level.Wake();
		// Waking the hall alone sets objective 23, before the hero has moved.
		Assert.Equal(23, Inventory.objectiveNo);
		level.WalkTo(new Vector3(0, -12, 0));
		Assert.False(Hero.heroIsActive);
		// Twelve seconds lets the cutscene close the roots and show her line.
		Host.Run(12);
		Assert.True(roots.All(r => r.GetComponent<MeshRenderer>().enabled));
		Assert.True(boss.BarrierCollider.GetComponent<BoxCollider>().enabled);
		Assert.Contains(Host.Drawn, r => r.kind == "label" && r.text == "You are mine now.");
		ReadDialogue();
		// The intro object is destroyed once the dialogue has ended. Up to 600 frames are allowed
		// for that.
		Assert.True(Host.StepUntil(() => intro == null, 600));
		Assert.True(Hero.heroIsActive);
		Assert.True(shield.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(Morrigan.Phase.Fight1, boss.currentPhase);

		foreach (GameObject sparko in wave1) Strike(sparko, () => sparko.GetComponent<EnemyDamage>().isDead);
		Host.Step();
		Assert.Equal(Morrigan.Phase.Blast1, boss.currentPhase);
		Assert.True(Host.StepUntil(() => AimAnimation == "charge", 400));
		int health = HealthLevel.kuHealth;
		Assert.True(Host.StepUntil(() => AimAnimation == "blast", 100));
		// The blast takes half the hero's health, with integer division. For example, 10 drops to
		// 5, and 9 drops to 9 - 4 = 5.
		Assert.Equal(health - health / 2, HealthLevel.kuHealth);
		Host.Step();
		Assert.Equal(Morrigan.Phase.Laser1, boss.currentPhase);
		Host.Run(1.5f);
		Assert.Equal(MorriganTarget.Phase.Laser, aim.GetComponent<MorriganTarget>().currentPhase);
		Assert.True(morrigan.GetComponent<MorriganAttack>().laserEnd.GetComponent<MeshRenderer>().enabled);
		// The aim point has moved down towards the hero, more than a unit below her.
		Assert.True(aim.transform.position.y < morrigan.transform.position.y - 1);
		Assert.Empty(Errors());
	}

	// The laser's ray (mask 1 << 8) meets what the scene puts on layer 8, the covers and the
	// hero: the player stands where a cover is between her and him, and the beam opens it.
	void LaserOpens (int cover, Morrigan.Phase next)
	{
		// This stands the hero on the far side of the cover. For cover 0: her (0, 6) + ((-6, 2) -
		// (0, 6)) * 1.6 = (-9.6, -0.4), so the cover lies between them.
		Vector3 her = morrigan.transform.position, behind = her + (covers[cover].transform.position - her) * 1.6f;
		level.WalkTo(behind);
		Assert.True(Host.StepUntil(() => !covers[cover].GetComponent<BoxCollider>().enabled, 600));
		Assert.Equal(next, boss.currentPhase);
	}

	[Fact]
	public void EachCrystalSheLosesOpensHerShieldAndHerDeathClearsTheRoots ()
	{
		Hall(Morrigan.Phase.Laser1, new Vector3(-4, -1, 0));
		// The layers are set before Wake, so the laser's first ray can already meet them.
		level.hero.layer = covers[0].layer = covers[1].layer = 8;
		level.Wake();
		EnemyDamage health = morrigan.GetComponent<EnemyDamage>();
		LaserOpens(0, Morrigan.Phase.Blast3);
		Host.Step();
		// After the first cover opens, the crystal's "Enemy Health" box is drawn 150 wide.
		Assert.Contains(Host.Drawn, r => r.kind == "box" && r.text == "Enemy Health" && r.rect.width == 150);
		Strike(crystals[0], () => !crystals[0].activeInHierarchy);
		Assert.Equal(Morrigan.Phase.ShieldDown1, boss.currentPhase);
		Assert.False(shield.activeSelf);
		Assert.True(morrigan.GetComponent<BoxCollider>().enabled);
		Host.Run(2);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "curse");

		Strike(morrigan, () => boss.currentPhase != Morrigan.Phase.ShieldDown1);
		// Each shield-down window lets her lose between 20 and 29 of her 100 health before the
		// shield returns.
		Assert.InRange(health.Health, 71, 80);
		Assert.True(shield.activeSelf);
		Assert.False(morrigan.GetComponent<BoxCollider>().enabled);
		Assert.True(Host.StepUntil(() => boss.currentPhase == Morrigan.Phase.Fight2, 300));
		foreach (GameObject sparko in wave2) Strike(sparko, () => sparko.GetComponent<EnemyDamage>().isDead);
		Assert.True(Host.StepUntil(() => boss.currentPhase == Morrigan.Phase.Laser2, 400));

		LaserOpens(1, Morrigan.Phase.Blast4);
		Strike(crystals[1], () => !crystals[1].activeInHierarchy);
		Assert.Equal(Morrigan.Phase.ShieldDown2, boss.currentPhase);
		Strike(morrigan, () => boss.currentPhase == Morrigan.Phase.Crows);
		Assert.InRange(health.Health, 41, 50);
		Host.Run(1.5f);
		// The precision of 1 rounds to one decimal, so the troll must be between y 4.95 and 5.05.
		Assert.Equal(5, troll1.transform.position.y, 1);
		Strike(morrigan, () => health.isDead);
		Assert.Equal(24, Inventory.objectiveNo);
		Assert.True(troll1.GetComponent<EnemyDamage>().isDead);
		Assert.False(Hero.heroIsActive);
		Host.Run(10);
		Assert.True(roots.All(r => !r.GetComponent<MeshRenderer>().enabled));
		// Comparing with null is true for destroyed Unity objects, so both barriers must have been
		// destroyed.
		Assert.True(boss.BarrierCollider == null && boss.BarrierCollider3 == null);
		Assert.True(Hero.heroIsActive);
		Assert.Equal("ambient", music.GetComponent<AudioSource>().clip.name);
		Assert.Empty(Errors());
	}

	// Called every frame of the crow phase, Crow lets its music play through and sends the crows
	// down after three seconds, then once every CrowCoolDown (5) seconds.
	[Fact]
	public void HerCrowCallLetsItsMusicPlayAndSendsTheCrowsOncePerCooldown ()
	{
		// Phase.Dead keeps the fight still, and the loop below calls Crow itself each frame, as
		// the crow phase would.
		Hall(Morrigan.Phase.Dead, new Vector3(0, -16, 0));
		MorriganAttack attack = morrigan.GetComponent<MorriganAttack>();
		attack.crowSection = HeroWorld.Clip("crows");
		attack.Crows = level.Make("Crows", Vector3.zero);
		GameObject crow = Child(attack.Crows, "Crow", Vector3.zero);
		Sound(crow);
		MorriganCrow dive = crow.AddComponent<MorriganCrow>();
		dive.Speed = 200;
		dive.crowSound = HeroWorld.Clip("caw");
		level.Wake();
		for (int i = 0; i < 450; i++) { attack.Crow(); Host.Step(); }
		Assert.InRange(Host.SoundsPlayed.Count(c => c.name == "crows"), 17, 19);
		// There is a single crow, so two caws mean the crows were sent down twice within the 450
		// frames.
		Assert.Equal(2, Host.SoundsPlayed.Count(c => c.name == "caw"));
	}

	// The aim point's looping laser hum starts once each time she fires, not on every frame.
	[Fact]
	public void HerLaserHumStartsOncePerFiring ()
	{
		Hall(Morrigan.Phase.Laser1, new Vector3(0, -16, 0));
		aim.GetComponent<MorriganTarget>().laserSound = HeroWorld.Clip("hum");
		level.Wake();
		Host.Run(3);
		// Three seconds from Laser1 spans two firings, so the hum starts exactly twice. It is
		// still playing at the end rather than being restarted every frame.
		Assert.Equal(2, Host.SoundsPlayed.Count(c => c.name == "hum"));
		Assert.True(aim.GetComponent<AudioSource>().isPlaying);
	}
}
