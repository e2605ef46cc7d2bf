/*
 * Drives scenes through the Host's simulated clock and frames, then checks which levels loaded,
 * what was drawn and the save file. Each test installs Host.BuildLevel so that Host.LoadLevel can
 * build the scene it names; any name the builder does not know loads an empty level. The tests
 * therefore check only the name of the level reached, not its contents. Static state set before a
 * load, such as LevelSelector.levelString, is what the start scene goes by when it loads the next
 * level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J3: the loading screen of the "start" level; J4: the debug build's level selector.
public class LoadingAndLevelSelectorTests : HostTest
{
	[Fact]
	public void StartShowsTheGearsForTwoSecondsThenLoadsTheChosenLevelKeepingTheGameManager ()
	{
		// The start scene picks the level it loads after the gears from this static field. Setting
		// it here is what fixes the second entry of LoadedLevels.
		LevelSelector.levelString = "wasteland_glade_Beta";
		Host.BuildLevel = name => { if (name == "start") PlayableLevel.BuildStart(); };
		Host.LoadLevel("start");
		// 1.9 s is just short of the two-second wait, so only "start" is loaded. The first five
		// textures drawn are then the black backdrop, gear1 twice, gear2 and the logo, in that
		// order.
		Host.Run(1.9f);
		Assert.Equal(new[] { "start" }, Host.LoadedLevels);
		Assert.Equal(new[] { "black", "gear1", "gear1", "gear2", "logo" },
			Host.Drawn.Where(r => r.kind == "texture").Select(r => r.texture.name).Take(5));

		// Another 0.2 s brings the clock to 2.1 s, past the wait, so the chosen level has been
		// loaded.
		Host.Run(0.2f);
		Assert.Equal(new[] { "start", "wasteland_glade_Beta" }, Host.LoadedLevels);
		// Assert.Same requires the very GameManager the start scene built, not an equal one made
		// again.
		Assert.Same(PlayableLevel.GameManager, GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>());
	}

	/// <summary>
	/// Builds the three scenes the selector test passes through. The level finally chosen is not
	/// one of them, so it loads empty.
	/// </summary>
	static void Build (string name)
	{
		if (name == "StartMenu") StartMenuLevel.Build();
		if (name == "LevelSelector") new GameObject("Selector").AddComponent<LevelSelector>().mySkin = new GUISkin();
		if (name == "start") PlayableLevel.BuildStart();
	}

	[Fact]
	public void SelectorListsTheLevelsAndAClickSavesWithEveryWeaponThenGoesThroughStartToIt ()
	{
		Host.SetDebugBuild(true);
		Host.BuildLevel = Build;
		Host.LoadLevel("StartMenu");
		Host.Step();
		Assert.True(Host.Click("Select Level"));
		Assert.Equal("LevelSelector", Application.loadedLevelName);
		Host.Step();
		Assert.Equal(new[] { "titleScreen", "intro bullplatform ", "intro utilityRoom ", "village residential ",
			"village trainingGrounds ", "wasteland beginning ", "wasteland snailCamp ", "wasteland glade ", "wasteland deadEnd ",
			"dungeon entrance", "dungeon entrance ", "dungeon corridor1 ", "dungeon mainHall ", "dungeon R&D ", "dungeon troll ",
			"cave sacrificeChamber ", "dungeon morrigan ", "< Back" }, Host.Drawn.Where(r => r.kind == "button").Select(r => r.text));
		Host.Click("< Back");
		Assert.Equal("StartMenu", Application.loadedLevelName);

		Host.Step();
		Host.Click("Select Level");
		Host.Step();
		// The click loads start at once. Before that, it has written a save with every weapon, the
		// intro level as levelToLoad and 10 of 10 health.
		Host.Click("village trainingGrounds ");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal(18, LevelSelector.levelInt);
		SaveGame.SaveGameData saved = SaveGame.LoadSaveGame("savegame.dat");
		Assert.True(saved.gameStarted && saved.hasSword && saved.hasHurley && saved.hasArgat);
		Assert.Equal("intro_intro_Beta", saved.levelToLoad);
		Assert.Equal(new[] { 10, 10 }, new[] { saved.health, saved.maxHealth });

		// 2.1 s takes start past its wait, and the loaded level must have given the hero every
		// weapon from that save.
		Host.Run(2.1f);
		Assert.Equal("village_trainingGrounds_Beta", Application.loadedLevelName);
		Assert.True(Inventory.hasSword && Inventory.hasHurley && Inventory.hasArgat);
		Assert.Empty(PlayableLevel.Faults());
	}

	[Fact]
	public void SavingTheSceneNamesReplacesTheOldList ()
	{
		string file = Path.Combine(Application.dataPath, "Resources/scenenames.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "old_level_Beta\n");
		new GameObject("Selector").AddComponent<LevelSelector>().SaveNames();
		Assert.Equal("", File.ReadAllText(file));
		File.WriteAllText(file, "old_level_Beta\n");
		new GameObject("Menu").AddComponent<TestMenu>().SaveNames();
		Assert.Equal("", File.ReadAllText(file));
	}
}
