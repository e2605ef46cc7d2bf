/*
 * Builds boss arenas in code and drives them frame by frame through Host to check three fights:
 * the Firbolg led up and down by one repeated trigger, the mountain breaking apart under the hero,
 * and the FirBolg fist attacks. Mountain and OldBoss each create a fresh BossLevel and fill the
 * fields the facts read, so a fact calls one of them (or builds its own level) before Wake and any
 * stepping. Up, Down and Slammed turn boss and fist transforms into conditions that StepUntil can
 * wait on, so the facts wait on positions rather than fixed times.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BossLevel;

// J23: the Firbolg of the mountain (class Firbolg of Firbolg/Firbolg.cs): the boss with his wrists and
// fists, the one trigger (TriggerUp) that the hero meets again and again along the cliff, the
// markers it jumps to, the cracks, the falling cliff pieces, the scrolling camera and the exit
// below the cliff.
public class FirbolgTests : HostTest
{
	/// <summary>
	/// Filled by Mountain and read by Enter, the position properties and the first fact; they are
	/// empty until Mountain runs.
	/// </summary>
	BossLevel level;
	GameObject firbolg, trigger, fistL, music;
	GameObject[] cracks;
	Firbolg boss;

	/// <summary>
	/// The kinematic body without gravity keeps each wrist or fist from falling or being pushed, so
	/// it moves only when its transform is set.
	/// </summary>
	static GameObject Part (GameObject parent, string name, float x, float y)
	{
		GameObject part = Child(parent, name, new Vector3(x, y, 0));
		part.AddComponent<BoxCollider>();
		Rigidbody body = part.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		return part;
	}

	ParticleSystem Dust (string name)
	{
		// Emission starts off, so a later read of enableEmission is true only if the code under
		// test switched it on.
		ParticleSystem p = level.Make(name, Vector3.zero).AddComponent<ParticleSystem>();
		p.enableEmission = false;
		return p;
	}

	/// <summary>
	/// The same name is given to the object and to its sound.
	/// </summary>
	GameObject Speaker (string name) { GameObject go = level.Make(name, Vector3.zero); Sound(go, name); return go; }

	void Mountain ()
	{
		level = new BossLevel("wasteland_mountain_Beta", new Vector3(-4, 0, 0));
		// z 80 with a negative y already satisfies Down, so the boss starts in his lower place.
		firbolg = level.Make("FirBolg", new Vector3(0, -15.26f, 80));
		Sound(firbolg);
		firbolg.AddComponent<BobLeftAndRight>().enabled = false;
		firbolg.AddComponent<audioPlayList>().audioArray = new[] { new AudioClip("roar", 30) };
		Child(firbolg, "Head", Vector3.zero).AddComponent<BobUpAndDown>().enabled = false;
		foreach (string side in new[] { "L", "R" })
		{
			// Left parts sit 4 units left of the boss and right parts 4 units right; each fist and
			// its collider share a spot 3 below the wrist.
			float x = side == "L" ? -4 : 4;
			Part(firbolg, "Wrist" + side, x, 0);
			Part(firbolg, "Fist" + side, x, -3);
			Part(firbolg, "FistCollider" + side, x, -3);
		}
		// Slammed reads this fist's local y, so only the left fist counts as a slam.
		fistL = firbolg.transform.Find("FistL").gameObject;
		boss = firbolg.AddComponent<Firbolg>();
		boss.fistDust1 = Dust("Dust1");
		boss.fistDust2 = Dust("Dust2");
		boss.rock1 = Dust("Rocks1");
		boss.rock2 = Dust("Rocks2");
		boss.Slams = new[] { HeroWorld.Clip("slam") };
		boss.CrackSlams = new[] { HeroWorld.Clip("crack") };
		boss.dieSound = HeroWorld.Clip("die");
		boss.fireAudio = Speaker("Fire");
		boss.MusicPlayer = music = Speaker("MusicPlayer");
		music.AddComponent<Musicfade>();

		trigger = level.Make("FirbolgTrigger", Vector3.zero);
		BoxCollider zone = trigger.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(2, 10, 2);
		Sound(trigger);
		TriggerUp steps = trigger.AddComponent<TriggerUp>();
		// Eight markers at x 6, 12, … 48, handed out below in the order up, attack, down, repeated
		// three times with no final down.
		GameObject[] marks = Enumerable.Range(1, 8).Select(i => level.Make("Mark" + i, new Vector3(6 * i, 0, 0))).ToArray();
		steps.up1 = marks[0]; steps.attack = marks[1]; steps.down1 = marks[2]; steps.up2 = marks[3];
		steps.attack2 = marks[4]; steps.down2 = marks[5]; steps.up3 = marks[6]; steps.attack3 = marks[7];
		// Cracks at x 10, 20 and 30 start hidden; the first fact checks that their MeshRenderers
		// turn on, in the order crack2, crack1, crack3.
		cracks = Enumerable.Range(1, 3).Select(i => level.Make("Crack" + i, new Vector3(10 * i, 0, 0))).ToArray();
		foreach (GameObject crack in cracks) Shown(crack, false);
		steps.crack1 = cracks[0]; steps.crack2 = cracks[1]; steps.crack3 = cracks[2];
		// Pieces at x 12, 24, 36 and 48; endCliff at x 48 lies straight above the Exit below.
		GameObject[] cliff = Enumerable.Range(1, 4).Select(i => level.Make("Cliff" + i, new Vector3(12 * i, -2, 0))).ToArray();
		steps.cliffPiece1 = cliff[0]; steps.cliffPiece2 = cliff[1]; steps.cliffPiece3 = cliff[2]; steps.endCliff = cliff[3];
		steps.rocks = Dust("RockSlideRocks");
		steps.dust = Dust("RockSlideDust");
		steps.HurtSmoke1 = Dust("Smoke1");
		steps.HurtSmoke2 = Dust("Smoke2");
		steps.HurtSmoke3 = Dust("Smoke3");
		steps.HurtSmoke4 = Dust("Smoke4");
		steps.rockSlide = level.Make("RockSlide", new Vector3(-10, -1, 0));
		steps.rockSlideAudio = Speaker("RockSlideAudio");
		steps.musicPlayaaa = Speaker("BattleMusic");
		steps.fallSpeed = 1;
		level.Make("CameraFollow", new Vector3(-4, 0, 0)).AddComponent<CameraFollow>();
		level.world.heroScript.targetToFollow = level.Make("CliffEdge", new Vector3(-3, 0, 0));

		// The exit trigger is 20 wide around x 48, so it catches a hero falling anywhere from x 38
		// to 58.
		GameObject exit = level.Make("Exit", new Vector3(48, -10, 0), "Exit");
		BoxCollider gap = exit.AddComponent<BoxCollider>();
		gap.isTrigger = true;
		gap.size = new Vector3(20, 2, 2);
		exit.AddComponent<LevelLoader>().LevelToLoad = "dungeon_entrance";
	}

	// The hero walks on into the trigger, wherever it is now.
	void Enter ()
	{
		level.WalkTo(trigger.transform.position);
		// Five frames let the trigger register the hero before the caller waits on the boss.
		Host.Step(5);
	}

	/// <summary>
	/// z must equal 5 exactly, while y may lie anywhere from 3.05 to 3.45.
	/// </summary>
	bool Up { get { return firbolg.transform.position.z == 5 && System.Math.Abs(firbolg.transform.position.y - 3.25f) < 0.2f; } }
	bool Down { get { return firbolg.transform.position.z == 80 && firbolg.transform.position.y < 0; } }
	/// <summary>
	/// True once the fist's local y comes within half a unit above the boss's fistYDownPos, or goes
	/// below it.
	/// </summary>
	bool Slammed { get { return fistL.transform.localPosition.y < boss.fistYDownPos + 0.5f; } }

	[Fact]
	public void TheTriggerLeadsTheFirbolgUpAndDownThroughTwoCracksToHisDeathAndTheHeroFallsToTheExit ()
	{
		Mountain();
		level.Wake();
		Enter();
		// Entering the trigger the first time takes control from the hero until the boss has gone
		// back down.
		Assert.False(Hero.heroIsActive);
		Assert.True(Host.StepUntil(() => Up, 1500));
		Assert.True(Host.StepUntil(() => Slammed, 200));
		Assert.True(Host.StepUntil(() => Down && Hero.heroIsActive, 400));
		// The first full round sets the objective number to 20.
		Assert.Equal(20, Inventory.objectiveNo);

		Enter();
		Assert.True(Host.StepUntil(() => Up, 300));
		Enter();
		Assert.True(Host.StepUntil(() => Slammed, 300));
		// Eight seconds give the second slam time to show the middle crack.
		Host.Run(8);
		Assert.True(cracks[1].GetComponent<MeshRenderer>().enabled);
		Enter();
		Assert.True(Host.StepUntil(() => Down, 100));
		Enter();
		Assert.True(Host.StepUntil(() => Up, 300));
		Enter();
		Host.Run(6.5f);
		Assert.True(cracks[0].GetComponent<MeshRenderer>().enabled);
		Enter();
		Assert.True(Host.StepUntil(() => Down, 100));
		// Two entries in a row start the last round; afterwards the hero is held again until the
		// boss dies.
		Enter();
		Enter();
		Assert.False(Hero.heroIsActive);
		Assert.True(Host.StepUntil(() => boss.currentBehaviour == Firbolg.Behaviours.Death, 1500));
		Host.Step();
		Assert.True(cracks[2].GetComponent<MeshRenderer>().enabled);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "die");
		Assert.True(Host.StepUntil(() => Down, 600));
		Assert.Empty(Errors());
		// The scene that actually loads is Bridge, while the game manager keeps dungeon_entrance
		// as its levelToLoad.
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "Bridge", 800));
		Assert.Equal("dungeon_entrance", level.world.gameManager.GetComponent<GameManager>().levelToLoad);
	}

	// The older boss (FirBolg.cs) sends Init to the "EndSequence" as it dies; nothing in the class
	// Firbolg's fight sends it. The pieces fall in turn, the one under the hero last, with him on it.
	[Fact]
	public void TheMountainBreaksUpPieceByPieceAndTheHerosPieceFallsLastToDungeonEntrance ()
	{
		// The hero starts at x 12, which is the middle of Piece3, since the pieces sit at x 0, 4,
		// 8, 12 and 16.
		level = new BossLevel("wasteland_mountain_Beta", new Vector3(12, 0, 0));
		GameObject end = level.Make("EndSequence", Vector3.zero);
		end.AddComponent<ParticleSystem>().enableEmission = false;
		wasteland_Firbolag_MountainBreakup breakUp = end.AddComponent<wasteland_Firbolag_MountainBreakup>();
		breakUp.speed = 20;
		breakUp.cliffPieces = Enumerable.Range(0, 5).Select(i => level.Make("Piece" + i, new Vector3(4 * i, -1, 0))).ToArray();
		// Each piece is 4 wide, the same as the spacing, so the pieces touch edge to edge.
		foreach (GameObject piece in breakUp.cliffPieces) piece.transform.localScale = new Vector3(4, 2, 1);
		level.Wake();

		end.BroadcastMessage("Init");
		Assert.True(end.GetComponent<ParticleSystem>().enableEmission);
		// Waiting for the last piece also means pieces 0 to 2 should be gone while Piece3, under
		// the hero, still holds.
		Assert.True(Host.StepUntil(() => breakUp.cliffPieces[4].transform.position.y <= -20, 300));
		Assert.All(new[] { 0, 1, 2 }, i => Assert.True(breakUp.cliffPieces[i].transform.position.y <= -20));
		Assert.True(breakUp.cliffPieces[3].transform.position.y > -2 && level.hero.transform.position.y > -1);
		Assert.False(Hero.heroIsActive);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "dungeon_entrance", 300));
		Assert.True(Hero.heroIsActive);
	}

	// The older boss (FirBolg.cs) at his resting place, a wrist with its fist on each side (the left
	// one on the right, mirrored), and the hero lined up under the one on his side.
	FirBolg oldBoss;

	void OldBoss (float heroX)
	{
		// Hero height -2 puts him below the boss, whose wrists sit at y 3.67.
		level = new BossLevel("wasteland_mountain_Beta", new Vector3(heroX, -2, 0));
		level.Make("EndSequence", Vector3.zero);
		// With wrists at local x ±4, WristL stands at world x 17.32114 and WristR at 9.32114; the
		// facts put the hero under one or the other.
		GameObject go = level.Make("FirBolg", new Vector3(13.32114f, 3.670868f, 0));
		go.AddComponent<ParticleSystem>();
		go.AddComponent<BobUpAndDown>().enabled = false;
		oldBoss = go.AddComponent<FirBolg>();
		// One point of health, so a single TakeDamage(1) can kill him.
		oldBoss.startHealth = 1;
		oldBoss.readyYPos = 1;
		oldBoss.readySpeed = 2;
		oldBoss.speed = 4;
		oldBoss.waitAfterAttack = 1.5f;
		oldBoss.body = oldBoss.leftShoulder = oldBoss.rightShoulder = Child(go, "Body", Vector3.zero);
		oldBoss.leftWrist = Child(go, "WristL", new Vector3(4, 0, 0));
		oldBoss.leftWrist.transform.localScale = new Vector3(-1, 1, 1);
		oldBoss.rightWrist = Child(go, "WristR", new Vector3(-4, 0, 0));
		oldBoss.leftFist = Part(oldBoss.leftWrist, "FistL", 0, -1);
		oldBoss.rightFist = Part(oldBoss.rightWrist, "FistR", 0, -1);
		// The chained assignment gives both fists 3 health.
		oldBoss.leftFist.AddComponent<FirBolgWrist>().startHealth = oldBoss.rightFist.AddComponent<FirBolgWrist>().startHealth = 3;
		level.Wake();
	}

	// His fist rests on the ground for waitAfterAttack (1.5 s, not rounded to a whole second), and
	// a boss that dies meanwhile stays dead.
	[Fact]
	public void TheOldFirbolgsFistRestsForWaitAfterAttackAndHeStaysDeadIfKilledMeanwhile ()
	{
		OldBoss(17.32114f);
		// Nothing marks the fist lying on the ground; 1.6 s is just past the 1.5 s wait, so by
		// then the fist must be rising.
		Assert.True(Host.StepUntil(() => oldBoss.currentAction == FirBolg.Action.Nothing, 300));
		Host.Run(1.6f);
		Assert.Equal(FirBolg.Action.BringFistBackUp, oldBoss.currentAction);

		Assert.True(Host.StepUntil(() => oldBoss.currentAction == FirBolg.Action.Nothing, 600));
		// The damage lands while the fist rests, and the 2 s run outlasts the wait, so the rest
		// must not bring him back from Dead.
		oldBoss.TakeDamage(1);
		Host.Run(2);
		Assert.Equal(FirBolg.Action.Dead, oldBoss.currentAction);
	}

	// The hero crossing under the other fist while one rises: that one strikes and comes back up.
	[Fact]
	public void TheOldFirbolgsRisingFistFollowsTheHeroAcrossAndAllComeBackUp ()
	{
		OldBoss(17.32114f);
		Assert.True(Host.StepUntil(() => oldBoss.currentAction == FirBolg.Action.ReadyingAttack, 300));
		Host.Step(5);
		// Moving the hero to x 9.32114 puts him under WristR while the other fist is still
		// readying.
		level.hero.transform.position = new Vector3(9.32114f, -2, 0);
		Assert.True(Host.StepUntil(() => oldBoss.currentAction == FirBolg.Action.Idle, 600));
		// Precision 1 compares to one decimal place, so each wrist must be back within about 0.05
		// of its rest height.
		Assert.Equal(0, oldBoss.leftWrist.transform.localPosition.y, 1);
		Assert.Equal(0, oldBoss.rightWrist.transform.localPosition.y, 1);
	}
}
