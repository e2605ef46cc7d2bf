using System.Linq;
using UnityEngine;
using Xunit;

// J12: talking to a character. The hero activates it; its dialogue XML (an inspector's TextAsset)
// opens in the chosen language in the dialogue box (002/DialogueBox), which pages by drag,
// arrows, stick and buttons, and at the end runs the section's after-conversation action.
public class DialogueTests : HostTest
{
	const string Words = "<talk><English><s><l>Hello there.</l><l>Mind the cliff.</l><l>Off you go.</l></s><s><l>Back again?</l></s></English>"
		+ "<Irish><s><l>Dia duit.</l><l>Slan.</l></s><s><l>Aris?</l></s></Irish></talk>";

	HeroWorld world;
	DialogueBox box;

	// The level's dialogue system (tagged Dialogue: TextOutput, the page-turn sounds and the box)
	// and a character who talks, within the hero's reach.
	Interactions Level (string xml = Words)
	{
		Ku.NewGame();
		world = new HeroWorld(Vector3.zero);
		GameObject system = new GameObject("DialogueSystem");
		system.SetActive(false);
		system.tag = "Dialogue";
		system.AddComponent<AudioSource>();
		system.AddComponent<audioShuffler>().audioArray = new[] { HeroWorld.Clip("page") };
		system.AddComponent<TextOutput>();
		box = system.AddComponent<DialogueBox>();
		box.leftArrow = Ku.Texture("leftArrow");
		box.rightArrow = Ku.Texture("rightArrow");
		box.leftArrowPos = new Rect(20, 0, 64, 64);
		box.rightArrowPos = new Rect(940, 0, 64, 64);
		box.textX = 100;
		box.textY = 20;
		box.textWidth = 700;
		box.textHeight = 200;
		system.SetActive(true);

		GameObject cliff = new GameObject("Cliff");
		cliff.SetActive(false);
		cliff.tag = "Interactive";
		cliff.transform.position = new Vector3(3, 0, 0);
		cliff.AddComponent<BoxCollider>();
		cliff.AddComponent<Interact>().thingToDo = Interact.Interactions.StartTalking;
		Interactions talk = cliff.AddComponent<Interactions>();
		talk.XMLFile = new TextAsset(xml);
		talk.DoSomthingAfterConversation = new[] { "advanceXMLSection", null };
		talk.ObjectToTargetAfterConversation = new[] { cliff, null };
		cliff.SetActive(true);
		world.Wake();
		return talk;
	}

	// The page the box shows: the one line drawn on the screen.
	static string Page () { return Ku.Labels().Single(); }

	static void Talk (Interactions who)
	{
		Ku.Click(who.transform.position);
		Host.Run(1.6f);
	}

	[Fact]
	public void TalkingToCliffPagesThroughHisWordsAndTheEndAdvancesHim ()
	{
		Interactions cliff = Level();
		Talk(cliff);
		Assert.True(Inventory.isDialogueOpen);
		Assert.True(IsPaused.isPaused);
		Assert.Equal("Hello there.", Page());

		Ku.Click(new Vector3(-4, 0, 0));
		Assert.Equal(Vector3.zero, world.hero.transform.position);
		Host.PressButton("Fire3");
		Host.Run(1);
		Assert.Equal("Mind the cliff.", Page());
		Ku.ClickTexture("rightArrow");
		Host.Run(1);
		Assert.Equal("Off you go.", Page());
		Host.PressButton("Fire3");
		Host.Run(1);

		Assert.False(Inventory.isDialogueOpen);
		Assert.False(IsPaused.isPaused);
		Assert.Empty(Ku.Labels());
		Assert.Equal(1, cliff.dialogueCounter);
		Talk(cliff);
		Assert.Equal("Back again?", Page());
		Assert.Contains(Host.SoundsPlayed, c => c.name == "page");
		Assert.Empty(Ku.Errors());
	}

	[Fact]
	public void TheWordsComeInTheChosenLanguageAndASectionPastTheLastFallsBackOne ()
	{
		Host.LoadLevel("wasteland_snailCamp_Beta");
		Interactions cliff = Level();
		// In the snail camp, the end of the talk opens the gate, which brings out Gust's second dialogue.
		GameObject gate = new GameObject("SnailGate"), gust2 = new GameObject("GustSnailCamp2");
		gate.SetActive(false);
		gate.AddComponent<ChangeDialoguesTrigger>().GustSnailCamp2 = gust2;
		gate.SetActive(true);
		cliff.ObjectToTargetAfterConversation[0] = gate;
		cliff.DoSomthingAfterConversation[0] = "OpenSnailGate";
		Assert.False(gust2.activeSelf);
		Language.theLanguage = Language.Languages.Irish;
		Talk(cliff);
		Assert.Equal("Dia duit.", Page());
		Host.PressButton("Fire3");
		Host.Run(1);
		Assert.Equal("Slan.", Page());
		Host.PressButton("Fire3");
		Host.Run(1);
		Assert.True(gust2.activeSelf);

		cliff.SetXMLSection(2);
		Talk(cliff);
		Assert.Equal("Aris?", Page());
	}

	// A drag on the text from one screen x to another, with the button held for the given time.
	static void Drag (float fromX, float toX, float seconds)
	{
		Host.SetMousePosition(new Vector2(fromX, 150));
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMousePosition(new Vector2((fromX + toX) / 2, 150));
		Host.Run(seconds);
		Host.SetMousePosition(new Vector2(toX, 150));
		Host.SetMouseButton(0, false);
		Host.Step();
		Host.Run(1);
	}

	[Fact]
	public void AQuickDragTurnsThePageASlowOneSpringsBackAndOnTheLastPageATapAboveClosesIt ()
	{
		Talk(Level());
		Drag(600, 400, 0.1f);
		Assert.Equal("Mind the cliff.", Page());
		Drag(600, 300, 0.6f);
		Assert.Equal("Mind the cliff.", Page());
		Drag(300, 500, 0.1f);
		Assert.Equal("Hello there.", Page());
		Drag(600, 400, 0.1f);
		Drag(600, 400, 0.1f);
		Assert.Equal("Off you go.", Page());

		Host.Click(new Vector2(500, 600));
		Host.Run(1);
		Assert.False(Inventory.isDialogueOpen);
		Assert.Empty(Ku.Labels());
	}

	[Fact]
	public void TheStickTurnsOnePagePerPushAndButtonThreeOrTheLeftArrowGoesBackToTheFirst ()
	{
		Talk(Level());
		Host.SetAxis("Horizontal", 1);
		Host.Run(1.2f);
		Assert.Equal("Mind the cliff.", Page());
		Host.SetAxis("Horizontal", 0);
		Host.Step();
		Host.SetAxis("Horizontal", 1);
		Host.Run(1.2f);
		Host.SetAxis("Horizontal", 0);
		Assert.Equal("Off you go.", Page());

		Host.Press(KeyCode.JoystickButton3);
		Host.Run(1);
		Assert.Equal("Mind the cliff.", Page());
		Ku.ClickTexture("leftArrow");
		Host.Run(1);
		Assert.Equal("Hello there.", Page());
		Host.Press(KeyCode.JoystickButton3);
		Host.SetAxis("Horizontal", -1);
		Host.Run(1);
		Assert.Equal("Hello there.", Page());
		Assert.True(Inventory.isDialogueOpen);
	}
}
