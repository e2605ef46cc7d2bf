/*
 * Each test starts through Level, which seeds the random numbers, starts a new game, builds the
 * hero's world and keeps its CameraCode in the shared fields world and cam, with the right limit
 * set. The test then adds its own objects before world.Wake, so the scripts find them as they
 * wake. It drives the hero through Ku's walks and clicks and the Host's buttons, axes and steps,
 * and reads the camera's position and rotation after each. Hero.heroIsActive tells whether the
 * hero is taking input, which a pan switches off.
 */
using UnityEngine;
using Xunit;

// J15: the camera. It follows the hero within the level's bounds, pans to what the hero looks at
// and back, shakes on the messages and triggers, and sprites take their depth from their height.
public class CameraTests : HostTest
{
	HeroWorld world;
	CameraCode cam;

	void Level (float rightLimit = 20)
	{
		Host.SeedRandom(15);
		Ku.NewGame();
		world = new HeroWorld(Vector3.zero);
		cam = world.camera.GetComponent<CameraCode>();
		cam.rightLimit = rightLimit;
	}

	Vector3 CamAt { get { return world.camera.transform.position; } }
	/// <summary>
	/// A unit quaternion with a near-zero vector part has a near-zero rotation angle, so this holds
	/// only while the camera is unrotated.
	/// </summary>
	bool Upright { get { Quaternion q = world.camera.transform.rotation; return new Vector3(q.x, q.y, q.z).magnitude < 1e-5f; } }

	[Fact]
	public void TheCameraFollowsTheHeroToTheEdgePansToASignAndShakesAtTheRockfall ()
	{
		Level(4);
		GameObject sign = new GameObject("Sign");
		sign.tag = "Interactive";
		sign.transform.position = new Vector3(2, 4, 0);
		sign.AddComponent<BoxCollider>();
		sign.AddComponent<Interact>().thingToDo = Interact.Interactions.PanToMe;
		sign.AddComponent<Interactions>();
		GameObject rockfall = new GameObject("Rockfall");
		rockfall.transform.position = new Vector3(-3, 0, 0);
		rockfall.AddComponent<BoxCollider>().isTrigger = true;
		rockfall.AddComponent<AudioSource>();
		rockfall.AddComponent<ShakeTrigger>().rumble = HeroWorld.Clip("rumble");
		world.Wake();

		Ku.WalkTo(new Vector3(8, 0, 0));
		// The hero may stop up to 0.6 short of the place he walked to.
		Assert.InRange(world.hero.transform.position.x, 7.4f, 8);
		Host.Run(1);
		// With the right limit at 4, the camera stays at x 4 although the hero stands near 8.
		Assert.Equal(4, CamAt.x, 2);
		Ku.WalkTo(new Vector3(2, 0, 0));
		Host.Run(1);
		Assert.Equal(world.hero.transform.position.x, CamAt.x, 2);

		Ku.Click(sign.transform.position);
		// The pan must lift the camera to near the sign's y of 4 within 200 steps, and the hero is
		// held while it does.
		Assert.True(Host.StepUntil(() => CamAt.y > 3.8f, 200));
		Assert.False(Hero.heroIsActive);
		Host.Run(2);
		Assert.True(Hero.heroIsActive);
		Assert.Equal(0, CamAt.y, 1);

		Ku.WalkTo(new Vector3(-3, 0, 0));
		Assert.Contains(Host.SoundsPlayed, c => c.name == "rumble");
		Assert.False(Upright);
		Host.Run(0.6f);
		Assert.True(Upright);
		// Object's overloaded == makes a destroyed object equal to null, so this checks that the
		// trigger was destroyed after the shake.
		Assert.True(rockfall == null);
		Assert.Empty(Ku.Errors());
	}

	[Fact]
	public void AWideViewPullsTheSideLimitsInTheHeightIsClampedAndABoundsChangeMovesTheFloor ()
	{
		Host.SetScreen(2400, 768);
		Level();
		GameObject ledge = new GameObject("Ledge");
		ledge.AddComponent<ChangeCameraBounds>().newYBottomLimit = -4;
		world.Wake();
		world.hero.transform.position = new Vector3(40, 30, 0);
		Host.Run(2);
		// Worked: a 2400-wide screen gives 1200 / 76.8 = 15.625, less 13.34 is about 2.29, so the
		// camera stops near x 17.71 instead of the limit of 20.
		Assert.Equal(20 - (1200 / 76.8f - 13.34f), CamAt.x, 2);
		Assert.Equal(18, CamAt.y, 2);

		world.hero.transform.position = new Vector3(0, -30, 0);
		Host.Run(2);
		Assert.Equal(-10, CamAt.y, 2);
		ledge.SendMessage("ChangeBottomLimit", null, SendMessageOptions.RequireReceiver);
		// No tolerance here: the message moves the camera to the new floor at once, not over later
		// frames.
		Assert.Equal(-4, CamAt.y);
		Host.Run(1);
		Assert.Equal(-4, CamAt.y, 2);
	}

	[Fact]
	public void APanHoldsTheHeroUntilTheCameraComesBackAtFifteenUnitsASecond ()
	{
		Level();
		GameObject gate = new GameObject("Gate");
		gate.transform.position = new Vector3(10, 0, 3);
		world.Wake();
		cam.StartPan(gate, false);
		// StartPan flattens the target's z from 3 to 0 straight away.
		Assert.Equal(0, gate.transform.position.z);
		Host.Run(5);
		Assert.InRange(CamAt.x, 9.9f, 10);
		Assert.False(Hero.heroIsActive);
		Ku.Click(new Vector3(12, 0, 0));
		// A click while the camera is panned away leaves the hero where he was.
		Assert.Equal(Vector3.zero, world.hero.transform.position);

		float CamAt0 = CamAt.x;
		cam.PanBackToHero();
		Host.Step(10);
		// Worked: ten steps are taken as 0.2 s, and at 15 units a second the camera comes back 3
		// units.
		Assert.Equal(CamAt0 - 15 * 0.2f, CamAt.x, 2);
		Host.Run(1);
		Assert.Equal(0, CamAt.x, 1);
		Assert.True(Hero.heroIsActive);
		Assert.Equal(CameraCode.States.follow, cam.state);
	}

	[Fact]
	public void APanPastTheLimitsStopsAtTheEdgeAndComesBack ()
	{
		Level();
		GameObject gate = new GameObject("Gate");
		gate.transform.position = new Vector3(30, 0, 0);
		world.Wake();
		// The gate at x 30 lies past the right limit of 20; within 8 s the pan ends at the edge
		// and returns, giving control back.
		cam.StartPan(gate, true);
		Host.Run(8);
		Assert.Equal(CameraCode.States.follow, cam.state);
		Assert.True(Hero.heroIsActive);
	}

	[Fact]
	public void ShakeMessagesShakeTheCameraAndADragTiltsItOnlyOnceItMayRotate ()
	{
		Level();
		world.Wake();
		world.camera.BroadcastMessage("Shake", 0.5f);
		Host.Step(5);
		Assert.NotEqual(0, CamAt.y);
		Host.Run(1);
		Assert.Equal(0, CamAt.y, 2);
		world.camera.BroadcastMessage("ShakeRotation", 0.5f);
		Host.Step(5);
		Assert.False(Upright);
		Host.Run(1);
		Assert.True(Upright);

		cam.state = CameraCode.States.rotateAround;
		// With rotation barred, half a second of dragging leaves the camera upright; once it is
		// allowed, the drag tilts it to 0.5 degrees, and after release it rights itself.
		cam.CanRotate(false);
		Host.SetAxis("Mouse X", 1);
		Host.SetMouseButton(0, true);
		Host.Run(0.5f);
		Assert.True(Upright);
		cam.CanRotate(true);
		Host.Run(3);
		Assert.Equal(0.5f, world.camera.transform.eulerAngles.x, 1);
		Host.SetMouseButton(0, false);
		Host.Run(8);
		Assert.True(Upright);
	}

	[Fact]
	public void ASpriteLowerOnTheScreenIsDrawnNearer ()
	{
		Level();
		world.Wake();
		Depth high = new GameObject("Tree").AddComponent<Depth>();
		high.transform.position = new Vector3(1, 2, 0);
		Depth low = new GameObject("Bush").AddComponent<Depth>();
		low.transform.position = new Vector3(1, -2, 0);
		Host.Step();
		Assert.True(low.transform.position.z < high.transform.position.z);
		// Worked: at y 2, (384 - 2 * 76.8) / 768 = 230.4 / 768 = 0.3, giving z -30; the bush at y
		// -2 gives 537.6 / 768 = 0.7, or z -70, nearer.
		Assert.Equal(-100 * (384 - 2 * 76.8f) / 768, high.transform.position.z, 2);

		// A tweak of -90 is enough to draw the higher tree nearer than the bush.
		high.tweak = -90;
		Host.Step();
		Assert.True(high.transform.position.z < low.transform.position.z);
	}

	[Fact]
	public void InATransitionBlackBacksFrameTheLevelsBorders ()
	{
		// The transition flag and the borders are in place before the world is built, so the
		// camera finds them when it wakes.
		Inventory.isTransition = true;
		GameObject borders = new GameObject("TransitionBorders");
		borders.AddComponent<MeshRenderer>();
		borders.transform.localScale = new Vector3(20, 10, 1);
		borders.transform.position = new Vector3(0, 2, 0);
		Level();
		((GameObject)Resources.Load("blackback")).transform.localScale = new Vector3(8, 10, 1);
		world.Wake();

		Assert.Equal(new Vector3(-13, 2, 0.6f), cam.blackBack1.transform.position);
		Assert.Equal(new Vector3(13, 2, 0.6f), cam.blackBack2.transform.position);
	}
}
