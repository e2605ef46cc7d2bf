/*
 * Exercises the quest code in three xUnit tests on the HostTest base. One plays the crop quest in
 * a built village by clicking its five crops, then leaves the level and comes back. One calls
 * QuestManager's update methods directly and counts the win sounds. One reads the objectives in
 * both languages. Levels come from Build, which PlayableLevel.Continue calls for each level other
 * than the start menu and "start". Language.theLanguage and the Inventory objective fields are
 * static and are set and read across steps, so the order of calls within each test matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J13: the quests the GameManager's QuestManager tracks, the level state rebuilt from them, and
// the objectives read from the Resources text asset "objectives".
public class QuestTests : HostTest
{
	/// <summary>
	/// Build picks which objects to make by comparing the loaded level's name with these two
	/// strings.
	/// </summary>
	const string Village = "village_residential_Beta", Training = "village_trainingGrounds_Beta";

	// The village's crop patch, whose five crops Eva asks the hero to pull, and the training
	// grounds next to it; each has an exit to the other.
	static void Build (string name)
	{
		// Exits pass through the Bridge level, so it gets a Bridge object; any name other than the
		// two levels builds nothing further.
		if (name == "Bridge") new GameObject("Bridge").AddComponent<Bridge>();
		if (name != Village && name != Training) return;
		PlayableLevel.Hero(Vector3.zero);
		// Each level's exit is six units west of the hero, who starts at the origin, and it loads
		// the other level, so moving the hero to (-6,0,0) sends him across.
		PlayableLevel.Exit(new Vector3(-6, 0, 0), name == Village ? Training : Village, LevelLoader.ScreenStartPosition.North);
		// Only the village has Eva and the crop field.
		if (name == Training) return;

		GameObject eva = new GameObject("Eva");
		eva.AddComponent<Interactions>();
		GameObject field = new GameObject("CropField");
		// The field is kept inactive while its children and components are wired and is activated
		// at the end, so CropQuestManager and CropChecker only wake with npcEva, cropPatch and
		// cropSprites already set.
		field.SetActive(false);
		GameObject patch = new GameObject("Patch");
		patch.transform.parent = field.transform;
		patch.AddComponent<CropQuest>().keyholes = new List<GameObject>();
		GameObject[] crops = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			crops[i] = new GameObject("Crop" + i);
			crops[i].tag = "Interactive";
			crops[i].transform.parent = patch.transform;
			// Crops sit half a unit apart from x=2 to x=4 at y=2; for example Crop3 is at
			// (3.5,2,0). This lets each screen click land on exactly one crop.
			crops[i].transform.position = new Vector3(2 + i * 0.5f, 2, 0);
			crops[i].AddComponent<BoxCollider>().enabled = false;
			crops[i].AddComponent<Interact>().thingToDo = Interact.Interactions.DoSomething;
			// Each crop's Interactions targets the patch and is set to call CheckCrops there after
			// the hero interacts with the crop.
			Interactions pull = crops[i].AddComponent<Interactions>();
			pull.ObjectToTargetAfterInteract = patch;
			pull.FunctionToCall = "CheckCrops";
		}
		CropQuestManager manager = field.AddComponent<CropQuestManager>();
		manager.npcEva = eva;
		manager.cropSprites = crops;
		CropChecker checker = field.AddComponent<CropChecker>();
		checker.npcEva = eva;
		checker.cropPatch = patch;
		checker.cropSprites = crops;
		field.SetActive(true);
	}

	[Fact]
	public void PullingTheFiveCropsCompletesTheQuestWhichIsSavedAndRemovesThePatchWhenTheHeroComesBack ()
	{
		SaveGame.SaveGameData save = PlayableLevel.Save(Village);
		// Starting the quest InProgress means Eva's dialogueCounter is expected at 1 once the
		// level loads.
		save.CropQuest = SaveGame.QuestStages.InProgress;
		PlayableLevel.Continue(save, Build);
		QuestManager quests = PlayableLevel.GameManager.GetComponent<QuestManager>();
		Assert.Equal(1, GameObject.Find("Eva").GetComponent<Interactions>().dialogueCounter);

		// The quest must still be InProgress before each of the five clicks, and become Completed
		// only after the fifth.
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(QuestManager.QuestStages.InProgress, quests.CropQuest);
			Vector3 crop = GameObject.Find("Crop" + i).transform.position;
			PlayableLevel.Click(Camera.main.WorldToScreenPoint(crop));
		}
		Assert.Equal(QuestManager.QuestStages.Completed, quests.CropQuest);
		Assert.Contains(Host.SoundsPlayed, clip => clip.name == "win");
		Assert.Equal(2, GameObject.Find("Eva").GetComponent<Interactions>().dialogueCounter);

		// Walking onto the exit leaves for the training grounds, whose entry writes the save, so
		// the file must then hold Completed. The same move there brings the hero back to the
		// village.
		GameObject.FindGameObjectWithTag("Hero").transform.position = new Vector3(-6, 0, 0);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == Training, 400));
		Assert.Equal(SaveGame.QuestStages.Completed, SaveGame.LoadSaveGame("savegame.dat").CropQuest);
		GameObject.FindGameObjectWithTag("Hero").transform.position = new Vector3(-6, 0, 0);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == Village, 400));
		// One more frame lets the rebuilt village's scripts run before the checks that the patch
		// is gone and that Eva stays at 2.
		Host.Step();
		Assert.Null(GameObject.Find("Patch"));
		Assert.Equal(2, GameObject.Find("Eva").GetComponent<Interactions>().dialogueCounter);
		Assert.Empty(PlayableLevel.Faults());
	}

	[Fact]
	public void EachQuestStepsThroughItsStagesAndPlaysTheWinSoundWhereItsRuleSays ()
	{
		GameObject holder = new GameObject("GameManager");
		QuestManager quests = holder.AddComponent<QuestManager>();
		holder.AddComponent<AudioSource>();
		quests.winSound = new AudioClip("win", 1);
		// Runs one update and reports whether it added to Host.SoundsPlayed, so each assert checks
		// whether a win sound played alongside the resulting stage.
		System.Func<System.Action, bool> wins = update => { int before = Host.SoundsPlayed.Count; update(); return Host.SoundsPlayed.Count > before; };

		// UpdateGolem completes at once and still plays the win sound when called again after
		// completion.
		Assert.True(wins(quests.UpdateGolem));
		Assert.Equal(QuestManager.QuestStages.Completed, quests.Golem);
		Assert.True(wins(quests.UpdateGolem));
		Assert.Equal(QuestManager.QuestStages.Completed, quests.Golem);

		// UpdateChar needs two calls: the first only reaches InProgress, without a sound.
		Assert.False(wins(quests.UpdateChar));
		Assert.Equal(QuestManager.QuestStages.InProgress, quests.CharsQuest);
		Assert.True(wins(quests.UpdateChar));
		Assert.Equal(QuestManager.QuestStages.Completed, quests.CharsQuest);

		// Each of four UpdateCliff calls plays the sound, ending at CompletedMore. The time trial
		// sounds only on its second call.
		Assert.Equal(new[] { true, true, true, true }, Enumerable.Range(0, 4).Select(n => wins(quests.UpdateCliff)));
		Assert.Equal(QuestManager.QuestStages.CompletedMore, quests.Cliff);
		Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(n => wins(quests.UpdateCliffTimeTrial)));
		Assert.Equal(QuestManager.QuestStages.CompletedMore, quests.CliffTimeTrial);

		// TalkToDruid completes with no sound.
		Assert.False(wins(quests.UpdateTalkToDruid));
		Assert.Equal(QuestManager.QuestStages.Completed, quests.TalkToDruid);
	}

	[Fact]
	public void ObjectivesOneToTwentyFourReadInTheChosenLanguageAndALevelsSetterAdvancesOne ()
	{
		// Size 25 so index n holds objective n; index 0 stays null and is skipped at the Distinct
		// check.
		string[] english = new string[25], irish = new string[25];
		for (int n = 1; n <= 24; n++)
		{
			// SetObjective reads the text for the current language into Inventory.objective, so
			// the language is switched before each read.
			Language.theLanguage = Language.Languages.English;
			ObjectiveReader.SetObjective(n);
			english[n] = Inventory.objective;
			Language.theLanguage = Language.Languages.Irish;
			ObjectiveReader.SetObjective(n);
			irish[n] = Inventory.objective;
			Assert.Equal(n, Inventory.objectiveNo);
			Assert.NotEqual(english[n], irish[n]);
		}
		// All 24 English objectives are expected to differ.
		Assert.Equal(24, english.Skip(1).Distinct().Count());
		Assert.Equal("Defeat the Morrigan.", english[23]);
		Assert.Equal("Buaigh ar an Mórrígan.", irish[23]);

		Language.theLanguage = Language.Languages.English;
		ObjectiveReader.SetObjective(3);
		// With objective 3 current, adding an ObjectiveSetter is expected to advance to 4 without
		// any frame step. ReadXML(4) must return the same text that the setter stored.
		new GameObject("Objective").AddComponent<ObjectiveSetter>();
		Assert.Equal(4, Inventory.objectiveNo);
		Assert.Equal(english[4], Inventory.objective);
		Assert.Equal(english[4], ObjectiveReader.ReadXML(4));
	}
}
