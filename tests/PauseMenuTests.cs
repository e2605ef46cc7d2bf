/*
 * Tests of the in-level pause menu. Each test builds the menu with Menu(), drives it through
 * Host's simulated clicks, key presses and frame steps, then reads back what was drawn from
 * Host.Drawn, along with the static flags IsPaused.isPaused and Inventory.isMenuOpen. Inventory
 * fields set before Menu() decide which item buttons, counts and objective text the menu shows.
 * The volume test also checks that VolumeTagger and stereoMixer scale their AudioSources by the
 * slider values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J14: the pause menu that slides in from the left of every level, and the volume settings the
// level's sounds follow.
public class PauseMenuTests : HostTest
{
	static Texture2D Icon (string name) { return new Texture2D(64, 64) { name = name }; }

	// The pause menu as a level holds it, with the sizes and pictures its inspector gives it.
	static pauseMenu Menu ()
	{
		// The holder stays inactive while the fields are assigned, so the component wakes with
		// them already set; the Step afterwards runs its first frame.
		GameObject holder = new GameObject("PauseMenu");
		holder.tag = "PauseMenu";
		holder.SetActive(false);
		pauseMenu menu = holder.AddComponent<pauseMenu>();
		menu.pauseSkin = new GUISkin();
		menu.pauseControllerSkin = new GUISkin();
		menu.headerStyle = new GUIStyle();
		menu.bodyStyle = new GUIStyle();
		menu.sliderRect = new Rect(0, 0, 64, 128);
		menu.volRect = new Rect(0, 0, 200, 400);
		menu.SFXPos = new Rect(60, 100, 40, 300);
		menu.MusicPos = new Rect(140, 100, 40, 300);
		menu.sliderButtonOpener = Icon("tab");
		menu.sliderButton = Icon("open tab");
		menu.controllerImage = Icon("controls");
		menu.argatIcon = Icon("argat");
		menu.swordIcon = Icon("sword");
		menu.hurleyIcon = Icon("hurley");
		menu.questionMarkIcon = Icon("?");
		menu.fairyRingIcon = Icon("faery rings");
		menu.oghamIcon = Icon("ogham");
		menu.Cake = Icon("cake");
		menu.CakePos = new Rect(0, 0, 80, 80);
		holder.SetActive(true);
		Host.Step();
		return menu;
	}

	/// <summary>
	/// Both the closed "tab" and the "open tab" textures end in "tab", so this finds whichever is
	/// drawn, and Single requires exactly one of them. GUI rects measure y from the top of the
	/// screen while Host.Click takes screen coordinates from the bottom, so y is flipped: a tab
	/// centred at GUI y 100 on a 600-high screen is clicked at y 500.
	/// </summary>
	static void ClickTab ()
	{
		GUIRecord tab = Host.Drawn.Single(r => r.texture != null && r.texture.name.EndsWith("tab"));
		Host.Click(new Vector2(tab.rect.center.x, Screen.height - tab.rect.center.y));
	}

	/// <summary>
	/// Collects every drawn label's text from the current frame, so each call reflects only what
	/// the last step drew.
	/// </summary>
	static string[] Texts () { return Host.Drawn.Where(r => r.text != null).Select(r => r.text).ToArray(); }

	[Fact]
	public void TheTabPausesAndSlidesInTheOwnedItemsTheirDescriptionsTheCountsAndTheObjective ()
	{
		// The test sets no hurley flag, and the button check below expects no hurley button.
		Inventory.hasSword = Inventory.hasArgat = Inventory.hasCake = true;
		Inventory.faeryFound = 3;
		Inventory.oghamsFound = 2;
		Inventory.objectiveNo = 5;
		Menu();
		Assert.False(IsPaused.isPaused);
		ClickTab();
		Assert.True(IsPaused.isPaused && Inventory.isMenuOpen);
		// Runs three seconds so the menu has finished sliding in before anything drawn is checked.
		Host.Run(3);
		// The button pictures come out in draw order, so this also fixes the order of the items in
		// the menu.
		Assert.Equal(new[] { "argat", "sword", "?", "faery rings", "ogham", "cake" },
			Host.Drawn.Where(r => r.kind == "button" && r.texture != null).Select(r => r.texture.name));
		// The first slider is expected close to SFXPos's x of 60, which shows the panel has
		// reached its final place.
		Assert.InRange(Host.Drawn.First(r => r.kind == "slider").rect.x, 57, 60);
		Assert.Contains("3/ 9", Texts());
		Assert.Contains("2/ 8", Texts());
		Assert.Contains("Hit every training dummy.", Texts());

		// Host.Click with a name clicks the drawn element carrying that text or picture, here the
		// sword button that brings up its name and description.
		Host.Click("sword");
		Assert.Contains("Sword", Texts());
		Assert.Contains("Strike enemies up close.", Texts());
		Host.Click("cake");
		Assert.Contains("A gift worth carrying.", Texts());

		ClickTab();
		Assert.False(IsPaused.isPaused || Inventory.isMenuOpen);
		Host.Run(3);
		// After closing and waiting, no buttons at all may be drawn, not just no item buttons.
		Assert.DoesNotContain(Host.Drawn, r => r.kind == "button");
	}

	[Fact]
	public void ShowControlsPausesUntilAnyKeyAndEscapeOrThePadsStartOpensAndCloses ()
	{
		Menu();
		Host.PressButton("ShowControls");
		Assert.True(IsPaused.isPaused);
		Assert.Contains(Host.Drawn, r => r.texture != null && r.texture.name == "controls");
		// Any key dismisses the controls picture, not only Escape.
		Host.Press(KeyCode.Space);
		Assert.False(IsPaused.isPaused);
		Assert.DoesNotContain(Host.Drawn, r => r.texture != null && r.texture.name == "controls");

		Host.Press(KeyCode.Escape);
		Assert.True(IsPaused.isPaused && Inventory.isMenuOpen);
		// Joystick1Button7 toggles the same menu that Escape opens. The second press below pauses
		// again without reopening through Escape, and Escape then closes it.
		Host.Press(KeyCode.Joystick1Button7);
		Assert.False(IsPaused.isPaused || Inventory.isMenuOpen);
		Host.Press(KeyCode.Joystick1Button7);
		Assert.True(IsPaused.isPaused);
		Host.Press(KeyCode.Escape);
		Assert.False(IsPaused.isPaused);
		Host.PressButton("ShowControls");
		Assert.True(IsPaused.isPaused);
	}

	static AudioSource Sound (string name, float volume, Vector3 at)
	{
		GameObject holder = new GameObject(name);
		holder.transform.position = at;
		AudioSource source = holder.AddComponent<AudioSource>();
		source.volume = volume;
		source.clip = new AudioClip(name, 10);
		return source;
	}

	// Holds the mouse on a slider at a fraction of its height from the top.
	static void Slide (GUIRecord slider, float fromTop)
	{
		// The mouse is held for one step and released for the next, so the slider sees a press and
		// then a release. For a slider rect at y 100 with height 300 and fromTop 0.75, the GUI
		// point is y 325, clicked at Screen.height - 325.
		Host.SetMousePosition(new Vector2(slider.rect.center.x, Screen.height - (slider.rect.y + slider.rect.height * fromTop)));
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	[Fact]
	public void TheSlidersSetTheVolumesThatTaggedSoundsAndTheStereoMixerApply ()
	{
		// The tagged pair checks plain scaling; the radio and tune below check stereoMixer, which
		// mixes the radio against the music player depending on the hero's position.
		AudioSource waterfall = Sound("waterfall", 0.8f, Vector3.zero), music = Sound("music", 0.5f, Vector3.zero);
		waterfall.gameObject.AddComponent<VolumeTagger>().sType = VolumeTagger.SoundType.Sfx;
		music.gameObject.AddComponent<VolumeTagger>().sType = VolumeTagger.SoundType.Music;
		AudioSource radio = Sound("radio", 0, new Vector3(7, 0, 0)), tune = Sound("tune", 1, Vector3.zero);
		stereoMixer mixer = radio.gameObject.AddComponent<stereoMixer>();
		mixer.hero = new GameObject("Hero");
		mixer.musicPlayer = tune.gameObject;
		mixer.thisFullVol = 1;
		mixer.fullVolRange = 25;
		mixer.mixRange = 100;
		mixer.MusicPisMusic = true;
		Menu();
		ClickTab();
		Host.Run(3);
		GUIRecord[] sliders = Host.Drawn.Where(r => r.kind == "slider").ToArray();
		// sliders[0] is taken as sfx and sliders[1] as music. A point 0.75 of the way down gives
		// 0.25, and one halfway gives 0.5, as the next two asserts expect.
		Slide(sliders[0], 0.75f);
		Slide(sliders[1], 0.5f);

		Assert.Equal(0.25f, Inventory.sfxVolume, 2);
		Assert.Equal(0.5f, Inventory.musicVolume, 2);
		// Each tagged source is its own starting volume times its category's slider value: 0.8 ×
		// 0.25 = 0.2 for the waterfall and 0.5 × 0.5 = 0.25 for the music.
		Assert.Equal(0.2f, waterfall.volume, 2);
		Assert.Equal(0.25f, music.volume, 2);
		Assert.Equal(51 / 75f * 0.25f, radio.volume, 2);
		Assert.True(radio.isPlaying);
		Assert.Equal(24 / 75f * 0.5f, tune.volume, 2);

		// Moving the hero to (7, 3, 0) puts him 3 units from the radio. After one step, the radio
		// is expected at the full sfx volume and the tune silenced.
		mixer.hero.transform.position = new Vector3(7, 3, 0);
		Host.Step();
		Assert.Equal(0.25f, radio.volume, 2);
		Assert.Equal(0, tune.volume);
	}

	[Fact]
	public void IrishRelabelsTheMenuAndGivesTheObjectiveAndDescriptionsInIrish ()
	{
		Inventory.hasSword = true;
		Inventory.objectiveNo = 5;
		Menu();
		ClickTab();
		Host.Run(1);
		// Switching language goes through the Language button and then the Irish choice. "< Siar"
		// returns to the main panel, whose header, objective, language button and item names must
		// now be in Irish.
		Host.Click("Language");
		Host.Click("Irish");
		Assert.Equal(Language.Languages.Irish, Language.theLanguage);
		Host.Click("< Siar");
		Assert.Contains("Cuspóir", Texts());
		Assert.Contains("Buail gach bréagán traenála.", Texts());
		Assert.NotNull(Host.Find("Teanga"));
		Host.Click("sword");
		Assert.Contains("Claíomh", Texts());
	}
}
