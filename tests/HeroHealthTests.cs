/*
 * Checks health, stamina and death through the HUD draws recorded by Host and through the static
 * state in HealthLevel and Inventory. Damage comes from the AttackTree helper, and healing from
 * bottles and a heart pickup. HealthBarWidth and StaminaBarWidth turn the recorded draws into bar
 * lengths, so the tests can compare pixels against points. The death test replaces
 * Host.BuildLevel, so both the first load and the retry build the same hero world.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J10: the hero's health and stamina, their bars in the HUD, and death and retry.
public class HeroHealthTests : HostTest
{
	// The health bar's visible fill: its solid part and its tip (12.8 px a point for 10 points).
	static float HealthBarWidth ()
	{
		// Visible widths are summed, so the solid part and the tip together give the fill length:
		// 10 points is 128 and 8 points is 102.4.
		return Host.Drawn.Where(d => d.texture != null && (d.texture.name == "healthFull" || d.texture.name == "endFull")).Sum(d => d.visible.width);
	}

	static float StaminaBarWidth () { return Host.Drawn.Single(d => d.texture != null && d.texture.name == "levelBar").rect.width; }

	// A tree that swings at the hero every 5 s, from 2 s after it appears, when he is near.
	static GameObject AttackTree (Vector3 at)
	{
		GameObject tree = new GameObject("AttackTree");
		// The tree is built inactive and activated last, so its AttackTree component starts with
		// Tree and attackSound already set.
		tree.SetActive(false);
		tree.transform.position = at;
		tree.AddComponent<AudioSource>();
		HeroWorld.Sprites(tree.AddComponent<PackedSprite>(), new string[0], "Attack");
		AttackTree attack = tree.AddComponent<AttackTree>();
		attack.Tree = tree;
		attack.attackSound = HeroWorld.Clip("creak");
		tree.SetActive(true);
		return tree;
	}

	[Fact]
	public void DamageShortensTheHealthBarAndABottleRestoresIt ()
	{
		Inventory.hasSword = true;
		new HeroWorld(Vector3.zero).Wake();
		AttackTree(new Vector3(1.5f, 0, 0));
		GameObject bottle = HeroLevel.Bottle(new Vector3(-3, 2, 0));
		Host.Step();
		Assert.Equal(128, HealthBarWidth(), 3);

		// By 2.1 s the first swing has landed: 9 health, and the bar is 9 × 12.8 = 115.2 px. Five
		// seconds later the next swing leaves 8 health.
		Host.Run(2.1f);
		Assert.Equal(9, HealthLevel.kuHealth);
		Assert.Contains(Host.SoundsPlayed, s => s.name == "ouch");
		Assert.Equal(115.2f, HealthBarWidth(), 3);
		Host.Run(5);
		Assert.Equal(8, HealthLevel.kuHealth);
		Assert.Equal(102.4f, HealthBarWidth(), 3);

		// Drinking restores health to 10, hides the renderer on the bottle's first child at once,
		// and destroys the bottle within three more seconds.
		HeroWorld.Click(bottle.transform.position);
		Host.Run(1);
		Assert.Equal(10, HealthLevel.kuHealth);
		Assert.Equal(128, HealthBarWidth(), 3);
		Assert.Contains(Host.SoundsPlayed, s => s.name == "gulp");
		Assert.False(bottle.transform.GetChild(0).renderer.enabled);
		Host.Run(3);
		Assert.True(bottle == null);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void EachRollSpendsAStaminaSectionNoneIsLeftAfterThreeAndTheBarRefills ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		// The mouse is fixed at the left side, so every Fire2 rolls toward the same point.
		Host.SetMousePosition(new Vector2(100, 384));
		// The full bar is 150 px for 3 points, or 50 px a section, so under 50 px after three
		// rolls means the last section is spent.
		Assert.Equal(150, StaminaBarWidth());
		int[] left = new int[3];
		for (int roll = 0; roll < 3; roll++)
		{
			Host.PressButton("Fire2");
			Assert.Equal(Hero.Action.Roll, w.heroScript.currentAction);
			left[roll] = Inventory.staminaPoints;
			Host.Run(0.6f);
		}
		Assert.Equal(new[] { 2, 1, 0 }, left);
		Assert.True(StaminaBarWidth() < 50);
		// With no stamina left, Fire2 leaves the hero Idle. After 5 s, all 3 points and the full
		// 150 px bar are back.
		Host.PressButton("Fire2");
		Assert.Equal(Hero.Action.Idle, w.heroScript.currentAction);

		Host.Run(5);
		Assert.Equal(3, Inventory.staminaPoints);
		Assert.Equal(150, StaminaBarWidth());
	}

	[Fact]
	public void AtZeroHealthTheDeathIsReportedAndTheNextClickRetriesTheLevelWithFullHealth ()
	{
		Inventory.hasSword = true;
		HealthLevel.kuHealth = 1;
		// BuildLevel runs on every load, so the retry rebuilds the hero world just as the first
		// load did.
		Host.BuildLevel = name => {
			new HeroWorld(Vector3.zero).Wake();
			GameObject exit = new GameObject("ExitNorth");
			exit.tag = "Exit";
			exit.transform.position = new Vector3(0, 30, 0);
			exit.AddComponent<BoxCollider>().isTrigger = true;
			exit.AddComponent<LevelLoader>().LevelToLoad = "village_residential_Beta";
		};
		Host.LoadLevel("village_trainingGrounds_Beta");
		AttackTree(new Vector3(1.5f, 0, 0));

		// With 1 health, the tree's first swing kills. The death is recorded once through Lumos
		// under a name that includes the level, the sprite plays death, and the target reports
		// heroAlive false.
		Host.Run(3.5f);
		Assert.True(HealthLevel.kuHealth <= 0);
		Assert.Equal("Ku Death village_trainingGrounds_Beta", Lumos.Recorded.Single().name);
		Assert.Equal("death", GameObject.Find("HeroSprite").GetComponent<SuperSprite>().CurrentAnimationName);
		Assert.False(GameObject.FindWithTag("theTarget").GetComponent<Target>().heroAlive);

		// The next click reloads the same level, which shows as a second entry in LoadedLevels.
		// Health is back to 10, 10 is saved to savegame.dat, and only one GameManager exists.
		HeroWorld.Click(new Vector3(2, 2, 0));
		Assert.Equal(new[] { "village_trainingGrounds_Beta", "village_trainingGrounds_Beta" }, Host.LoadedLevels);
		Assert.Equal(10, HealthLevel.kuHealth);
		Assert.Equal(10, SaveGame.LoadSaveGame("savegame.dat").health);
		Assert.True(GameObject.FindWithTag("theTarget").GetComponent<Target>().heroAlive);
		Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
	}

	[Fact]
	public void ABottleAtFullHealthIsPassedOverAndAHeartRaisesTheMaximum ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		GameObject bottle = HeroLevel.Bottle(new Vector3(3, 0, 0));
		// At full health the hero walks to the bottle but leaves it: it is still tagged
		// Interactive and its collider is still enabled.
		HeroWorld.Click(bottle.transform.position);
		Host.Run(1);
		Assert.Equal(3, w.hero.transform.position.x, 0.5f);
		Assert.Equal("Interactive", bottle.tag);
		Assert.True(bottle.collider.enabled);

		GameObject heart = new GameObject("Heart");
		// The pickup is a child of a Heart object, and its Interactions calls IncreaseMaxHealth on
		// itself. The maximum and current health both become 11, and the parent Heart is
		// destroyed.
		GameObject pickUp = HeroLevel.Interactive("HeartPickUp", new Vector3(0, 2, 0), Interact.Interactions.DoSomething);
		pickUp.transform.parent = heart.transform;
		Interactions interactions = pickUp.GetComponent<Interactions>();
		interactions.ObjectToTargetAfterInteract = pickUp;
		interactions.FunctionToCall = "IncreaseMaxHealth";
		pickUp.AddComponent<HealthIncrease>();
		pickUp.SetActive(true);
		HeroWorld.Click(pickUp.transform.position);
		Host.Run(1);
		Assert.Equal(11, HealthLevel.maxHealth);
		Assert.Equal(11, HealthLevel.kuHealth);
		Assert.True(heart == null);
	}
}
