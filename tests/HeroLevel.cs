using UnityEngine;
using Xunit;

// The things a hero's level holds besides the hero (issue 7's tests): enemies, pickups, health
// bottles and the hurley's ball, made as their prefabs would be, awake at once unless said.
public static class HeroLevel
{
	// A plain enemy: it takes damage and is knocked back, and has no mind of its own.
	public static GameObject Dummy (Vector3 at, int health)
	{
		GameObject enemy = new GameObject("Dummy");
		enemy.tag = "Enemy";
		enemy.transform.position = at;
		enemy.AddComponent<BoxCollider>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<EnemyDamage>().Health = health;
		return enemy;
	}

	// A SparkoBot: it chases the object it holds as its hero when within range and zaps it
	// (1 damage within 3 units, every 2 s).
	public static GameObject SparkoBot (Vector3 at, float range)
	{
		GameObject bot = new GameObject("SparkoBot");
		bot.SetActive(false);
		bot.tag = "Enemy";
		bot.transform.position = at;
		bot.AddComponent<CharacterController>();
		bot.AddComponent<AudioSource>();
		EnemyBehaviour_SparkoBot mind = bot.AddComponent<EnemyBehaviour_SparkoBot>();
		mind.range = range;
		EnemyAttack_SparkoBot zap = bot.AddComponent<EnemyAttack_SparkoBot>();
		zap.Range = 3;
		zap.damageAmount = 1;
		zap.attackSound = HeroWorld.Clip("zap");
		bot.AddComponent<EnemyDamage>().Health = 3;
		GameObject sprite = new GameObject("SparkoSprite");
		sprite.transform.parent = bot.transform;
		HeroWorld.Sprites(sprite.AddComponent<PackedSprite>(), new[] { "moveLeft", "moveUp", "moveDown" },
			"attackLeft", "attackUp", "attackDown", "Stun", "death");
		sprite.AddComponent<SparkoBotAnimation>();
		bot.SetActive(true);
		return bot;
	}

	// An interactive object that does what its Interact names when the hero reaches it.
	public static GameObject Interactive (string name, Vector3 at, Interact.Interactions thingToDo)
	{
		GameObject thing = new GameObject(name);
		thing.SetActive(false);
		thing.tag = "Interactive";
		thing.transform.position = at;
		thing.AddComponent<BoxCollider>();
		thing.AddComponent<MeshRenderer>();
		thing.AddComponent<Interact>().thingToDo = thingToDo;
		thing.AddComponent<Interactions>();
		return thing;
	}

	// An inventory item lying in the level (inactive, for its ability to be added).
	public static GameObject Item (string itemName, Vector3 at)
	{
		GameObject item = Interactive(itemName, at, Interact.Interactions.PickUpItem);
		Interactions pickUp = item.GetComponent<Interactions>();
		pickUp.ItemToPickUp = pickUp.ObjectToTargetAfterInteract = item;
		pickUp.FunctionToCall = "AddToInventory";
		item.AddComponent<InventoryItem>().itemName = itemName;
		return item;
	}

	// A health bottle in the level: its collider (named as the game names it) over the bottle.
	public static GameObject Bottle (Vector3 at)
	{
		GameObject bottle = Bottle(new GameObject("HealthBottleCollider"));
		bottle.transform.position = at;
		return bottle;
	}

	// The parts of a health bottle, on a level's object or a prefab.
	public static GameObject Bottle (GameObject bottle)
	{
		bottle.tag = "Interactive";
		bottle.AddComponent<BoxCollider>();
		bottle.AddComponent<AudioSource>().clip = HeroWorld.Clip("gulp");
		bottle.AddComponent<Interact>().thingToDo = Interact.Interactions.PickUpHealth;
		Interactions pickUp = bottle.AddComponent<Interactions>();
		pickUp.healthbottle = pickUp.ItemToPickUp = bottle;
		GameObject mesh = new GameObject("Bottle");
		mesh.AddComponent<MeshRenderer>();
		mesh.transform.parent = bottle.transform;
		return bottle;
	}

	// The hero's level at the origin with his hurley's ball, woken.
	public static HeroWorld WithBall (out GameObject ball)
	{
		HeroWorld w = new HeroWorld(Vector3.zero);
		ball = Ball(w);
		return w.Wake();
	}

	// The hurley's ball, carried by the hero (before the level wakes).
	public static GameObject Ball (HeroWorld w)
	{
		GameObject ball = new GameObject("Ball");
		ball.transform.parent = w.hero.transform;
		ball.transform.localPosition = Vector3.zero;
		ball.AddComponent<SphereCollider>().isTrigger = true;
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<ParticleSystem>();
		ball.AddComponent<AudioSource>();
		ball.AddComponent<Ball>().projectileSound = new[] { HeroWorld.Clip("whack") };
		w.hero.GetComponent<FlickShooter>().Balls = new[] { ball };
		return ball;
	}

	// A finger on the screen over a world point (the mouse position follows it, as on a device).
	public static void Finger (Vector3 world, TouchPhase phase, int taps)
	{
		Vector2 p = HeroWorld.ScreenPoint(world);
		Host.SetMousePosition(p);
		Host.SetTouches(new Touch(p, phase, taps));
	}

	// Only the known noise was logged: GameManager's heap probe, a native call that is not here.
	public static void NoErrors ()
	{
		Assert.All(Host.Errors, e => Assert.Contains("DllNotFoundException", e.ToString()));
	}
}
