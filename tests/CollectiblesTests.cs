/*
 * The tests load the glade by name, build the hero's world, and add collectibles that are built
 * inactive, wired as the level's inspector would, then activated. After world.Wake they walk or
 * click the hero onto them and check the static counters in HealthLevel, Inventory, IsPaused and
 * FairyCircle.circlesFound, the sounds played and the GUI drawn. The first test also loads the
 * next level and reads back the save file written on the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J17: collectibles. A faery circle raises the hero's maximum health once per circle, and the
// circles found go into the save; an ogham stone shows its lore full screen and is counted; a
// heart adds to health.
public class CollectiblesTests : HostTest
{
	/// <summary>
	/// Each language holds one stone element per stone; oghamStoneNumber 1 picks the second, so the
	/// tests expect the Beith lines.
	/// </summary>
	const string Lore = "<oghams><English><stone>Ailm, the fir.</stone><stone>Beith, the birch.</stone></English>"
		+ "<Irish><stone>Ailm, an giuis.</stone><stone>Beith, an bheith.</stone></Irish></oghams>";

	HeroWorld world;

	// The glade with the hero (his pop-up for new things shines his health bar), and what the
	// test puts there.
	void Glade ()
	{
		// The level is loaded by name first, so Application.loadedLevel is the glade's index,
		// which the circles use for their ids.
		Host.LoadLevel("wasteland_glade_Beta");
		world = new HeroWorld(Vector3.zero);
	}

	static FairyCircle Circle (Vector3 at)
	{
		GameObject ring = new GameObject("FairyCircle");
		// The ring stays inactive until its fields are set, so the FairyCircle sees its fires,
		// sounds and icon when it wakes.
		ring.SetActive(false);
		ring.tag = "FairyCircle";
		ring.transform.position = at;
		ring.AddComponent<BoxCollider>().isTrigger = true;
		ring.AddComponent<AudioSource>();
		FairyCircle circle = ring.AddComponent<FairyCircle>();
		circle.healthFire = Child(ring, "HealthFire").AddComponent<ParticleSystem>();
		circle.healthFire2 = Child(ring, "Sparkles").AddComponent<ParticleSystem>();
		circle.healthNoise = new[] { HeroWorld.Clip("chime") };
		circle.Icon = Ku.Texture("heartIcon");
		circle.IconRect = new Rect(0, 0, 64, 64);
		ring.SetActive(true);
		return circle;
	}

	static GameObject Child (GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// Something the hero activates that sends a message to itself, as the level's inspector wires it.
	static GameObject Usable (GameObject go, Vector3 at, string message)
	{
		go.tag = "Interactive";
		go.transform.position = at;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Interact>().thingToDo = Interact.Interactions.DoSomething;
		Interactions use = go.AddComponent<Interactions>();
		// The interaction targets its own object, so the message named in FunctionToCall reaches
		// the script added beside it.
		use.ObjectToTargetAfterInteract = go;
		use.FunctionToCall = message;
		return go;
	}

	static OghamStone Stone (Vector3 at)
	{
		GameObject go = new GameObject("OghamStone");
		go.SetActive(false);
		Usable(go, at, "ShowOgham");
		OghamStone stone = go.AddComponent<OghamStone>();
		stone.XMLFile = new TextAsset(Lore);
		stone.oghamStoneNumber = 1;
		stone.oghamBG = Ku.Texture("parchment");
		go.SetActive(true);
		return stone;
	}

	/// <summary>
	/// Null when no button is drawn; SingleOrDefault throws if more than one is.
	/// </summary>
	static GUIRecord CloseButton () { return Host.Drawn.SingleOrDefault(r => r.kind == "button"); }

	[Fact]
	public void TheHeroFindsACircleAStoneAndAHeartAndTheNextLevelSavesThem ()
	{
		Ku.NewGame();
		Glade();
		FairyCircle circle = Circle(new Vector3(4, 0, 0));
		OghamStone stone = Stone(new Vector3(4, 4, 0));
		GameObject heartModel = new GameObject("HeartModel");
		// The heart is a child of HeartModel so the test can check that using it destroys the
		// whole model.
		GameObject heart = Usable(Child(heartModel, "Heart"), new Vector3(2, -3, 0), "IncreaseMaxHealth");
		heart.AddComponent<HealthIncrease>();
		world.Wake();
		// Set after waking, so the test can see the stone's pop-up mute the effects to 0 and then
		// restore 0.7.
		Inventory.sfxVolume = 0.7f;

		Ku.WalkTo(new Vector3(4, 0, 0));
		// The first circle raises maximum health from 10 to 11, fills health to it, and records
		// this level's index.
		Assert.Equal(11, HealthLevel.maxHealth);
		Assert.Equal(11, HealthLevel.kuHealth);
		Assert.Equal(1, Inventory.faeryFound);
		Assert.Equal(new[] { Application.loadedLevel }, FairyCircle.circlesFound);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "chime");
		Host.Step(10);
		Assert.Contains(Host.Drawn, r => r.texture != null && r.texture.name == "heartIcon");
		Ku.WalkTo(new Vector3(0, 0, 0));
		Ku.WalkTo(new Vector3(4, 0, 0));
		// Walking off and back onto the same circle leaves maximum health at 11.
		Assert.Equal(11, HealthLevel.maxHealth);

		Ku.Click(stone.transform.position);
		Host.Step();
		Assert.Contains("Beith, the birch.", Ku.Labels());
		Assert.True(IsPaused.isPaused);
		Assert.Equal(0, Inventory.sfxVolume);
		Assert.Equal(1, Inventory.oghamsFound);
		GUIRecord close = CloseButton();
		// The recorded rect's y is measured from the top of the screen, so it is flipped with
		// Screen.height to give the point the click uses.
		Host.Click(new Vector2(close.rect.center.x, Screen.height - close.rect.center.y));
		Assert.Null(CloseButton());
		Assert.False(IsPaused.isPaused);
		Assert.Equal(0.7f, Inventory.sfxVolume);
		Ku.Click(stone.transform.position);
		Host.Step();
		Assert.Equal(0, Inventory.sfxVolume);
		// The button from the first showing is reused, since it is drawn in the same place.
		Host.Click(new Vector2(close.rect.center.x, Screen.height - close.rect.center.y));

		HealthLevel.kuHealth = 6;
		Ku.Click(heart.transform.position);
		// Worked: from health 6 of 11, the heart gives 7 of 12.
		Assert.Equal(12, HealthLevel.maxHealth);
		Assert.Equal(7, HealthLevel.kuHealth);
		Assert.True(heartModel == null);

		// The next level is built with an Exit holding a LevelLoader, and loading it writes the
		// save that is read back below.
		Host.BuildLevel = name => new GameObject("Exit").AddComponent<LevelLoader>();
		Application.LoadLevel("wasteland_deadEnd_Beta");
		Host.Step();
		SaveGame.SaveGameData save = SaveGame.LoadSaveGame("savegame.dat");
		Assert.Equal(new[] { 12, 7, 1, 1 }, new[] { save.maxHealth, save.health, save.faeryFound, save.oghamsFound });
		Assert.Equal(FairyCircle.circlesFound, save.fairyCirlcesFound);
		Assert.Empty(Ku.Errors());
	}

	[Fact]
	public void ACircleFoundInTheSaveOnlyGlowsAndTheLevelsSecondCircleHasAnIdOfItsOwn ()
	{
		Host.LoadLevel("wasteland_glade_Beta");
		int glade = Application.loadedLevel;
		// The glade's own index is already in the save's found list, with maximum health 11.
		SaveGame.SaveTheGame(new SaveGame.SaveGameData { levelToLoad = "wasteland_glade_Beta", health = 11, maxHealth = 11, faeryFound = 1,
			fairyCirlcesFound = new System.Collections.Generic.List<int> { glade } }, "savegame.dat");
		Glade();
		FairyCircle found = Circle(new Vector3(4, 0, 0));
		FairyCircle fresh = Circle(new Vector3(-4, 0, 0));
		world.Wake();
		Assert.Equal(glade, found.fairyCirleNumber);
		// Worked: the circle matching the saved id keeps the glade index, and the level's second
		// circle gets glade * 10 + 1.
		Assert.Equal(glade * 10 + 1, fresh.fairyCirleNumber);
		Assert.True(found.foundThisOne);

		Ku.WalkTo(new Vector3(4, 0, 0));
		Assert.Equal(11, HealthLevel.maxHealth);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "chime");
		// The found circle only glows: emission 60 with the fire moved onto the hero, and no
		// emission after 2.1 s, while maximum health stays at 11.
		Assert.Equal(60, found.healthFire.emissionRate);
		Assert.Equal(world.hero.transform, found.healthFire.transform.parent);
		Host.Run(2.1f);
		Assert.Equal(0, found.healthFire.emissionRate);

		Ku.WalkTo(new Vector3(-4, 0, 0));
		// The fresh circle still counts: 12 maximum, two found, and both ids recorded in order.
		Assert.Equal(12, HealthLevel.maxHealth);
		Assert.Equal(2, Inventory.faeryFound);
		Assert.Equal(new[] { glade, glade * 10 + 1 }, FairyCircle.circlesFound);
	}

	[Fact]
	public void AStonesLoreComesInTheChosenLanguageClosesFromThePadAndCountsOnce ()
	{
		Ku.NewGame();
		Glade();
		OghamStone stone = Stone(new Vector3(3, 0, 0));
		stone.buttonController = new GUIStyle();
		world.Wake();
		Language.theLanguage = Language.Languages.Irish;

		Ku.Click(stone.transform.position);
		Host.SetKey(KeyCode.Joystick1Button0, true);
		Host.Step();
		Host.SetKey(KeyCode.Joystick1Button0, false);
		Assert.Contains("Beith, an bheith.", Ku.Labels());
		Assert.Same(stone.buttonController, CloseButton().style);
		// The pad button closes the lore, but the game unpauses only after the following frames.
		Host.Press(KeyCode.JoystickButton1);
		Assert.True(IsPaused.isPaused);
		Host.Run(0.1f);
		Assert.False(IsPaused.isPaused);
		Assert.Null(CloseButton());

		Ku.Click(stone.transform.position);
		Assert.True(IsPaused.isPaused);
		Assert.Equal(0, Inventory.sfxVolume);
		// Opening the stone again pauses and mutes once more, but the count stays at 1.
		Assert.Equal(1, Inventory.oghamsFound);
	}
}
