/*
 * Tests the training grounds by building its objects by hand and driving play through Host steps,
 * clicks, walks and rolls. Grounds edits the save, loads the level and creates Cliff; After then
 * sets what each of his conversation sections does when it ends. Dummies and Course build the four
 * dummies and the time-trial course while their roots are inactive, so every part exists before
 * their components wake. Each test checks the quest stage, objective number, dialogue counters and
 * on-screen labels, and must call Grounds first because the helpers read the fields it sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J18: the training grounds. Hitting the four dummies advances Cliff's quest; then the rolling
// time trial counts down, takes its checkpoints in order and shows the time against the limit,
// keeping the best time.
public class TrainingTests : HostTest
{
	/// <summary>
	/// Set by Grounds and used by every helper and test; null until Grounds runs.
	/// </summary>
	HeroWorld world;
	Interactions cliff;
	QuestManager quests;

	// The training grounds: the hero with his sword, and Cliff.
	void Grounds (SaveGame.QuestStages cliffStage = SaveGame.QuestStages.InProgress)
	{
		Ku.NewGame();
		// The save is loaded, edited and written back before the level is loaded, so the sword and
		// Cliff's stage are already on disk when the level loads.
		SaveGame.SaveGameData save = SaveGame.LoadSaveGame("savegame.dat");
		save.hasSword = true;
		save.Cliff = cliffStage;
		SaveGame.SaveTheGame(save, "savegame.dat");
		Host.LoadLevel("village_trainingGrounds_Beta");
		world = new HeroWorld(Vector3.zero);
		quests = world.gameManager.GetComponent<QuestManager>();
		GameObject man = new GameObject("Cliff");
		// Cliff stays inactive while Interactions is added and both after-conversation arrays are
		// sized. The eight slots allow sections 0 to 7; After with a section of 8 or more throws.
		man.SetActive(false);
		man.transform.position = new Vector3(-6, 0, 0);
		cliff = man.AddComponent<Interactions>();
		cliff.DoSomthingAfterConversation = new string[8];
		cliff.ObjectToTargetAfterConversation = new GameObject[8];
		man.SetActive(true);
	}

	// What Cliff's conversation in a section does when it ends.
	void After (int section, string message, GameObject target)
	{
		cliff.DoSomthingAfterConversation[section] = message;
		cliff.ObjectToTargetAfterConversation[section] = target;
	}

	// Cliff's words in the current section end, as the dialogue box tells him.
	void CliffFinishesTalking () { cliff.gameObject.BroadcastMessage("ConversationOver"); }

	/// <summary>
	/// Builds four dummies under one parent that is left inactive for the caller to activate. Their
	/// local y is i * 2 - 3, so -3, -1, 1 and 3 for i from 0 to 3. Each body has a collider, a thud
	/// sound, the damage component and a sprite with Standing and Hit animations.
	/// </summary>
	static TrainingDummies Dummies (Vector3 at)
	{
		GameObject drill = new GameObject("Dummies");
		drill.SetActive(false);
		drill.transform.position = at;
		for (int i = 0; i < 4; i++)
		{
			GameObject dummy = new GameObject("Dummy" + i);
			dummy.transform.parent = drill.transform;
			dummy.transform.localPosition = new Vector3(0, i * 2 - 3, 0);
			GameObject body = new GameObject("Body");
			body.transform.parent = dummy.transform;
			body.transform.localPosition = Vector3.zero;
			body.AddComponent<SphereCollider>();
			body.AddComponent<AudioSource>().clip = HeroWorld.Clip("thud");
			body.AddComponent<EnemyDamage_TrainingDummy>();
			GameObject sprite = new GameObject("Sprite");
			sprite.transform.parent = body.transform;
			HeroWorld.Sprites(sprite.AddComponent<PackedSprite>(), new[] { "Standing" }, "Hit");
			sprite.AddComponent<AnimationInterface_TrainingDummy>();
		}
		// TrainingDummies is added only after all four children exist.
		TrainingDummies dummies = drill.AddComponent<TrainingDummies>();
		return dummies;
	}

	// The time trial: checkpoints, the end and the start as children in race order, the finish
	// line pieces, the guards and what else its inspector sets.
	RollingPractice Course (params Vector3[] nodes)
	{
		// Needs at least five nodes, in the order checkpoint 1 to 3, end, start; fewer throws.
		// Each node starts inactive. Start gets StartRolling, and every other node gets a 2 by 2
		// by 1 trigger box and a Checkpoint.
		GameObject course = new GameObject("Race");
		course.SetActive(false);
		string[] names = { "Checkpoint1", "Checkpoint2", "Checkpoint3", "End", "Start" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject node = Part(names[i], course, nodes[i]);
			node.SetActive(false);
			if (names[i] == "Start") node.AddComponent<StartRolling>();
			else
			{
				BoxCollider gate = node.AddComponent<BoxCollider>();
				gate.isTrigger = true;
				gate.size = new Vector3(2, 2, 1);
				node.AddComponent<Checkpoint>();
			}
		}
		RollingPractice race = course.AddComponent<RollingPractice>();
		race.cliff = cliff.gameObject;
		// The sprite is a child of Cliff and has only the Hoora animation.
		GameObject sprite = Part("CliffSprite", cliff.gameObject, Vector3.zero);
		HeroWorld.Sprites(sprite.AddComponent<PackedSprite>(), new string[0], "Hoora");
		race.cliffSprite = sprite;
		race.cliffMoveHere = Part("CliffMoveHere", null, new Vector3(-6, -3, 0));
		race.finish1 = Part("FinishLine", null, Vector3.zero);
		// Five inactive pieces under the finish line. The out-of-order test reads the fifth piece
		// to see the race's progress.
		for (int i = 0; i < 5; i++) Part("Piece" + i, race.finish1, Vector3.zero).SetActive(false);
		race.finish2 = Part("FinishFlags", null, Vector3.zero);
		race.finish1.SetActive(false);
		race.finish2.SetActive(false);
		race.endLineOff = Part("EndLineOff", null, Vector3.zero);
		race.end = Part("EndMarker", null, Vector3.zero);
		race.colliderBlock = Part("Block", null, Vector3.zero);
		GameObject guards = Part("Guards", null, Vector3.zero);
		// The guards get Interactions so the reload test can read their dialogue counters.
		race.guardA = Part("GuardA", guards, Vector3.zero).AddComponent<Interactions>().gameObject;
		race.guardB = Part("GuardB", guards, Vector3.zero).AddComponent<Interactions>().gameObject;
		race.parchment = Ku.Texture("parchment");
		return race;
	}

	static GameObject Part (string name, GameObject parent, Vector3 at)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, and position is world space, so at is a world
		// point whatever the parent.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = at;
		return go;
	}

	// A roll toward a point: the second button with the pointer there.
	static void RollTo (Vector3 point)
	{
		Host.SetMousePosition(HeroWorld.ScreenPoint(point));
		Host.PressButton("Fire2");
		// Runs 0.6 seconds of play after the press before returning.
		Host.Run(0.6f);
	}

	[Fact]
	public void HittingTheFourDummiesAdvancesCliffsQuestAndTheTimeTrialKeepsTheBestTime ()
	{
		Grounds();
		TrainingDummies dummies = Dummies(new Vector3(3, 0, 0));
		dummies.cliff = cliff.gameObject;
		// Section 3 ends with ActivateDummies sent toward the dummies, and Cliff's counter then
		// goes from 3 to 4.
		After(3, "ActivateDummies", dummies.gameObject);
		cliff.SetXMLSection(3);
		world.Wake();
		dummies.gameObject.SetActive(true);
		Host.Step();

		CliffFinishesTalking();
		Assert.Equal(4, cliff.dialogueCounter);
		foreach (Transform dummy in dummies.transform)
		{
			// The dummies are clicked one after another, with 0.6 seconds of play after each
			// click.
			Ku.Click(dummy.position);
			Host.Run(0.6f);
		}
		Assert.Equal(QuestManager.QuestStages.Completed, quests.Cliff);
		Assert.Equal(5, cliff.dialogueCounter);
		Assert.Equal(6, Inventory.objectiveNo);

		// Checkpoints are at (5,-5), (10,-5) and (10,-10), the end is at (5,-10) and the start is
		// at (0,-6).
		RollingPractice race = Course(new Vector3(5, -5, 0), new Vector3(10, -5, 0), new Vector3(10, -10, 0),
			new Vector3(5, -10, 0), new Vector3(0, -6, 0));
		After(5, "EnableChildren", race.gameObject);
		race.gameObject.SetActive(true);
		Host.Step();
		CliffFinishesTalking();
		Assert.Equal(6, cliff.dialogueCounter);
		Ku.WalkTo(new Vector3(0, -6, 0));
		// Stepping onto the start freezes the hero while the three-second countdown runs.
		Assert.False(Hero.heroIsActive);
		Assert.Contains("Countdown: 3", Ku.Labels());
		Host.Run(3);
		Assert.True(Hero.heroIsActive);
		Host.Step();
		Assert.Contains("Time Limit: 15", Ku.Labels());
		RollTo(new Vector3(5, -5, 0));
		Ku.WalkTo(new Vector3(10, -5, 0));
		// The time label uses the format 00.0, so 7.24 seconds shows as 07.2.
		Assert.Contains("Your Time: " + race.timeTaken.ToString("00.0"), Ku.Labels());
		RollTo(new Vector3(10, -10, 0));
		Ku.WalkTo(new Vector3(5, -10, 0));

		// After the last checkpoint and the end, the limit label is gone. The quest moves on to
		// CompletedMore and this first time is kept as the best.
		Assert.True(race.raceCompleted);
		Assert.DoesNotContain("Time Limit: 15", Ku.Labels());
		Assert.Equal(QuestManager.QuestStages.CompletedMore, quests.Cliff);
		Assert.Equal(race.timeTaken, quests.bestTimeInTimeTrial);
		Assert.Equal(7, Inventory.objectiveNo);
		Assert.Equal(7, cliff.dialogueCounter);
		Assert.Empty(Ku.Errors());
	}

	static EnemyDamage_TrainingDummy Body (Component dummy) { return dummy.GetComponentInChildren<EnemyDamage_TrainingDummy>(); }

	[Fact]
	public void ALoneDummyStartsTheQuestAndTheFourCountOnlyWhenAllAreDownAtOnce ()
	{
		// The quest starts as NotStarted. The lone dummy is built active, so its components wake
		// at once.
		Grounds(SaveGame.QuestStages.NotStarted);
		GameObject lone = new GameObject("LoneDummy");
		GameObject body = Part("Body", lone, Vector3.zero);
		body.AddComponent<SphereCollider>();
		body.AddComponent<AudioSource>();
		body.AddComponent<EnemyDamage_TrainingDummy>();
		world.Wake();
		lone.AddComponent<HitTrainingDummy>().cliff = cliff.gameObject;
		TrainingDummies dummies = Dummies(new Vector3(3, 0, 0));
		dummies.cliff = cliff.gameObject;
		dummies.gameObject.SetActive(true);
		Host.Step();

		// RequireReceiver makes the send throw if no component handles ActivateDummy.
		lone.SendMessage("ActivateDummy", null, SendMessageOptions.RequireReceiver);
		Assert.Equal("Enemy", body.tag);
		body.GetComponent<EnemyDamage_TrainingDummy>().TakeDamage(1);
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.Cliff);
		Assert.Equal(5, Inventory.objectiveNo);
		Assert.Equal(3, cliff.dialogueCounter);
		Assert.False(body.collider.enabled);
		Host.Run(4);
		Assert.True(body.GetComponent<EnemyDamage_TrainingDummy>().isDead);

		Transform[] four = dummies.transform.Cast<Transform>().ToArray();
		// Only three of the four dummies are hit. After 3.3 seconds the first is standing again,
		// so a later hit on the fourth alone leaves the quest InProgress.
		for (int i = 0; i < 3; i++) Body(four[i]).TakeDamage(1);
		Assert.Equal("Hit", four[0].GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Host.Run(3.3f);
		Assert.False(Body(four[0]).isDead);
		Assert.Equal("Standing", four[0].GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Body(four[3]).TakeDamage(1);
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.Cliff);

		// All four dummies are hit in the same frame, which completes the quest and plays the win
		// sound.
		foreach (Transform dummy in four) Body(dummy).TakeDamage(1);
		Assert.Equal(QuestManager.QuestStages.Completed, quests.Cliff);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "win");
		Host.Run(4);
		Assert.True(four.All(d => Body(d).isDead && !d.GetComponentInChildren<SphereCollider>().enabled));
	}

	[Fact]
	public void CheckpointsCountOnlyInOrderAndTheRaceStartsOverWhenTimeRunsOut ()
	{
		Grounds();
		world.Wake();
		RollingPractice race = Course(new Vector3(5, -5, 0), new Vector3(10, -5, 0), new Vector3(10, -10, 0),
			new Vector3(5, -10, 0), new Vector3(0, -6, 0));
		// A 5-second limit keeps the time-out short.
		race.timeToComplete = 5;
		race.gameObject.SetActive(true);
		Host.Step();
		race.EnableChildren();
		world.hero.transform.position = new Vector3(0, -6, 0);
		Host.Run(1);
		Assert.Contains("Countdown: 2", Ku.Labels());
		Host.Run(2.1f);
		// The hero is placed on the second checkpoint first, and index stays 0 because checkpoints
		// count only in order.
		world.hero.transform.position = new Vector3(10, -5, 0);
		Host.Run(0.5f);
		Assert.Equal(0, race.index);
		world.hero.transform.position = new Vector3(5, -5, 0);
		Host.Run(0.5f);
		Assert.Equal(1, race.index);
		Assert.True(race.finish1.transform.GetChild(4).gameObject.activeSelf);

		// After the countdown, 0.5 + 0.5 + 4.5 = 5.5 seconds pass, which is over the 5-second
		// limit. The race resets index and time, hides the pieces and later checkpoints, shows
		// Start again and clears the labels.
		Host.Run(4.5f);
		Assert.Equal(0, race.index);
		Assert.Equal(0, race.timeTaken);
		Assert.False(race.finish1.transform.GetChild(4).gameObject.activeSelf);
		Assert.True(race.transform.Find("Start").gameObject.activeSelf);
		Assert.False(race.transform.Find("Checkpoint2").gameObject.activeSelf);
		Assert.Empty(Ku.Labels());
	}

	[Fact]
	public void AnEarlierBestTimeStandsAndTheGroundsAreRebuiltFromTheQuestOnLoad ()
	{
		Grounds(SaveGame.QuestStages.Completed);
		world.Wake();
		// A best time of 1 is set before the race, so a run of about 5 seconds must not replace
		// it.
		quests.bestTimeInTimeTrial = 1;
		RollingPractice race = Course(new Vector3(5, -5, 0), new Vector3(10, -5, 0), new Vector3(10, -10, 0),
			new Vector3(5, -10, 0), new Vector3(0, -6, 0));
		race.gameObject.SetActive(true);
		Host.Step();
		race.BeginTimeTrial();
		Host.Run(5);
		// The index is set to 3 so that the next EnableNextCheckpoint finishes the race without
		// the hero moving.
		race.index = 3;
		race.EnableNextCheckpoint();
		Assert.True(race.raceCompleted);
		Assert.Equal(QuestManager.QuestStages.CompletedMore, quests.Cliff);
		Assert.Equal(1, quests.bestTimeInTimeTrial);

		// The checker's root stays inactive until all its references are set.
		GameObject grounds = new GameObject("Grounds");
		grounds.SetActive(false);
		CliffQuestChecker checker = grounds.AddComponent<CliffQuestChecker>();
		checker.cliff = cliff.gameObject;
		checker.cliffMoveHere = race.cliffMoveHere;
		checker.trainingDummy = Part("Dummy", null, Vector3.zero).AddComponent<EnemyDamage_TrainingDummy>().gameObject;
		checker.finish1 = race.finish1;
		checker.finish2 = race.finish2;
		checker.guardA = race.guardA;
		checker.guardB = race.guardB;
		race.finish1.SetActive(false);
		// The finish line is turned off and Cliff is moved away beforehand, so the asserts show
		// that the checker rebuilt both.
		cliff.transform.position = Vector3.zero;
		grounds.SetActive(true);
		Assert.True(checker.trainingDummy.GetComponent<EnemyDamage_TrainingDummy>().stayDead);
		Assert.True(race.finish1.activeSelf);
		Assert.Equal(race.cliffMoveHere.transform.position, cliff.transform.position);
		Assert.Equal(2, race.guardA.GetComponent<Interactions>().dialogueCounter);
		Assert.Equal(3, race.guardB.GetComponent<Interactions>().dialogueCounter);
	}
}
