/*
 * Tests inventory pickup, the capacity limit, item cycling and item effects on enemies, with Host
 * set to a debug build. HeroLevel.Item objects stay inactive until their item component is
 * configured and are then activated. Decoy adds an Item_Decoy with a 3 s time and child pickup and
 * used sprites. RightClick puts the mouse over a world point and presses and releases mouse button
 * 1 over two frames. Assertions read whom enemies chase through EnemyBehaviour_SparkoBot.Hero, the
 * HeroInventory list, the HUD draws, and whether used items are destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J11: the hero's inventory and items. A pickup is an Interactive whose Interact picks it up; in
// debug builds the right mouse button uses the active item and [ and ] change it.
public class HeroItemsTests : HostTest
{
	static Item_Decoy Decoy (Vector3 at)
	{
		GameObject item = HeroLevel.Item("Decoy", at);
		Item_Decoy decoy = item.AddComponent<Item_Decoy>();
		decoy.decoyTime = 3;
		decoy.decoyPickupSprite = new GameObject("DecoyPickup");
		decoy.decoyPickupSprite.transform.parent = item.transform;
		decoy.decoyUsedSprite = new GameObject("DecoyUsed");
		decoy.decoyUsedSprite.transform.parent = item.transform;
		item.SetActive(true);
		return decoy;
	}

	static void RightClick (Vector3 world)
	{
		Host.SetMousePosition(HeroWorld.ScreenPoint(world));
		Host.SetMouseButton(1, true);
		Host.Step();
		Host.SetMouseButton(1, false);
		Host.Step();
	}

	[Fact]
	public void APickedUpDecoyIsCarriedAndOnceUsedDrawsTheEnemyToItUntilItsTimeIsUp ()
	{
		Host.SetDebugBuild(true);
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		Item_Decoy decoy = Decoy(new Vector3(3, 1, 0));
		EnemyBehaviour_SparkoBot bot = HeroLevel.SparkoBot(new Vector3(-6, -1, 0), 8).GetComponent<EnemyBehaviour_SparkoBot>();
		Host.Step();

		// The click picks the decoy up at once. It becomes the single inventory entry and the
		// active item, a child of the hero with its collider off, while the bot still chases the
		// hero.
		HeroWorld.Click(decoy.transform.position);
		Assert.Same(decoy.GetComponent<InventoryItem>(), w.hero.GetComponent<HeroInventory>().inventory.Single());
		Assert.Same(decoy.GetComponent<InventoryItem>(), w.heroScript.activeItem);
		Assert.Same(w.hero.transform, decoy.transform.parent);
		Assert.False(decoy.collider.enabled);
		Assert.Same(w.hero, bot.Hero);

		Vector3 lure = new Vector3(-4, 4, 0);
		// Using the decoy moves it to the lure point and makes it the bot's target. The hero keeps
		// the Hero tag and has no active item left.
		RightClick(lure);
		Assert.Equal(lure, decoy.transform.position);
		Assert.Same(decoy.gameObject, bot.Hero);
		Assert.Equal("Hero", w.hero.tag);
		Assert.Null(w.heroScript.activeItem);
		float before = Vector3.Distance(bot.transform.position, lure);
		Host.Run(1);
		Assert.True(Vector3.Distance(bot.transform.position, lure) < before - 1.5f);

		// At 3.5 s in total the 3 s decoy time is over: the decoy is destroyed, and the bot
		// targets the hero again.
		Host.Run(2.5f);
		Assert.True(decoy == null);
		Assert.Same(w.hero, bot.Hero);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void TheInventoryHoldsTenItemsAndTheBracketKeysCycleTheActiveOne ()
	{
		Host.SetDebugBuild(true);
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		// Eleven items sit on a circle of radius 3, one every 2π/11 radians. The first is a decoy
		// so it can be used later.
		GameObject[] items = new GameObject[11];
		for (int i = 0; i < items.Length; i++)
		{
			float angle = i * 2 * Mathf.PI / items.Length;
			Vector3 at = new Vector3(3 * System.MathF.Sin(angle), 3 * System.MathF.Cos(angle), 0);
			items[i] = i == 0 ? Decoy(at).gameObject : HeroLevel.Item("Stone" + i, at);
			items[i].SetActive(true);
		}
		foreach (GameObject item in items)
		{
			HeroWorld.Click(item.transform.position);
			Host.Run(0.2f);
		}
		HeroInventory inventory = w.hero.GetComponent<HeroInventory>();
		// Only the first ten are kept, in pickup order. The eleventh stays unparented with its
		// collider on.
		Assert.Equal(items.Take(10).Select(i => i.GetComponent<InventoryItem>()), inventory.inventory);
		Assert.Null(items[10].transform.parent);
		Assert.True(items[10].collider.enabled);

		// The active item starts at slot 0 and ] moves it to 1. Pressing [ twice from 1 wraps to
		// slot 9, so cycling wraps at the low end.
		Assert.Same(inventory.inventory[0], w.heroScript.activeItem);
		Host.Press(KeyCode.RightBracket);
		Assert.Same(inventory.inventory[1], w.heroScript.activeItem);
		Host.Press(KeyCode.LeftBracket);
		Host.Press(KeyCode.LeftBracket);
		Assert.Same(inventory.inventory[9], w.heroScript.activeItem);
		// Using the item in slot 9, a Stone, leaves the count at 10.
		RightClick(Vector3.one);
		Assert.Equal(10, inventory.inventory.Count);
		// Using the decoy frees a place for the eleventh item.
		Host.Press(KeyCode.RightBracket);
		// ] wraps from slot 9 back to the decoy in slot 0 before the right click uses it.
		RightClick(Vector3.one);
		HeroWorld.Click(items[10].transform.position);
		Assert.Same(items[10].GetComponent<InventoryItem>(), inventory.inventory.Last());
	}

	[Fact]
	public void TheFlowerSetsTheFirstEnemyPointedAtOnTheSecondForItsTime ()
	{
		Host.SetDebugBuild(true);
		Inventory.hasSword = true;
		// The target is made before the hero, so a lookup by the "Hero" tag meets it first.
		GameObject b = HeroLevel.SparkoBot(new Vector3(1.5f, 0, 0), 4);
		// The hero is below the bots at y -4.5, with the flower 2 units to his right.
		HeroWorld w = new HeroWorld(new Vector3(0, -4.5f, 0)).Wake();
		GameObject flower = HeroLevel.Item("Flower", new Vector3(2, -4.5f, 0));
		flower.AddComponent<Item_ControlEnemy>().controlTime = 4;
		flower.SetActive(true);
		GameObject a = HeroLevel.SparkoBot(new Vector3(-1.5f, 0, 0), 4);
		Host.Step();
		HeroWorld.Click(flower.transform.position);
		Assert.Same(flower.GetComponent<InventoryItem>(), w.heroScript.activeItem);

		// The first right click picks bot a. Moving the mouse over b on the next frame makes b a's
		// target and tags b Hero.
		RightClick(a.transform.position);
		Host.SetMousePosition(HeroWorld.ScreenPoint(b.transform.position));
		Host.Step();
		Assert.Same(b, a.GetComponent<EnemyBehaviour_SparkoBot>().Hero);
		Assert.Equal("Hero", b.tag);
		// After 3 s, a has hurt b below 3 health while the hero stays at 10.
		Host.Run(3);
		Assert.True(b.GetComponent<EnemyDamage>().Health < 3);
		Assert.Equal(10, HealthLevel.kuHealth);

		// By 4.5 s the 4 s control is over: a chases the hero again, b is tagged Enemy, and the
		// flower is destroyed.
		Host.Run(1.5f);
		Assert.Same(w.hero, a.GetComponent<EnemyBehaviour_SparkoBot>().Hero);
		Assert.Equal("Enemy", b.tag);
		Assert.True(flower == null);
	}

	[Fact]
	public void TheSapPickupPopsUpItsIconAndThenFlagsTheNewItemInThePauseMenu ()
	{
		// The pause menu exists before the pickup, so newItemGlow can be checked on it.
		GameObject menu = new GameObject("PauseMenu");
		menu.tag = "PauseMenu";
		pauseMenu pause = menu.AddComponent<pauseMenu>();
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		GameObject sap = HeroLevel.Interactive("Sap", new Vector3(3, 0, 0), Interact.Interactions.DoSomething);
		Interactions interactions = sap.GetComponent<Interactions>();
		interactions.ObjectToTargetAfterInteract = sap;
		interactions.FunctionToCall = "IconAnimation";
		IconAnimator icon = sap.AddComponent<IconAnimator>();
		icon.SapIcon = HeroWorld.Texture("SapIcon");
		icon.SapRect = new Rect(0, 0, 64, 64);
		icon.dialogueTrigger = new GameObject("SapDialogue");
		icon.sapGO = new GameObject("SapSprite");
		// The glade exit starts inactive. Picking up the sap activates it and hides the sap sprite
		// at once.
		icon.loader = new GameObject("GladeExit");
		icon.loader.SetActive(false);
		sap.SetActive(true);
		Host.Step();

		HeroWorld.Click(sap.transform.position);
		Assert.True(Inventory.hasSap);
		Assert.True(icon.loader.activeSelf);
		Assert.False(icon.sapGO.activeSelf);
		// At 0.2 s the icon is drawn centred on (512, 384) and is only partly revealed. By 0.8 s
		// it is fully visible and newItem has played, but newItemGlow is still false.
		Host.Run(0.2f);
		GUIRecord shown = Host.Drawn.Single(d => d.texture == icon.SapIcon);
		Assert.Equal(new Rect(480, 352, 64, 64), shown.rect);
		Assert.True(shown.visible.height < 64);
		Host.Run(0.6f);
		Assert.Equal(64, Host.Drawn.Single(d => d.texture == icon.SapIcon).visible.height);
		Assert.Contains(Host.SoundsPlayed, s => s.name == "newItem");
		Assert.False(pause.newItemGlow);

		// After one more second the icon is no longer drawn, and newItemGlow is set.
		Host.Run(1);
		Assert.DoesNotContain(Host.Drawn, d => d.texture == icon.SapIcon);
		Assert.True(pause.newItemGlow);
	}

	[Fact]
	public void AKilledEnemyDropsABottleThatHealsTheHeroWhenHeComesNear ()
	{
		Inventory.hasSword = true;
		HealthLevel.kuHealth = 6;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		// A HealthBottle prefab with DroppedItem becomes the bot's drop, with chanceToDrop set to
		// 1.
		GameObject drop = HeroLevel.Bottle(Host.NewPrefab("HealthBottle"));
		drop.AddComponent<DroppedItem>();
		GameObject bot = HeroLevel.SparkoBot(new Vector3(3, 0, 0), 1);
		// The bot has 1 health, so the first sword hit kills it.
		bot.GetComponent<EnemyDamage>().Health = 1;
		EnemyDrop drops = bot.AddComponent<EnemyDrop>();
		drops.objectToCreate = drop;
		drops.chanceToDrop = 1;
		Host.Step();

		HeroWorld.Click(bot.transform.position);
		Host.Run(1);
		// The clone appears near x 3.5, by the bot. The hero stays at 6 until he walks near it on
		// the way to (6, -2); he then heals 2 points, and the bottle becomes Untagged.
		GameObject dropped = GameObject.Find("HealthBottle(Clone)");
		Assert.Equal(3.5f, dropped.transform.position.x, 0.2f);
		Assert.Equal(6, HealthLevel.kuHealth);
		HeroWorld.Click(new Vector3(6, -2, 0));
		Host.Run(1);
		Assert.Equal(8, HealthLevel.kuHealth);
		Assert.Equal("Untagged", dropped.tag);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void AQuestItemIsKeptWhenAnItemWithNoQuestTextureIsPickedUpAfterIt ()
	{
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		GameObject quest = HeroLevel.Item("Key", new Vector3(3, 0, 0)), stone = HeroLevel.Item("Stone", new Vector3(-3, 0, 0));
		// Only the key has a QuestItem texture. Picking up the stone after it adds a second
		// inventory entry but must leave Inventory.questItem on the key.
		Texture2D key = Ku.Texture("KeyQuest");
		quest.GetComponent<Interactions>().QuestItem = key;
		quest.SetActive(true);
		stone.SetActive(true);
		HeroWorld.Click(quest.transform.position);
		Host.Run(0.2f);
		HeroWorld.Click(stone.transform.position);
		Host.Run(0.2f);
		Assert.Equal(2, w.hero.GetComponent<HeroInventory>().inventory.Count);
		Assert.Same(key, Inventory.questItem);
	}
}
