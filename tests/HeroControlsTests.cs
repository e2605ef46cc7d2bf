/*
 * Exercises the hero's input handling through simulated mouse, touch and controller input. Each
 * test builds a HeroWorld, drives the Host input setters with frame steps, and checks where the
 * hero ends up, which action or animation he is in, and effects in the scene such as spores or the
 * ball leaving the hero. Mushroom builds an Interactive whose activation shows up in its child
 * particle system's emission rate, which starts at 1 and is checked against 512. Drag holds Fire1
 * and mouse button 0 while moving the pointer in 0.02 s steps, so the drag's duration alone
 * decides whether it is fast or slow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J7: the hero's controls. The target (tagged theTarget) reads the mouse, touches and pad, and
// tells the hero what to do.
public class HeroControlsTests : HostTest
{
	static void Near (Vector3 expected, Vector3 actual, float within)
	{
		// The failure message shows both positions.
		Assert.True(Vector3.Distance(expected, actual) <= within, "expected about " + expected + ", was " + actual);
	}

	static GameObject Mushroom (Vector3 at)
	{
		GameObject mushroom = new GameObject("Mushroom");
		mushroom.tag = "Interactive";
		mushroom.transform.position = at;
		mushroom.AddComponent<BoxCollider>();
		mushroom.AddComponent<Mushroom>();
		GameObject spores = new GameObject("Particle System");
		spores.transform.parent = mushroom.transform;
		spores.transform.localPosition = Vector3.zero;
		spores.AddComponent<ParticleSystem>().emissionRate = 1;
		// Returns the spores child, not the mushroom; callers reach the mushroom through its
		// parent.
		return spores;
	}

	[Fact]
	public void AClickWalksTheHeroThereFire2RollsAndAClickOnAnInteractiveActivatesIt ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		ParticleSystem spores = Mushroom(new Vector3(-8, 5, 0)).GetComponent<ParticleSystem>();

		HeroWorld.Click(new Vector3(4, 2, 0));
		// The walk target is expected to play Appear right after the click, before any Run.
		Assert.Equal("Appear", w.walkTarget.GetComponent<PackedSprite>().CurrentAnimationName);
		Host.Run(1.5f);
		Near(new Vector3(4, 2, 0), w.hero.transform.position, 0.5f);
		Assert.Equal(Hero.Action.Idle, w.heroScript.currentAction);

		Host.SetMousePosition(HeroWorld.ScreenPoint(new Vector3(-4, 2, 0)));
		// Fire2 with the mouse left of the hero starts RollLeft at once, and after a second the
		// hero is near the mouse's x of -4.
		Host.PressButton("Fire2");
		Assert.Equal("RollLeft", w.sprite.GetComponent<SuperSprite>().CurrentAnimationName);
		Host.Run(1);
		Assert.InRange(w.hero.transform.position.x, -4.5f, -3.5f);
		Assert.Contains(Host.SoundsPlayed, s => s.name == "roll");

		// Holding a press on the mushroom for a second walks the hero to it and activates it. The
		// emission rate becomes 512, and he stops 4 to 4.5 units away.
		HeroWorld.Press(spores.transform.parent.position, true);
		Host.Run(1);
		HeroWorld.Press(spores.transform.parent.position, false);
		Assert.Equal(512, spores.emissionRate);
		Assert.InRange(Vector3.Distance(spores.transform.parent.position, w.hero.transform.position), 4, 4.5f);

		// A click from afar does as the hold: the hero walks to the interactive, or the exit, and
		// uses it.
		Host.Step();
		// The hero first walks away to (2, -2), so the following click on the mushroom is made
		// from afar.
		HeroWorld.Click(new Vector3(2, -2, 0));
		Host.Run(2);
		HeroWorld.Click(spores.transform.parent.position);
		Host.Run(1.5f);
		Assert.Equal(512, spores.emissionRate);
		// Clicking this exit is expected to add a FadeInOut to it once the hero arrives.
		LevelLoader exit = PlayableLevel.Exit(new Vector3(6, -3, 0), "village_residential_Beta", LevelLoader.ScreenStartPosition.West);
		HeroWorld.Click(exit.transform.position);
		Host.Run(2.5f);
		Assert.NotNull(exit.GetComponent<FadeInOut>());
		HeroLevel.NoErrors();
	}

	[Fact]
	public void NoRollWithoutTheSwordNoWalkFromThePauseTabAndNoControlInACutscene ()
	{
		// No sword is given, so Fire2 must leave the hero at the origin.
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		Host.SetMousePosition(HeroWorld.ScreenPoint(new Vector3(4, 0, 0)));
		Host.PressButton("Fire2");
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, w.hero.transform.position);

		// A click at x 30, halfway down the screen, lands on the pause tab and must not move the
		// hero.
		Host.Click(new Vector2(30, Screen.height / 2));
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, w.hero.transform.position);

		// With Hero.heroIsActive cleared, a click does not move the hero. Setting it back lets the
		// same click walk him to (3, 3).
		Hero.heroIsActive = false;
		HeroWorld.Click(new Vector3(3, 3, 0));
		Host.Run(0.5f);
		Assert.Equal(Vector3.zero, w.hero.transform.position);
		Hero.heroIsActive = true;
		HeroWorld.Click(new Vector3(3, 3, 0));
		Host.Run(1);
		Near(new Vector3(3, 3, 0), w.hero.transform.position, 0.5f);
	}

	// A left-button drag between two screen points over the given time.
	static void Drag (Vector2 from, Vector2 to, float seconds)
	{
		Host.SetMousePosition(from);
		Host.SetButton("Fire1", true);
		Host.SetMouseButton(0, true);
		Host.Step();
		// Moves the pointer in proportion to time every 0.02 s, giving about 24 intermediate
		// frames for 0.5 s and about 4 for 0.1 s.
		for (float t = 0.02f; t < seconds; t += 0.02f)
		{
			Host.SetMousePosition(from + (to - from) * (t / seconds));
			Host.Step();
		}
		Host.SetMousePosition(to);
		Host.SetButton("Fire1", false);
		Host.SetMouseButton(0, false);
		// Two frames after release give the input code time to act on the ended drag.
		Host.Step(2);
	}

	[Fact]
	public void AFastLongDragIsAHurleySwipeAndASlowOrShortOneIsAWalk ()
	{
		Inventory.hasHurley = true;
		GameObject ball;
		HeroWorld w = HeroLevel.WithBall(out ball);
		Vector2 at = new Vector2(512, 384);

		// 250 px over 0.5 s is slow, so the ball stays held and the hero walks right past x 1. 150
		// px over 0.1 s is short, so there is no shot either. 250 px upward over 0.2 s releases
		// the ball, which half a second later is more than 3 units above the hero.
		Drag(at, at + new Vector2(250, 0), 0.5f);
		Assert.NotNull(ball.transform.parent);
		Assert.True(w.hero.transform.position.x > 1);
		Drag(at, at + new Vector2(150, 0), 0.1f);
		Assert.NotNull(ball.transform.parent);
		Drag(at, at + new Vector2(0, 250), 0.2f);
		Assert.Null(ball.transform.parent);
		Host.Run(0.5f);
		Assert.True(ball.transform.position.y - w.hero.transform.position.y > 3);
		Assert.Equal(Hero.Item.Hurley, w.heroScript.currentItem);
	}

	[Fact]
	public void ATapWalksADoubleTapRollsAndAFastSwipeShoots ()
	{
		Inventory.hasSword = Inventory.hasHurley = true;
		GameObject ball;
		HeroWorld w = HeroLevel.WithBall(out ball);
		Input.multiTouchEnabled = true;
		Vector3 there = new Vector3(3, 3, 0), back = new Vector3(-3, 3, 0);

		// A tap is finger id 1 going Began then Ended on separate frames. SetTouches with no
		// arguments then clears all touches before the walk is timed.
		HeroLevel.Finger(there, TouchPhase.Began, 1);
		Host.Step();
		HeroLevel.Finger(there, TouchPhase.Ended, 1);
		Host.Step();
		Host.SetTouches();
		Host.Run(1);
		Near(there, w.hero.transform.position, 0.5f);

		HeroLevel.Finger(back, TouchPhase.Began, 1);
		Host.Step();
		HeroLevel.Finger(back, TouchPhase.Ended, 1);
		Host.Step();
		// A second tap with finger id 2 right after the first counts as a double tap, and the roll
		// starts on that frame.
		HeroLevel.Finger(back, TouchPhase.Began, 2);
		Host.Step();
		Assert.Equal(Hero.Action.Roll, w.heroScript.currentAction);
		HeroLevel.Finger(back, TouchPhase.Ended, 2);
		Host.Step();
		Host.SetTouches();
		Host.Run(1);
		Assert.True(w.hero.transform.position.x < -4);

		HeroLevel.Finger(back, TouchPhase.Began, 1);
		Host.Step();
		// Moving the finger 4 units down in one frame is a fast swipe: the ball leaves the hero,
		// and he faces South.
		HeroLevel.Finger(back + new Vector3(0, -4, 0), TouchPhase.Moved, 1);
		Host.Step();
		HeroLevel.Finger(back + new Vector3(0, -4, 0), TouchPhase.Ended, 1);
		Host.Step(2);
		Assert.Null(ball.transform.parent);
		Assert.Equal(Hero.Direction.South, w.heroScript.CurrentDirection);
	}

	[Fact]
	public void ThePadStickWalksTheRightStickShootsAndFire3ActivatesTheNearestInteractive ()
	{
		Inventory.hasSword = Inventory.hasHurley = true;
		GameObject ball;
		HeroWorld w = HeroLevel.WithBall(out ball);
		ParticleSystem near = Mushroom(new Vector3(5, 2, 0)).GetComponent<ParticleSystem>(), far = Mushroom(new Vector3(-5, 0, 0)).GetComponent<ParticleSystem>();
		Host.SetJoysticks("Controller");

		// Half a second of full Horizontal, then release, leaves the hero between x 2.5 and 4.
		Host.SetAxis("Horizontal", 1);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal", 0);
		Host.Run(0.5f);
		Assert.InRange(w.hero.transform.position.x, 2.5f, 4);

		// Fire3 activates only the nearer mushroom at (5, 2), leaving the one at (-5, 0) at rate
		// 1.
		Host.PressButton("Fire3");
		Host.Run(0.5f);
		Assert.Equal(512, near.emissionRate);
		Assert.Equal(1, far.emissionRate);

		// One frame of VerticalR -1 shoots the ball downward, so 0.3 s later it is more than 1
		// unit below the hero.
		Host.SetAxis("VerticalR", -1);
		Host.Step();
		Host.SetAxis("VerticalR", 0);
		Host.Run(0.3f);
		Assert.True(ball.transform.position.y < w.hero.transform.position.y - 1);
	}

	[Fact]
	public void ThePadsNextMovableWithNoOtherInViewKeepsTheRockHeldAtTheScreensEdge ()
	{
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		// One rock is near the hero at y 1, and the other is far off at y 30.
		foreach (float y in new[] { 1, 30 })
		{
			GameObject rock = new GameObject("Rock") { tag = "Movable" };
			rock.transform.position = new Vector3(2, y, 0);
			rock.AddComponent<BoxCollider>();
			rock.AddComponent<MeshRenderer>();
			rock.AddComponent<MovableObject>();
		}
		Host.SetJoysticks("Controller");
		// Trigger -1 makes the target hold a movable, read from activeMovableObject. Two seconds
		// of Horizontal 1 then carry it past x 6.6.
		Host.SetAxis("Trigger", -1);
		Host.Step();
		GameObject held = w.targetScript.activeMovableObject;
		Host.SetAxis("Horizontal", 1);
		Host.Run(2);
		Host.SetAxis("Horizontal", 0);
		Assert.True(held.transform.position.x > 6.6f);
		// With the other rock far away, NextMoveableObject must keep the same rock held.
		Host.PressButton("NextMoveableObject");
		Assert.Same(held, w.targetScript.activeMovableObject);
		HeroLevel.NoErrors();
	}
}
