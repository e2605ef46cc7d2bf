/*
 * Drives the hero's combat through the host's simulated input and frame stepping, then checks
 * enemy health, knock-back, stun, animation names, sounds and HUD draw rectangles. Each test sets
 * the Inventory weapon flags first, builds a world with HeroWorld or HeroLevel, feeds clicks,
 * buttons or axes through Host, and advances time with Step, StepUntil or Run before asserting.
 * Several tests end with HeroLevel.NoErrors, so passing also requires no logged errors. Icon and
 * Drawn serve the weapon-swap test: Icon sets the three rectangles a SwordIcon moves between, and
 * Drawn reads back the one rectangle drawn with a named texture.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J8: the hero's combat: the sword (a click or the Attack button on an enemy), the hurley's ball
// (a swipe), the combo, and the "Change weapon" button.
public class HeroCombatTests : HostTest
{
	[Fact]
	public void AClickOnAnEnemyHurtsAndKnocksItBackAndAHurleySwipeStunsIt ()
	{
		// Both flags are set before the world is built, so the hero starts with the sword for
		// clicks and the hurley for Fire3.
		Inventory.hasSword = Inventory.hasHurley = true;
		GameObject ball;
		HeroWorld w = HeroLevel.WithBall(out ball);
		GameObject bot = HeroLevel.SparkoBot(new Vector3(5, 0, 0), 4);
		EnemyDamage health = bot.GetComponent<EnemyDamage>();

		HeroWorld.Click(bot.transform.position);
		// StepUntil has a 100-frame cap, so it returns false instead of hanging if the hit never
		// lands. The bot starts at 4 health, so this first hit is expected to take exactly 2
		// points.
		Assert.True(Host.StepUntil(() => health.Health < 3, 100));
		Assert.Equal(2, health.Health);
		Assert.Contains(Host.SoundsPlayed, s => s.name == "swing");
		// The x where the bot was struck is kept so the knock-back can be measured: half a second
		// later the bot must be more than 0.3 units further along +x.
		float struck = bot.transform.position.x;
		Host.Run(0.5f);
		Assert.True(bot.transform.position.x > struck + 0.3f);

		// The extra second separates the hurley swipe from the sword hit before Fire3 is pressed
		// with the mouse over the bot.
		Host.Run(1);
		Host.SetMousePosition(HeroWorld.ScreenPoint(bot.transform.position));
		Host.PressButton("Fire3");
		Assert.True(Host.StepUntil(() => bot.GetComponent<EnemyBehaviour_SparkoBot>().currentBehavior == EnemyBehaviour_SparkoBot.Behaviors.stunned, 50));
		Assert.Equal("Stun", bot.GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		// After the stun, the ball's parent is the hero's transform again.
		Assert.Same(w.hero.transform, ball.transform.parent);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void EachHitOfAComboStrikesHarderTheFourthIsTheFinisherAndAPauseEndsTheCombo ()
	{
		Inventory.hasSword = true;
		HeroWorld w = new HeroWorld(Vector3.zero).Wake();
		EnemyDamage dummy = HeroLevel.Dummy(new Vector3(2, 0, 0), 20).GetComponent<EnemyDamage>();
		// Holds the dummy's health after each of the four clicks. Starting from 20, the expected
		// 19, 17, 14, 10 means the hits deal 1, 2, 3 and 4 points.
		int[] after = new int[4];
		for (int hit = 0; hit < 4; hit++)
		{
			HeroWorld.Click(dummy.transform.position);
			// Waits until the hero is available and idle again, so the next click counts as the
			// next combo hit. The wait's result is not asserted.
			Host.StepUntil(() => w.heroScript.Available && w.heroScript.currentAction == Hero.Action.Idle, 50);
			after[hit] = dummy.Health;
		}
		Assert.Equal(new[] { 19, 17, 14, 10 }, after);
		Host.Run(0.1f);
		// Shortly after the fourth hit, the hero's sprite plays Finisher and the hurt effect is
		// parented to the dummy it struck.
		Assert.Equal("Finisher", w.hero.GetComponentInChildren<PackedSprite>().CurrentAnimationName);
		Assert.Same(dummy.transform, w.hurtEffect.transform.parent);

		// After 1.5 s with no click, the hurt effect is back under the hero and the combo has
		// reset: the next click deals 1 point again, taking health from 10 to 9.
		Host.Run(1.5f);
		Assert.Same(w.hero.transform, w.hurtEffect.transform.parent);
		HeroWorld.Click(dummy.transform.position);
		Host.Run(0.5f);
		Assert.Equal(9, dummy.Health);
		HeroLevel.NoErrors();
	}

	[Fact]
	public void ThePadsAttackButtonStrikesTheEnemyTheHeroFacesNotTheOneBehind ()
	{
		Inventory.hasSword = true;
		new HeroWorld(Vector3.zero).Wake();
		EnemyDamage ahead = HeroLevel.Dummy(new Vector3(-6, 0, 0), 5).GetComponent<EnemyDamage>();
		EnemyDamage behind = HeroLevel.Dummy(new Vector3(4, 0, 0), 5).GetComponent<EnemyDamage>();
		// With a controller connected, one frame of Horizontal -1 turns the hero to face left, and
		// the axis is then released. Attack must hit the dummy at x -6 (5 to 4) and leave the
		// nearer one at x 4 untouched.
		Host.SetJoysticks("Controller");
		Host.SetAxis("Horizontal", -1);
		Host.Step();
		Host.SetAxis("Horizontal", 0);
		Host.PressButton("Attack");
		Host.Run(1.5f);
		Assert.Equal(4, ahead.Health);
		Assert.Equal(5, behind.Health);
	}

	[Fact]
	public void ChangeWeaponIsOfferedOnceTheHurleyIsOwnedAndBringsTheOtherWeaponToTheFront ()
	{
		Inventory.hasSword = true;
		GameObject ball;
		HeroWorld w = HeroLevel.WithBall(out ball);
		GameObject hud = new GameObject("WeaponHUD");
		// The HUD object stays inactive while its WeaponSwap fields are filled and is then
		// activated, so the component starts up with the button placement and both icons already
		// set.
		hud.SetActive(false);
		WeaponSwap swap = hud.AddComponent<WeaponSwap>();
		swap.buttonPlacement = new Rect(900, 20, 100, 60);
		swap.swordGO = Icon("Sword", false);
		swap.hurleyGO = Icon("Hurley", true);
		hud.SetActive(true);
		Host.Step();
		// With only the sword owned, no Change weapon button exists.
		Assert.Null(Host.Find("Change weapon"));

		// Once the hurley is owned, Fire3 toward a point makes it the current item, and its icon
		// is drawn at the big in-front rectangle.
		Inventory.hasHurley = true;
		Host.SetMousePosition(HeroWorld.ScreenPoint(new Vector3(3, 0, 0)));
		Host.PressButton("Fire3");
		Host.Run(0.5f);
		Assert.Equal(Hero.Item.Hurley, w.heroScript.currentItem);
		Assert.Equal(new Rect(900, 100, 100, 100), Drawn("Hurley"));
		// Clicking the button swaps the icons. A second later the sword has the big rectangle, the
		// hurley has the small one, the hero's item is Sword and his sprite is back to IdleRight.
		// A second click swaps them back, and both weapons stay owned.
		Assert.True(Host.Click("Change weapon"));
		Host.Run(1);
		Assert.Equal(new Rect(900, 100, 100, 100), Drawn("Sword"));
		Assert.Equal(new Rect(960, 160, 40, 40), Drawn("Hurley"));
		Assert.Equal(Hero.Item.Sword, w.heroScript.currentItem);
		Assert.Equal("IdleRight", w.sprite.GetComponent<SuperSprite>().CurrentAnimationName);

		Host.Click("Change weapon");
		Host.Run(1);
		Assert.Equal(new Rect(900, 100, 100, 100), Drawn("Hurley"));
		Assert.True(Inventory.hasSword && Inventory.hasHurley);
	}

	// A weapon icon: big in front, small behind, passing a middle size between.
	static GameObject Icon (string weapon, bool inFront)
	{
		// Both icons share the same three rectangles; swordInfront picks which end an icon starts
		// at.
		SwordIcon icon = new GameObject(weapon + "Icon").AddComponent<SwordIcon>();
		icon.swordTexture = HeroWorld.Texture(weapon);
		icon.swordInfront = inFront;
		icon.swordLeft = 900; icon.swordTop = 100; icon.swordWidth = 100; icon.swordHeight = 100;
		icon.swordMidLeft = 930; icon.swordMidTop = 130; icon.swordMidWidth = 70; icon.swordMidHeight = 70;
		icon.swordSmallLeft = 960; icon.swordSmallTop = 160; icon.swordSmallWidth = 40; icon.swordSmallHeight = 40;
		return icon.gameObject;
	}

	static Rect Drawn (string texture)
	{
		// Single fails the test if the texture is drawn zero times or more than once in the frame.
		Rect r = Host.Drawn.Single(d => d.texture != null && d.texture.name == texture).rect;
		// Each value is rounded with MathF.Round, so an icon that has nearly finished moving, at x
		// 899.7 for example, still equals 900.
		return new Rect(System.MathF.Round(r.x), System.MathF.Round(r.y), System.MathF.Round(r.width), System.MathF.Round(r.height));
	}

	[Fact]
	public void AnEnemyStraightBelowTheHerosBlowIsKnockedDownAndKnockUpDownPushesAllBelowDown ()
	{
		Inventory.hasSword = true;
		new HeroWorld(Vector3.zero).Wake();
		EnemyDamage below = HeroLevel.Dummy(new Vector3(0, -4, 0), 5).GetComponent<EnemyDamage>();
		HeroWorld.Click(below.transform.position);
		Assert.True(Host.StepUntil(() => below.Health < 5, 100));
		// A hit on an enemy straight below the hero gives it a downward impact, with y under -1.
		Assert.True(below.impact.y < -1, "impact " + below.impact);

		GameObject bull = new GameObject("Bull"), left = new GameObject("Left"), under = new GameObject("Under");
		left.transform.position = new Vector3(-20, -21, 0);
		under.transform.position = new Vector3(0, -30, 0);
		// KnockUpDown is called on bare objects with the bull at the origin: one to the side at
		// (-20, -21) and one straight under at (0, -30). After 1.2 s, each is 5 units lower, at
		// -26 and -35, whatever its horizontal offset.
		new KnockBack().KnockUpDown(bull, left);
		new KnockBack().KnockUpDown(bull, under);
		Host.Run(1.2f);
		Assert.Equal(-26, left.transform.position.y, 0.01f);
		Assert.Equal(-35, under.transform.position.y, 0.01f);
	}

	[Fact]
	public void RotateAboutTurnsAnEnemyAroundThePointItIsGiven ()
	{
		GameObject body = new GameObject("Body");
		body.transform.position = new Vector3(3, 1, 0);
		// The Entity gets a CharacterController and one frame to start up before it is rotated.
		body.AddComponent<CharacterController>();
		Entity e = body.AddComponent<Entity>();
		Host.Step();
		// Turning the offset (2, 0) from (1, 1, 0) by 90 degrees gives (0, 2), so the body should
		// end at (1, 3).
		e.RotateAbout(body.transform.position, new Vector3(1, 1, 0), 90);
		Assert.True(Vector3.Distance(new Vector3(1, 3, 0), body.transform.position) < 0.01f, "at " + body.transform.position);
	}
}
