/*
 * Builds the StartMenu scene through Host.BuildLevel and works its GUI by button text, keys and a
 * simulated pad. Each test then checks the loaded level, LevelSelector.levelString or the save
 * file in the test's own persistent folder. When a test changes the save or marks the game
 * complete, it calls Host.Reset and OpenMenu again, so the menu is built after the change. The
 * save file has to outlast that reset for those tests to pass. Pad sends one frame with the stick
 * down and one frame released for each item, then the A button.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J2: the main menu (TestMenu in the StartMenu level, built as the start example builds it), and
// the save file it rests on.
public class MainMenuTests : HostTest
{
	/// <summary>
	/// The path is built on every read because persistentDataPath points into the folder that
	/// HostTest set up for this test.
	/// </summary>
	string SavePath { get { return Path.Combine(Application.persistentDataPath, "savegame.dat"); } }

	static void OpenMenu ()
	{
		Host.BuildLevel = name => { if (name == "StartMenu") StartMenuLevel.Build(); };
		Host.LoadLevel("StartMenu");
		Host.Step();
	}

	[Fact]
	public void NewGameThenYesWritesANewSaveAndLoadsStart ()
	{
		// This started save holds a sword, low health and a fairy circle, so the later asserts can
		// show that New Game replaces each of them.
		SaveGame.SaveTheGame(new SaveGame.SaveGameData { gameStarted = true, levelToLoad = "dungeon_troll_Beta", hasSword = true,
			health = 3, maxHealth = 12, fairyCirlcesFound = new List<int> { 7 } }, "savegame.dat");
		// The current health is 10 of 10. The new save must carry these values, not the 3 and 12
		// of the old save.
		HealthLevel.kuHealth = HealthLevel.maxHealth = 10;
		OpenMenu();
		Assert.True(Host.Click("New Game"));
		// Once New Game is clicked its button is gone, and the Yes/No choice takes its place.
		Assert.Null(Host.Find("New Game"));
		Assert.True(Host.Click("Yes"));

		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal("Intro_Intro_Beta", LevelSelector.levelString);
		SaveGame.SaveGameData data = SaveGame.LoadSaveGame("savegame.dat");
		Assert.False(data.gameStarted);
		Assert.Equal("intro_intro_Beta", data.levelToLoad);
		Assert.False(data.hasSword);
		Assert.Equal(10, data.health);
		Assert.Equal(10, data.maxHealth);
		Assert.Empty(data.fairyCirlcesFound);
	}

	[Fact]
	public void NoOnNewGameKeepsTheSave ()
	{
		OpenMenu();
		// Nothing writes a save before the menu opens, so this read works only because opening the
		// menu leaves a save file behind. Its bytes are compared again after No.
		byte[] before = File.ReadAllBytes(SavePath);
		Host.Click("New Game");
		Host.Click("No");
		Assert.NotNull(Host.Find("New Game"));
		Assert.Equal(before, File.ReadAllBytes(SavePath));
		Assert.Equal(new[] { "StartMenu" }, Host.LoadedLevels);
	}

	[Fact]
	public void ContinueIsOfferedOnlyOnceAGameIsStartedAndLoadsTheSavedLevel ()
	{
		OpenMenu();
		// The save left by a fresh menu is not started, so Continue is greyed and clicking it
		// keeps StartMenu loaded.
		Assert.False(Host.Find("Continue").enabled);
		Host.Click("Continue");
		Assert.Equal("StartMenu", Application.loadedLevelName);

		SaveGame.SaveGameData data = SaveGame.LoadSaveGame("savegame.dat");
		data.gameStarted = true;
		data.levelToLoad = "wasteland_glade_Beta";
		SaveGame.SaveTheGame(data, "savegame.dat");
		// The edited save has to outlast the reset, so the rebuilt menu reads gameStarted as true
		// and enables Continue.
		Host.Reset();
		OpenMenu();
		Assert.True(Host.Find("Continue").enabled);
		Host.Click("Continue");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal("wasteland_glade_Beta", LevelSelector.levelString);
	}

	[Fact]
	public void CombatArenaShowsOnlyOnceTheGameIsComplete ()
	{
		OpenMenu();
		Assert.Null(Host.Find("Combat Arena"));

		// Marks the game complete in its own store. The menu is then rebuilt so it can offer
		// Combat Arena.
		GameCompleted.SaveIsComplete(true);
		Host.Reset();
		OpenMenu();
		Assert.True(Host.Click("Combat Arena"));
		Assert.Equal("ArenaMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LanguageRelabelsTheMenuInIrishAndEscapeOrThePadsAOnExitQuits ()
	{
		OpenMenu();
		Host.Click("Language");
		Host.Click("Irish");
		Assert.Equal(Language.Languages.Irish, Language.theLanguage);
		Assert.NotNull(Host.Find("Cluiche Nua"));
		// Language is static state, so it stays Irish until it is set back here.
		Language.theLanguage = Language.Languages.English;

		Host.Press(KeyCode.Escape);
		Assert.True(Host.QuitCalled);

		// In a debug build, before the game is complete, Exit is the fourth item down.
		Host.Reset();
		Host.SetDebugBuild(true);
		OpenMenu();
		Pad(4);
		Assert.True(Host.QuitCalled);
	}

	// The pad: the stick down that many items, then A.
	static void Pad (int down)
	{
		// Pad(4), for example, makes eight frames, alternating Vertical -1 and 0, and then presses
		// A.
		for (int i = 0; i < down; i++) { Host.SetAxis("Vertical", -1); Host.Step(); Host.SetAxis("Vertical", 0); Host.Step(); }
		Host.Press(KeyCode.Joystick1Button0);
	}

	[Fact]
	public void ThePadsAOnTheGreyContinueDoesNothingAndOnLanguageOpensTheListAndComesBackToIt ()
	{
		// In a debug build before the game is complete, Language is the third item.
		Host.SetDebugBuild(true);
		OpenMenu();
		// Starting from the first item, one step lands on the greyed Continue, where A loads
		// nothing. Two more steps reach Language, where A opens the list of languages.
		Pad(1);
		Pad(2);
		Assert.Equal(new[] { "StartMenu" }, Host.LoadedLevels);
		Assert.NotNull(Host.Find("Irish"));

		// A language picked by pad leaves Language highlighted: A opens the list again.
		Host.Reset();
		OpenMenu();
		// Three steps reach Language and A opens the list. The first Pad(0) picks the highlighted
		// language, and the second, with no move, opens the list again instead of quitting.
		Pad(3);
		Pad(0);
		Pad(0);
		Assert.False(Host.QuitCalled);
		Assert.NotNull(Host.Find("Irish"));
	}

	[Fact]
	public void SaveFileRoundTripsEveryField ()
	{
		// Every field is given a value other than its default, except hasHurley. That one stays
		// false so a false field is checked among the true ones.
		SaveGame.SaveGameData data = new SaveGame.SaveGameData {
			gameStarted = true, levelToLoad = "cave_sacrificeChamber_Beta", Golem = SaveGame.QuestStages.Completed,
			CliffTimeTrial = SaveGame.QuestStages.InProgress, bestTimeInTimeTrial = 12.5, BullEyeQuest = SaveGame.QuestStages.CompletedMore,
			hasSword = true, hasArgat = true, heartPieces = 2, oghamsFound = 3, faeryFound = 4, objective = 17,
			language = Language.Languages.Irish, health = 5, maxHealth = 14, fairyCirlcesFound = new List<int> { 12, 40 } };
		SaveGame.SaveTheGame(data, "savegame.dat");

		SaveGame.SaveGameData back = SaveGame.LoadSaveGame("savegame.dat");
		Assert.Equal(data.levelToLoad, back.levelToLoad);
		Assert.Equal(SaveGame.QuestStages.Completed, back.Golem);
		Assert.Equal(SaveGame.QuestStages.InProgress, back.CliffTimeTrial);
		Assert.Equal(12.5, back.bestTimeInTimeTrial);
		Assert.Equal(SaveGame.QuestStages.CompletedMore, back.BullEyeQuest);
		Assert.True(back.hasSword && back.hasArgat && !back.hasHurley);
		Assert.Equal(new[] { 2, 3, 4, 17, 5, 14 }, new[] { back.heartPieces, back.oghamsFound, back.faeryFound, back.objective, back.health, back.maxHealth });
		Assert.Equal(Language.Languages.Irish, back.language);
		Assert.Equal(new List<int> { 12, 40 }, back.fairyCirlcesFound);
	}

	[Fact]
	public void AShortOrMissingSaveLeavesTheDefaults ()
	{
		// With no file, the defaults come back, and fairyCirlcesFound is an empty list rather than
		// null.
		SaveGame.SaveGameData missing = SaveGame.LoadSaveGame("none.dat");
		Assert.False(missing.gameStarted);
		Assert.Null(missing.levelToLoad);
		Assert.Empty(missing.fairyCirlcesFound);

		// The file is written field by field with BinaryWriter: a bool, a length-prefixed string
		// and an int. Loading reads that int into Golem, where 2 comes back as Completed. It then
		// stops at the end of the stream, leaving CharsQuest and maxHealth at their defaults.
		using (BinaryWriter w = new BinaryWriter(File.Create(SavePath)))
		{
			w.Write(true);
			w.Write("village_residential_Beta");
			w.Write(2);
		}
		SaveGame.SaveGameData shortSave = SaveGame.LoadSaveGame("savegame.dat");
		Assert.True(shortSave.gameStarted);
		Assert.Equal("village_residential_Beta", shortSave.levelToLoad);
		Assert.Equal(SaveGame.QuestStages.Completed, shortSave.Golem);
		Assert.Equal(SaveGame.QuestStages.NotStarted, shortSave.CharsQuest);
		Assert.Equal(0, shortSave.maxHealth);
	}
}
