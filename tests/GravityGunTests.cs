/*
 * Builds a hero world with movable rocks, a keyhole linked both ways to one rock, and a gate that
 * the keyhole messages, then moves the rocks by pointer drags or with the pad. Drag presses at the
 * start, eases the pointer to the end in ten steps and leaves the button held. Each test therefore
 * does its own release and then waits for the keyhole's message to reach the gate.
 */
using UnityEngine;
using Xunit;

// J9: the Argatlamh gravity gun. Holding Fire1 (or the pad's trigger) on a Movable object drags it
// after the pointer; on release it is dropped, and a keyhole holding it sends its message.
public class GravityGunTests : HostTest
{
	static MovableObject Rock (Vector3 at)
	{
		GameObject rock = new GameObject("Rock");
		rock.tag = "Movable";
		rock.transform.position = at;
		rock.AddComponent<BoxCollider>();
		rock.AddComponent<MeshRenderer>();
		return rock.AddComponent<MovableObject>();
	}

	static Gate NewGate (Gate.GateState state)
	{
		GameObject gate = new GameObject("Gate");
		// Inactive until its collider, sound, speed and state are set, so the Gate script starts
		// with them.
		gate.SetActive(false);
		gate.transform.position = new Vector3(-6, 0, 0);
		gate.AddComponent<AudioSource>();
		Gate script = gate.AddComponent<Gate>();
		script.gateCollider = gate.AddComponent<BoxCollider>();
		script.gateSound = HeroWorld.Clip("gate");
		script.speed = 6;
		script.gateState = state;
		gate.SetActive(true);
		return script;
	}

	static KeyHole NewKeyHole (Vector3 at, MovableObject key)
	{
		GameObject hole = new GameObject("KeyHole");
		hole.transform.position = at;
		hole.AddComponent<BoxCollider>().isTrigger = true;
		KeyHole script = hole.AddComponent<KeyHole>();
		// The link goes both ways: the hole knows its key and the rock knows its hole.
		script.Key = key.gameObject;
		key.TheKeyHole = hole;
		return script;
	}

	static void Drag (Vector3 from, Vector3 to)
	{
		HeroWorld.Press(from, true);
		Host.Step();
		for (int i = 1; i <= 10; i++)
		{
			HeroWorld.Press(from + (to - from) * (i / 10f), true);
			Host.Step();
		}
		// Two extra frames let the rock settle at the last position.
		Host.Step(2);
	}

	[Fact]
	public void HoldingFire1DragsTheRockWithinItsClampsAndDroppingItInTheKeyholeOpensTheGate ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		MovableObject rock = Rock(new Vector3(3, -1, 0));
		rock.ClampedPosition = true;
		// With y clamped to -2..2, a drag towards y 4 stops the rock at y 2, right in the keyhole
		// at (2, 2).
		rock.topClamp = 2;
		rock.bottomClamp = -2;
		KeyHole hole = NewKeyHole(new Vector3(2, 2, 0), rock);
		Gate gate = NewGate(Gate.GateState.Closed);
		hole.ThingToTrigger = gate.gameObject;
		hole.MessageToSend = "OpenGate";
		Host.Step();

		Drag(rock.transform.position, new Vector3(2, 4, 0));
		Assert.Equal(new Vector3(2, 2, 0), rock.transform.position);
		Assert.Equal(Hero.Action.MoveObject, w.heroScript.currentAction);
		Assert.Equal("GravGlove", w.sprite.GetComponent<SuperSprite>().CurrentAnimationName);
		// While the rock is still held the gate stays closed; the message only follows the
		// release.
		Assert.Equal(Gate.GateState.Closed, gate.gateState);

		HeroWorld.Press(new Vector3(2, 4, 0), false);
		Host.Run(1.5f);
		Assert.Equal(Gate.GateState.Opened, gate.gateState);
		Assert.False(gate.gateCollider.enabled);
		Assert.Equal(new Vector3(2, 2, 0), rock.transform.position);
		Assert.True(w.heroScript.Available);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void ARockDraggedOutOfItsKeyholeAlongItsColumnSendsTheRemoveMessageOnItsDrop ()
	{
		new HeroWorld(Vector3.zero).Wake();
		MovableObject rock = Rock(new Vector3(3, 1, 0));
		// x is held at 3, so a drag to (-1, -3) leaves the rock at (3, -3).
		rock.ClampXAxis = true;
		// The hole sits where the rock starts, so the rock begins inside it.
		KeyHole hole = NewKeyHole(rock.transform.position, rock);
		Gate gate = NewGate(Gate.GateState.Closed);
		hole.ThingToTrigger = gate.gameObject;
		hole.MessageToSend = "CloseGate";
		hole.doSomethingAfterRemove = true;
		hole.thingToTriggerAfterRemove = gate.gameObject;
		hole.messageToSendAfterRemove = "OpenGate";
		Host.Step();

		Drag(rock.transform.position, new Vector3(-1, -3, 0));
		Assert.Equal(new Vector3(3, -3, 0), rock.transform.position);
		Assert.Equal(Gate.GateState.Closed, gate.gateState);
		HeroWorld.Press(new Vector3(-1, -3, 0), false);
		Host.Run(1.5f);
		Assert.Equal(Gate.GateState.Opened, gate.gateState);
	}

	[Fact]
	public void ThePadTriggerGrabsTheNearestMovableInViewTheStickCarriesItAndReleasingDropsIt ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		// The two rocks at y 9 lie outside the view; the near rock at x 2 is grabbed first, and
		// the far one at -5 is the only other choice.
		MovableObject near = Rock(new Vector3(2, 1, 0)), far = Rock(new Vector3(-5, 1, 0)), unseen = Rock(new Vector3(1, 9, 0)), unseen2 = Rock(new Vector3(-1, 9, 0));
		KeyHole hole = NewKeyHole(new Vector3(4.5f, 1, 0), near);
		Gate gate = NewGate(Gate.GateState.Closed);
		hole.ThingToTrigger = gate.gameObject;
		hole.MessageToSend = "OpenGate";
		ParticleSystem marker = GameObject.Find("ArgatlamTarget(Clone)").GetComponent<ParticleSystem>();
		Host.SetJoysticks("Controller");

		// A trigger axis of -1 counts as pressed.
		Host.SetAxis("Trigger", -1);
		Host.Step();
		Assert.True(marker.enableEmission);
		Assert.Equal(Hero.Action.MoveObject, w.heroScript.currentAction);
		// Next and Previous pass over the two unseen rocks, one way and back.
		Host.PressButton("NextMoveableObject");
		Assert.Equal(-5, marker.transform.position.x);
		Host.PressButton("PreviousMoveableObject");
		Assert.Equal(2, marker.transform.position.x);
		// Half a second of stick carries the grabbed rock to about x 4.5, the keyhole's x.
		Host.SetAxis("Horizontal", 1);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal", 0);
		Assert.InRange(near.transform.position.x, 4.3f, 4.7f);
		Assert.Equal(new Vector3(-5, 1, 0), far.transform.position);
		Assert.Equal(new Vector3(1, 9, 0), unseen.transform.position);

		Host.SetAxis("Trigger", 0);
		Host.Step();
		Assert.False(marker.enableEmission);
		Assert.True(w.heroScript.Available);
		Host.Run(1.5f);
		Assert.Equal(Gate.GateState.Opened, gate.gateState);
	}
}
