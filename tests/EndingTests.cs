/*
 * Plays the end of the game through Host. BuildLastLevel sets up the platform whose EndingSequence
 * moves the hero and drives the ring, the computer and the exit to "9Ending". BuildEnding sets up
 * the rolling credits and the closing picture, and the tests pass both to a level-name callback.
 * The first test follows the whole path from a saved game on the last level through the credits to
 * the start menu. The second runs the credits alone to time their own return and to check a touch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J35: the ending sequence, the credits that mark the game complete, and the way back to the menu.
public class EndingTests : HostTest
{
	const string LastLevel = "dungeon_morrigan_Beta";

	// The last level's ending: the computer, the ring and the platform that rises with the hero.
	static void BuildLastLevel ()
	{
		Hero hero = PlayableLevel.Hero(Vector3.zero);
		GameObject computer = new GameObject("Computer");
		computer.AddComponent<VaultComputer>().imagesToShow = new[] { new Texture2D(4, 4) };
		GameObject ring = new GameObject("Ring");
		ring.AddComponent<PackedSprite>().animations = new[] { new SpriteAnimation { name = "Close", frameCount = 8 } };
		// This exit leads to "9Ending". The FadeInOut added next gives the ending's loader its
		// fade.
		GameObject loader = PlayableLevel.Exit(new Vector3(20, 0, 0), "9Ending", LevelLoader.ScreenStartPosition.South).gameObject;
		loader.AddComponent<FadeInOut>();
		EndingSequence ending = new GameObject("Platform").AddComponent<EndingSequence>();
		ending.amtToMove = 6;
		ending.speed = 10;
		ending.ring = ring;
		ending.computer = computer;
		ending.hero = hero.gameObject;
		ending.levelLoader = loader;
		// The hero follows the platform, so the platform's rise carries the hero.
		hero.targetToFollow = ending.gameObject;
	}

	// The credits roll, with the last line some way below the first, and the closing picture.
	static void BuildEnding (float lastLine)
	{
		Credits credits = new GameObject("Credits").AddComponent<Credits>();
		credits.finalCredit = new GameObject("Last credit");
		credits.finalCredit.transform.parent = credits.transform;
		// lastLine sets how far below the credits' origin the last line sits, which sets how long
		// the roll takes.
		credits.finalCredit.transform.localPosition = new Vector3(0, lastLine, 0);
		new GameObject("Picture").AddComponent<End>().ImageToShow = new Texture2D(1024, 768) { name = "the end" };
	}

	[Fact]
	public void TheEndingLoadsTheCreditsWhichMarkTheGameCompleteAndAClickOpensTheMenuWithTheArena ()
	{
		// The save is made on the last level and continued from. The callback builds each level as
		// Host loads it, including the menu at the end.
		PlayableLevel.Continue(PlayableLevel.Save(LastLevel), name => {
			if (name == LastLevel) BuildLastLevel();
			if (name == "9Ending") BuildEnding(-40);
			if (name == "StartMenu") StartMenuLevel.Build();
		});
		// Activate starts the sequence, and on the next step the hero is no longer active.
		GameObject.Find("Platform").BroadcastMessage("Activate");
		Host.Step();
		Assert.False(Hero.heroIsActive);
		Host.Run(15.9f);
		Assert.Equal(LastLevel, Application.loadedLevelName);
		// At 15.9 s the ring is playing Close and the last level is still loaded; within 0.2 s
		// more, the exit loads the credits.
		Assert.Equal("Close", GameObject.Find("Ring").GetComponent<PackedSprite>().CurrentAnimationName);
		Host.Run(0.2f);
		Assert.Equal("9Ending", Application.loadedLevelName);

		Host.Step();
		// Loading the credits marks the game complete, and the level has no object tagged
		// GameManager.
		Assert.True(GameCompleted.LoadIsComplete());
		Assert.Null(GameObject.FindGameObjectWithTag("GameManager"));
		// The closing picture is the only thing drawn, and it fills a 1024×768 rect.
		GUIRecord picture = Host.Drawn.Single();
		Assert.Equal("the end", picture.texture.name);
		Assert.Equal(new Rect(0, 0, 1024, 768), picture.rect);
		Host.Run(5);
		Assert.Equal(3, GameObject.Find("Credits").transform.position.y, 0);

		Host.Click(new Vector2(500, 300));
		Assert.Equal("StartMenu", Application.loadedLevelName);
		Host.Step();
		// With the game complete, the start menu offers the Combat Arena.
		Assert.NotNull(Host.Find("Combat Arena"));
		Assert.Empty(PlayableLevel.Faults());
	}

	[Fact]
	public void TheCreditsReturnToTheMenuByThemselvesAfterTheLastLineOrAtATouch ()
	{
		Host.BuildLevel = name => { if (name == "9Ending") BuildEnding(-15); };
		Host.LoadLevel("9Ending");
		// With the last line at −15, the credits are still up after this run time and reach
		// StartMenu within 0.2 s more.
		Host.Run(4 + 35.4f / 3);
		Assert.Equal(new[] { "9Ending" }, Host.LoadedLevels);
		Host.Run(0.2f);
		Assert.Equal(new[] { "9Ending", "StartMenu" }, Host.LoadedLevels);

		Host.LoadLevel("9Ending");
		// A single touch that begins returns to the menu on the next step, as the click does.
		Host.SetTouches(new Touch(new Vector2(500, 300), TouchPhase.Began, 1));
		Host.Step();
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}
}
