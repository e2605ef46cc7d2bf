using System.Collections.Generic;
using UnityEngine;

// What the player does in the hero's level (tests/HeroWorld.cs), and what these tests need that
// the level does not hold: the game as a new game's save starts it, a click on a point of the
// world, the text the dialogue box shows, and the errors the scripts logged.
public static class Ku
{
	// A new game's save, as the main menu writes it before the first level loads.
	public static void NewGame () { new SaveGame().NewGame(); }

	// A left click on a world point: the target reads Fire1 and the mouse for one frame.
	public static void Click (Vector3 world) { HeroWorld.Click(world); }

	// Walks the hero to a world point the way a player holds the button down on it: the hero
	// heads straight for the pointer while it is held (a click alone makes him find his way
	// around what stands in between, triggers too). The button is let go once he is there or
	// the game takes control of him.
	public static void WalkTo (Vector3 world)
	{
		Transform hero = GameObject.FindWithTag("Hero").transform;
		Host.SetButton("Fire1", true);
		Host.SetMouseButton(0, true);
		for (int i = 0; i < 300 && Vector2.Distance(hero.position, world) > 0.55f && Hero.heroIsActive; i++)
		{
			Host.SetMousePosition(HeroWorld.ScreenPoint(world));
			Host.Step();
		}
		Host.SetButton("Fire1", false);
		Host.SetMouseButton(0, false);
		Host.Step(2);
	}

	// Clicks the middle of a texture drawn in the last frame.
	public static void ClickTexture (string name)
	{
		foreach (GUIRecord r in Host.Drawn)
			if (r.texture != null && r.texture.name == name)
			{
				Host.Click(new Vector2(r.rect.center.x, Screen.height - r.rect.center.y));
				return;
			}
		throw new System.InvalidOperationException("No texture " + name + " is drawn");
	}

	// The texts of the labels drawn on the screen in the last frame.
	public static List<string> Labels ()
	{
		List<string> texts = new List<string>();
		foreach (GUIRecord r in Host.Drawn)
			if (r.kind == "label" && r.text != null && r.rect.x >= 0 && r.rect.x < Screen.width) texts.Add(r.text);
		return texts;
	}

	public static Texture2D Texture (string name) { return new Texture2D(4, 4) { name = name }; }

	// What the scripts logged, less the GameManager's native heap probe (no Mono runtime here).
	public static List<string> Errors ()
	{
		List<string> found = new List<string>();
		foreach (object e in Host.Errors)
			if (!e.ToString().Contains("DllNotFoundException")) found.Add(e.ToString());
		return found;
	}
}
