/*
 * Builds the snail camp's balloon take-off, the flying mini-game and its end level when asked, and
 * plays them through the test host. StartAt gives Build to the host as Host.BuildLevel before
 * loading. Build creates a level's roots through Obj, which parks each one inactive in the shared
 * asleep list, then switches them all on at once so every script wakes with its fields already
 * set. flightSeconds is reset by the constructor and read only when the game level is built. Fly
 * stands in for a player, choosing a flap input each frame from the bird's predicted height until
 * a condition holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J32: the balloon take-off in the snail camp, the flying mini-game (FlyingBirdGameTutorial), its
// end level with the high-score table (FlyingBirdGameEND), and GameOver.
public class FlyingGameTests : HostTest
{
	/// <summary>
	/// Roots made by Obj wait here inactive until Build switches them on and empties the list;
	/// being static, only that clearing keeps one level's objects from waking again with the next.
	/// </summary>
	static readonly List<GameObject> asleep = new List<GameObject>();
	// The flight time the level's bird needs (0 leaves the script's own 60 seconds).
	static float flightSeconds;
	/// <summary>
	/// The height most flights aim for; it is also the y of Obstical1, so flying at it runs into
	/// that cloud.
	/// </summary>
	const float Cruise = 9;

	// A scene object: its scripts wake when the level is built, once their fields are set.
	static GameObject Obj (string name, string tag = "Untagged", Transform parent = null)
	{
		GameObject go = new GameObject(name) { tag = tag };
		// A child stays active itself but is inactive in the hierarchy through its parent, which
		// here is always an inactive root from Obj, so only roots need queuing.
		if (parent != null) go.transform.parent = parent;
		else { go.SetActive(false); asleep.Add(go); }
		return go;
	}

	static PackedSprite Sprite (GameObject go, params string[] names)
	{
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		// Every animation gets 4 frames at 10 frames a second, so one pass lasts 0.4 seconds.
		sprite.animations = names.Select(n => new SpriteAnimation { name = n, frameCount = 4, framerate = 10 }).ToArray();
		return sprite;
	}

	/// <summary>
	/// Picks the contents by exact level name; a name it does not know builds nothing but still
	/// wakes and clears whatever is queued.
	/// </summary>
	static void Build (string level)
	{
		if (level == "wasteland_snailCamp_Beta") SnailCamp();
		if (level == "FlyingBirdGameTutorial") FlyingGame();
		if (level == "FlyingBirdGameEND") Obj("HighScores").AddComponent<FlyingGameHighScoreTable>().myStyle = new GUIStyle();
		// Activation comes last so each script's Awake and OnEnable see the finished wiring;
		// clearing afterwards keeps these objects from being activated again on a later load.
		foreach (GameObject go in asleep) go.SetActive(true);
		asleep.Clear();
	}

	// Gustalach's camp: the hero, the following camera, and the bird balloon, whose take-off stays
	// off until Gustalach falls.
	static void SnailCamp ()
	{
		Obj("Ku", "Hero");
		GameObject cam = Obj("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraCode>();
		GameObject balloon = Obj("FlyingBirdActivate");
		balloon.transform.position = new Vector3(30, -26, 0);
		GameObject bird = Obj("FlyingBird", "Untagged", balloon.transform);
		Sprite(bird, "KuIdle", "TakeOff", "Flying");
		bird.AddComponent<AudioSource>();
		bird.AddComponent<WalkingAudio>();
		GroundBalloon takeOff = balloon.AddComponent<GroundBalloon>();
		// Built disabled, so an Activate message sent before the test enables it shows no
		// animation.
		takeOff.enabled = false;
		takeOff.speed = 1;
		takeOff.levelToLoad = "FlyingBirdGameTutorial";
		takeOff.FlyingBird = bird;
		takeOff.levelLoader = Obj("LevelLoader");
	}

	// The mini-game: the bird, the manager with the tutorial hand, seven obstacle sets (the first
	// at cruising height), the mist, clouds, the scrolling background and the ground.
	static void FlyingGame ()
	{
		GameObject bird = Obj("Balloon");
		bird.transform.position = new Vector3(-10, 6, 0);
		bird.AddComponent<SphereCollider>().isTrigger = true;
		bird.AddComponent<Rigidbody>().useGravity = false;
		bird.AddComponent<AudioSource>().clip = new AudioClip("wind", 2);
		Balloon game = bird.AddComponent<Balloon>();
		game.Birdy = Obj("Birdy", "Untagged", bird.transform);
		Sprite(game.Birdy, "FlyingButtonHit", "FlyingButtonRelease");
		game.Lightning = Obj("Lightning", "Untagged", bird.transform);
		Sprite(game.Lightning, "Lightning");
		game.BirdyKu = Obj("BirdyKu", "Untagged", bird.transform);
		game.BirdyKu.AddComponent<MeshRenderer>();
		game.flaps = new[] { new AudioClip("flap", 0.3f) };
		game.Damage = new[] { new AudioClip("ouch", 0.3f) };
		// Copied when the level is built, so a new flightSeconds applies only from the next
		// LoadLevel.
		game.distanceToCompletion = flightSeconds;
		game.myStyle = new GUIStyle();

		GameObject manager = Obj("GameManager", "BalloonGameManager");
		BalloonGameManager run = manager.AddComponent<BalloonGameManager>();
		run.Gravity = -2.5f;
		run.myStyle = new GUIStyle();
		run.obsticals = new GameObject[7];
		// All seven start at x 12; Obstical0 at -50 is far below the ground at -6, Obstical1 is at
		// Cruise, and the rest lie between -2 and 6.
		float[] heights = { -50, Cruise, 0, 5, -2, 3, 6 };
		for (int i = 0; i < 7; i++)
		{
			GameObject cloud = run.obsticals[i] = Obj("Obstical" + i, "Obstical");
			cloud.transform.position = new Vector3(12, heights[i], 0);
			cloud.AddComponent<BoxCollider>().isTrigger = true;
			cloud.AddComponent<MeshRenderer>();
			Sprite(cloud, "Clouds");
			cloud.AddComponent<Obstical>();
		}
		run.mist = Mist("Mist");
		run.mist2 = Mist("Mist2");
		run.screen = Obj("TutorialScreen");
		run.touchGlow = Obj("TouchGlow");
		run.touchGlow.AddComponent<MeshRenderer>();
		run.hand = Obj("Hand");
		Hand hand = run.hand.AddComponent<Hand>();
		hand.bird = Obj("HandBird");
		hand.touchGlow = run.touchGlow;

		Clouds clouds = Obj("Clouds").AddComponent<Clouds>();
		clouds.CloudSpeed = 1;
		clouds.ReachedX = -20;
		clouds.moveToX = 20;
		Obj("BackGround").AddComponent<MeshRenderer>().gameObject.AddComponent<BackGround>();
		GameObject ground = Obj("Ground", "Ground");
		ground.transform.position = new Vector3(0, -6, 0);
		// A box 100 units wide and one unit thick, centred at y -6.
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 1);
	}

	static GameObject Mist (string name)
	{
		GameObject mist = Obj(name);
		// Starts fully transparent; the first test expects alpha 0 at a score of 1300 and above 0
		// by 7000.
		mist.AddComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 0);
		mist.AddComponent<FadeInMist>();
		return mist;
	}

	static void StartAt (string level)
	{
		Host.BuildLevel = Build;
		Host.LoadLevel(level);
	}

	/// <summary>
	/// Both are looked up afresh on each use, so after a reload they find the new level's objects.
	/// </summary>
	static GameObject Bird { get { return GameObject.Find("Balloon"); } }
	static BalloonGameManager Manager { get { return GameObject.FindGameObjectWithTag("BalloonGameManager").GetComponent<BalloonGameManager>(); } }

	static readonly System.Action<bool> Space = down => Host.SetKey(KeyCode.Space, down);
	static readonly System.Action<bool> Mouse = down => Host.SetMouseButton(0, down);

	// Plays as a player would: holds the button while the bird, a second and a half ahead, is
	// below the height, until the condition holds.
	static void Fly (float height, System.Func<bool> until, System.Action<bool> hold = null)
	{
		hold = hold ?? Space;
		float lastY = Bird.transform.position.y;
		// At most 10000 frames; if the condition never holds, the assertion after the loop fails.
		for (int frame = 0; frame < 10000 && !until(); frame++)
		{
			float y = Bird.transform.position.y;
			// The per-frame change times 75 frames predicts the height: y 8 after 8.1 gives 8 -
			// 7.5 = 0.5, below 9, so the input is held; y 8.5 after 8.4 gives 16, so it is
			// released.
			hold(y + (y - lastY) * 75 < height);
			lastY = y;
			Host.Step();
		}
		// Releasing before the check keeps a held input from carrying into the test's next steps.
		hold(false);
		Assert.True(until());
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so this puts the static flight time back to the
	/// script's default before every one.
	/// </summary>
	public FlyingGameTests () { flightSeconds = 0; }

	[Fact]
	public void TakeOffLoadsTheGameAFlightTo8000EndsItAndANewHighScoreIsEnteredAndShown ()
	{
		StartAt("wasteland_snailCamp_Beta");
		GameObject balloon = GameObject.Find("FlyingBirdActivate");
		PackedSprite flyingBird = balloon.GetComponentInChildren<PackedSprite>();
		Host.Step();
		// The hero uses the balloon before Gustalach falls: nothing happens.
		balloon.BroadcastMessage("Activate");
		Host.Run(4);
		Assert.Null(flyingBird.CurrentAnimationName);

		// Gustalach's death enables the take-off.
		balloon.GetComponent<GroundBalloon>().enabled = true;
		Host.Step();
		balloon.BroadcastMessage("Activate");
		Assert.Equal("KuIdle", flyingBird.CurrentAnimationName);
		Assert.Equal(-200, GameObject.Find("Ku").transform.position.x);
		Host.Run(3.1f);
		Assert.Equal("Flying", flyingBird.CurrentAnimationName);
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "FlyingBirdGameTutorial"));
		Assert.Equal(14, Inventory.objectiveNo);

		// The countdown, then a flight above the clouds' band that meets the first cloud.
		Host.Run(3.1f);
		Assert.Contains(Host.Drawn, r => r.text == "10");
		Host.Run(1);
		Assert.Contains(Host.Drawn, r => r.text == "9");
		Fly(Cruise, () => Manager.SCORE >= 1300);
		Assert.Null(GameObject.Find("Hand"));
		Assert.Contains(Host.SoundsPlayed, c => c.name == "flap");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Obstical").Count(o => o.GetComponent<Obstical>().inGame));
		Assert.Equal(1.2f, Bird.rigidbody.mass, 3);
		Assert.Equal(0f, GameObject.Find("Mist").renderer.material.color.a);

		Fly(Cruise, () => Manager.SCORE >= 7000);
		Assert.True(GameObject.Find("Mist").renderer.material.color.a > 0);
		// The last flight keeps going until the game itself loads the end level.
		Fly(Cruise, () => Application.loadedLevelName == "FlyingBirdGameEND");
		Assert.Equal(15, Inventory.objectiveNo);
		Assert.Equal(new[] { "wasteland_snailCamp_Beta", "FlyingBirdGameTutorial", "FlyingBirdGameEND" }, Host.LoadedLevels);

		// The end level's table asks for the new high score's name and handle.
		Host.Step();
		Assert.Contains(Host.Drawn, r => r.text == "Enter Name and Twitter Handle");
		// Each Type targets a text field by index, 0 for the name and 1 for the handle, with a
		// step after each.
		Host.Type("Rowan", 0);
		Host.Step();
		Host.Type("@rowan", 1);
		Host.Step();
		Assert.True(Host.Click("Enter"));
		Assert.Equal(new[] { "8000", "Rowan", "@rowan" }, Host.Drawn.Take(3).Select(r => r.text));
		BalloonGameHighScore.HighScoreData table = BalloonGameHighScore.LoadHighScores("highscores.dat");
		// The new score goes first and the seeded rows shift down, so the lowest seeded entry
		// falls out.
		Assert.Equal(new[] { 8000, 25, 20, 15, 10 }, table.Score);
		Assert.Equal(7, table.Level[0]);
		Host.Click(new Vector2(500, 300));
		Assert.Equal("FlyingBirdGameTutorial", Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LandingEarlyRestartsTheGameAndLandingAfterTheFlightsDistanceEndsIt ()
	{
		StartAt("FlyingBirdGameTutorial");
		// With no input the bird lands early; the test expects the game to load itself again
		// without a high score, two loads in all.
		Assert.True(Host.StepUntil(() => Host.LoadedLevels.Count == 2));
		Assert.Equal("FlyingBirdGameTutorial", Application.loadedLevelName);
		Assert.False(BalloonGameHighScore.gotHighScore);

		flightSeconds = 5;
		Host.LoadLevel("FlyingBirdGameTutorial");
		Host.Run(4.1f);
		// Flying at height 5 until the bird is past the 5-second distance; the end level then
		// expects the score, or up to 500 more, as the one to check.
		Fly(5, () => Bird.GetComponent<Balloon>().distanceTravelled > 5.5f);
		int score = Manager.SCORE;
		Assert.True(Host.StepUntil(() => Application.loadedLevelName == "FlyingBirdGameEND"));
		Assert.True(BalloonGameHighScore.gotHighScore);
		Assert.InRange(BalloonGameHighScore.scoreToCheck, score, score + 500);
	}

	[Fact]
	public void SpaceTheMouseButtonOrThePadsAButtonFlaps ()
	{
		// Each pass rebuilds the level and flaps with one input: the mouse's first button, then
		// the pad's button 0.
		foreach (System.Action<bool> hold in new[] { Mouse, down => Host.SetKey(KeyCode.Joystick1Button0, down) })
		{
			StartAt("FlyingBirdGameTutorial");
			Host.Run(4.1f);
			float y = Bird.transform.position.y;
			hold(true);
			Host.Run(1);
			hold(false);
			Assert.Null(GameObject.Find("Hand"));
			// One second of holding should raise the bird by between 1 and 3 units.
			Assert.InRange(Bird.transform.position.y, y + 1, y + 3);
			Assert.Equal("FlyingButtonHit", GameObject.Find("Birdy").GetComponent<PackedSprite>().CurrentAnimationName);
		}
	}

	[Fact]
	public void AHitFlashesTheBirdRedAndTheCloudComesBackWholeOnItsNextPass ()
	{
		StartAt("FlyingBirdGameTutorial");
		GameObject cloud = GameObject.Find("Obstical1");
		Material ku = GameObject.Find("BirdyKu").renderer.material;
		Host.Run(4.1f);
		// A hit shows as Obstical1's renderer switching off.
		Fly(Cruise, () => !cloud.renderer.enabled);
		Assert.False(cloud.collider.enabled);
		Assert.Equal(Color.red, ku.color);
		Assert.Equal("Lightning", GameObject.Find("Lightning").GetComponent<PackedSprite>().CurrentAnimationName);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "ouch");
		float hit = Time.time;
		// By 0.3 seconds after the hit, the red flash has gone back to gray.
		Fly(Cruise, () => Time.time > hit + 0.3f);
		Assert.Equal(Color.gray, ku.color);
		// Flying on until the cloud, which started at x 12, is at positive x again, that is on its
		// next pass.
		Fly(Cruise, () => cloud.transform.position.x > 0);
		Assert.True(cloud.renderer.enabled && cloud.collider.enabled);
	}

	[Fact]
	public void GameOverStopsTheScoreAndSpaceLoadsTheFirstLevelOfTheBuild ()
	{
		StartAt("FlyingBirdGameTutorial");
		Host.Run(4.1f);
		// The mouse instead of Space here; the flight stops at a score of 300, and GameOver is
		// added in mid-game.
		Fly(5, () => Manager.SCORE >= 300, Mouse);
		new GameObject("GameOver").AddComponent<GameOver>();
		Fly(5, () => Time.time > 12, Mouse);
		Assert.Equal(300, Manager.SCORE);
		Assert.Contains(Host.Drawn, r => r.text == "Game Over. Score : 300");
		Assert.True(BalloonGameHighScore.gotHighScore);
		// Space is expected to load the game level again, giving two loads of it in all.
		Host.Press(KeyCode.Space);
		Assert.Equal(new[] { "FlyingBirdGameTutorial", "FlyingBirdGameTutorial" }, Host.LoadedLevels);
	}

	static BalloonGameHighScore SeededTable ()
	{
		// Initialize fills the seeded rows the later tests count on, headed by 25, 20, 15 and 10.
		BalloonGameHighScore table = new BalloonGameHighScore();
		table.Initialize();
		return table;
	}

	[Fact]
	public void TheTableTakesANewScoreOnlyWithBothANameAndAHandle ()
	{
		// A score of 1200 at level 2 is checked first, so the end level opens asking for it.
		SeededTable().CheckHighScore(1200, 2);
		StartAt("FlyingBirdGameEND");
		Host.Step();
		Host.Click("Enter");
		Assert.Contains(Host.Drawn, r => r.text == "Enter Name and Twitter Handle");
		Host.Type("Sam", 0);
		Host.Step();
		Host.Click("Enter");
		Assert.Contains(Host.Drawn, r => r.text == "Enter Twitter Handle");
		// Typing an empty string clears the name again, leaving only the handle.
		Host.Type("", 0);
		Host.Step();
		Host.Type("@sam", 1);
		Host.Step();
		Host.Click("Enter");
		Assert.Contains(Host.Drawn, r => r.text == "Enter Player Name");
		Assert.Equal(25, BalloonGameHighScore.LoadHighScores("highscores.dat").Score[0]);

		Host.Type("Sam", 0);
		Host.Step();
		Host.Click("Enter");
		Assert.Equal(new[] { "1200", "Sam", "@sam" }, Host.Drawn.Take(3).Select(r => r.text));
		Assert.Equal(3, BalloonGameHighScore.LoadHighScores("highscores.dat").Level[0]);
		Assert.Equal(new[] { "FlyingBirdGameEND" }, Host.LoadedLevels);
	}

	[Fact]
	public void ANewScoreGoesBelowEqualScoresAndAScoreThatBeatsNoneIsNotAskedFor ()
	{
		BalloonGameHighScore table = SeededTable();
		// A score of 5 beats none of the seeded rows, so no entry is asked for.
		table.CheckHighScore(5, 0);
		Assert.False(BalloonGameHighScore.gotHighScore);
		StartAt("FlyingBirdGameEND");
		Host.Step();
		Assert.DoesNotContain(Host.Drawn, r => r.kind == "textfield");
		Assert.Equal(new[] { "25", "Avery", "Avery", "20", "Blake", "Blake" }, Host.Drawn.Take(6).Select(r => r.text));
		// Three records per row put index 13 on the fifth row's name.
		Assert.Equal("Emery", Host.Drawn[13].text);

		// 20 equals the second row's score, so it goes below it; 4 is below every row and is not
		// kept.
		table.SaveHighScore(20, 3, "Quinn", "@quinn");
		table.SaveHighScore(4, 0, "Low", "@low");
		BalloonGameHighScore.HighScoreData data = BalloonGameHighScore.LoadHighScores("highscores.dat");
		Assert.Equal(new[] { 25, 20, 20, 15, 10 }, data.Score);
		Assert.Equal(new[] { "Avery", "Blake", "Quinn", "Casey", "Drew" }, data.PlayerName);
		Assert.Equal(4, data.Level[2]);
	}

	[Fact]
	public void APressAsTheHandsTimerEndsTheCountdownKeepsTheScoreAtOneHundredASecond ()
	{
		StartAt("FlyingBirdGameTutorial");
		Host.Run(13.1f);
		Assert.Null(GameObject.Find("Hand"));
		Fly(Cruise, () => Time.time > 16.05f);
		Assert.Equal(400, Manager.SCORE);
	}

	[Fact]
	public void AHighScoreSavesIntoAShortFile ()
	{
		// The file is emptied first; saving then fills the rows it lacks with 0.
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.dataPath, "highscores.dat"), new byte[0]);
		new BalloonGameHighScore().SaveHighScore(30, 1, "Sam", "@sam");
		BalloonGameHighScore.HighScoreData data = BalloonGameHighScore.LoadHighScores("highscores.dat");
		Assert.Equal(new[] { 30, 0, 0, 0, 0 }, data.Score);
		Assert.Equal("Sam", data.PlayerName[0]);
	}

	[Fact]
	public void ACloudThatComesRoundAgainKeepsOneSparkLoop ()
	{
		GameObject cloud = new GameObject("Cloud");
		cloud.SetActive(false);
		cloud.AddComponent<MeshRenderer>();
		cloud.AddComponent<BoxCollider>();
		PackedSprite sprite = Sprite(cloud, "Clouds");
		cloud.AddComponent<Obstical>().inGame = true;
		cloud.GetComponent<Obstical>().Speed = 5.4f;
		cloud.SetActive(true);
		// A fixed seed and a minute of running make the 500 sampled frames repeatable.
		Host.SeedRandom(3);
		Host.Run(60);
		int busy = 0;
		for (int frame = 0; frame < 500; frame++) { Host.Step(); if (sprite.IsAnimating) busy++; }
		// The spark animation must play at some point, but on no more than 150 of the 500 frames.
		Assert.InRange(busy, 1, 150);
	}
}
