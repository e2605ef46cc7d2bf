/*
 * Drives the front-end screens, the pause panel's item icons and the Android start screen by
 * putting each script on a bare object and feeding it time, taps and drags through the host.
 * Host.Reset starts a second scene within one test. Drag holds the mouse over several frames, so
 * the scripts see a press, a move and a release. The Android test points the downloader's static
 * fields at a folder under the test data and puts them back in finally, because other tests share
 * them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J36: the first front end (002_part), and J1: the Android start screen.
public class FrontEndTests : HostTest
{
	[Fact]
	public void IntroLoadsTitleScreenWhenItsFadeEndsOrAtOnceOnAClick ()
	{
		GameObject screen = new GameObject("intro");
		screen.AddComponent<AudioSource>().clip = new AudioClip("titleSound", 3);
		screen.AddComponent<intro>();
		// Between 11 and 12.5 seconds the intro's fade ends and the title screen loads.
		Host.Run(11);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(1.5f);
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);

		Host.Reset();
		new GameObject("intro").AddComponent<AudioSource>().gameObject.AddComponent<intro>();
		Host.Step();
		// A click one step after the intro wakes loads the title screen at once.
		Host.Click(new Vector2(500, 300));
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);
	}

	static GameObject TitleScreen ()
	{
		GameObject screen = new GameObject("titleScreen");
		screen.AddComponent<AudioSource>();
		screen.AddComponent<titleScreen>();
		return screen;
	}

	[Fact]
	public void TitleScreenOffersStartAndTutorialAfterItsFadeOrATap ()
	{
		TitleScreen();
		Host.Run(11);
		Assert.Null(Host.Find("Start"));
		Host.Run(1);
		Assert.NotNull(Host.Find("Tutorial"));
		// Clearing first lets Single see only the event recorded by the Tutorial button.
		Lumos.ClearRecorded();
		Host.Click("Tutorial");
		Assert.Equal("Did Tutorial", Lumos.Recorded.Single().name);
		Assert.Empty(Host.LoadedLevels);
		Host.Click("Start");
		Assert.Equal(new[] { "start 1" }, Host.LoadedLevels);

		Host.Reset();
		TitleScreen();
		Host.Step();
		// A tap in a corner brings up the buttons before the fade ends.
		Host.Click(new Vector2(10, 10));
		Assert.NotNull(Host.Find("Start"));
	}

	[Fact]
	public void TutorialSlidesToTheNextPageOnEachTapAndReturnsAfterTheLast ()
	{
		Tutorial tutorial = new GameObject("tutorial").AddComponent<Tutorial>();
		tutorial.tutImage1 = new Texture2D(4, 4) { name = "page1" };
		tutorial.tutImage2 = new Texture2D(4, 4) { name = "page2" };
		tutorial.tutImage3 = new Texture2D(4, 4) { name = "page3" };
		Host.Step();
		for (int page = 1; page <= 2; page++)
		{
			Host.Click(new Vector2(500, 300));
			Host.Run(0.6f);
			// After 0.6 seconds the slide has settled, and the page in view is the one drawn at x
			// 0.
			GUIRecord shown = Host.Drawn.Single(r => r.rect.x == 0);
			Assert.Equal("page" + (page + 1), shown.texture.name);
		}
		Assert.Empty(Host.LoadedLevels);
		Host.Click(new Vector2(500, 300));
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);
	}

	[Fact]
	public void EndCreditsReturnToTheTitleScreenOnATapOnceTheyRoll ()
	{
		new GameObject("credits").AddComponent<EndCredits>();
		Host.Step();
		Host.Click(new Vector2(500, 300));
		Assert.Empty(Host.LoadedLevels);
		Host.Run(12.5f);
		Host.Click(new Vector2(500, 300));
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);
	}

	// A mouse held down at one screen point for some frames and let go at another.
	static void Drag (Vector2 from, Vector2 to)
	{
		Host.SetMousePosition(from);
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMousePosition(to);
		Host.Step(6);
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	[Fact]
	public void TheOpenedPausePanelsItemIconDraggedAndDroppedGoesBackHome ()
	{
		GameObject panel = new GameObject("PauseContainer"), sword = new GameObject("sword");
		panel.SetActive(false);
		sword.SetActive(false);
		panel.AddComponent<PauseContainer>().buttonWidth = 80;
		panel.GetComponent<PauseContainer>().buttonHeight = 100;
		itemButton icon = sword.AddComponent<itemButton>();
		icon.buttonTexture = new Texture2D(64, 64) { name = "sword" };
		icon.buttonX = icon.buttonY = 150;
		icon.buttonWidth = icon.buttonHeight = 64;
		panel.SetActive(true);
		sword.SetActive(true);
		Host.Step();
		// A drag from the left edge to x 800 opens the panel.
		Drag(new Vector2(10, 384), new Vector2(800, 384));
		Host.Run(1);
		// 182 is the icon's centre, 150 + 64 / 2; 586 is that centre counted up from the screen's
		// bottom, the same flip the sliding test does with Screen.height.
		Drag(new Vector2(182, 586), new Vector2(400, 300));
		Assert.Equal(new Rect(150, 150, 64, 64), Host.Drawn.Single(r => r.texture == icon.buttonTexture).rect);
	}

	// The sword's icon in the pause panel, with its popup's title.
	static itemButton SwordIcon ()
	{
		itemButton icon = new GameObject("sword").AddComponent<itemButton>();
		icon.buttonTexture = new Texture2D(64, 64) { name = "sword" };
		icon.buttonX = icon.buttonY = 150;
		icon.buttonWidth = icon.buttonHeight = 64;
		icon.headerText = "Sword";
		icon.headerStyle = icon.bodyStyle = new GUIStyle();
		return icon;
	}

	static bool PopUp () { return Host.Drawn.Any(r => r.text == "Sword"); }

	[Fact]
	public void EachShortTapOnAnItemIconTogglesItsPopUp ()
	{
		SwordIcon();
		Host.Step();
		for (int tap = 1; tap <= 3; tap++)
		{
			Host.SetMousePosition(new Vector2(182, 586));
			Host.SetMouseButton(0, true);
			// Three held frames make a short tap; odd taps open the popup and even ones close it.
			Host.Step(3);
			Host.SetMouseButton(0, false);
			Host.Step(2);
			Assert.Equal(tap % 2 == 1, PopUp());
		}
	}

	[Fact]
	public void AnItemIconTakesTheClickWhereThePanelSlidingOpenDrawsIt ()
	{
		GameObject panel = new GameObject("PauseContainer");
		panel.SetActive(false);
		panel.AddComponent<PauseContainer>().buttonWidth = 80;
		panel.SetActive(true);
		itemButton icon = SwordIcon();
		Host.Step();
		Drag(new Vector2(10, 384), new Vector2(800, 384));
		Host.Step(5);
		Rect drawn = Host.Drawn.Single(r => r.texture == icon.buttonTexture).rect;
		// Five steps after opening, the panel is still sliding, so the icon is drawn left of its
		// home x of 150.
		Assert.True(drawn.x < 100);
		// The GUI rect's y counts down from the top, so the click converts it with Screen.height.
		Host.Click(new Vector2(drawn.center.x, Screen.height - drawn.center.y));
		Assert.True(PopUp());
	}

	[Fact]
	public void AndroidStartScreenDownloadsOrOpensTheExpansionFileThenLoadsTheMenu ()
	{
		string folder = Path.Combine(dataDir, "obb");
		Directory.CreateDirectory(folder);
		// The screen first runs as if it were off Android; the flag is then switched on.
		GooglePlayDownloader.OnAndroidDevice = false;
		GooglePlayDownloader.ExpansionFolder = folder;
		try
		{
			new GameObject("boot").AddComponent<DownloadObbExample>();
			Host.Step(2);
			Assert.Contains(Host.Drawn, r => r.text == "Use GooglePlayDownloader only on Android device!");

			GooglePlayDownloader.OnAndroidDevice = true;
			Host.Step();
			Assert.Contains(Host.Drawn, r => r.text != null && r.text.StartsWith("The game needs to download 300MB"));
			// Counting fetch requests shows that the button asks for exactly one download.
			int asked = GooglePlayDownloader.FetchRequests;
			Host.Click("Start Download");
			Assert.Equal(asked + 1, GooglePlayDownloader.FetchRequests);
			Host.Run(2);
			Assert.Empty(Host.LoadedLevels);

			// An expansion file appearing in the folder makes the screen load the menu within a
			// second.
			File.WriteAllText(Path.Combine(folder, "main.1.com.game.obb"), "expansion");
			Host.Run(1);
			Assert.Equal(new[] { "StartMenu" }, Host.LoadedLevels);
		}
		finally
		{
			// Static settings are restored so they do not leak into other tests.
			GooglePlayDownloader.OnAndroidDevice = false;
			GooglePlayDownloader.ExpansionFolder = null;
		}
	}
}
