/*
 * Runs an endless arena. When no enemies remain, it raises the wave number and spends it as a
 * point budget on random enabled enemy types, each costing its Value field. Each frame it drops
 * destroyed or dead enemies from the list, adds ten times their MaxHealth to highScore and saves
 * the arena's record through CombatArenaHighScore when CheckScore passes. Waves past 10 mark the
 * arena completed.
 */
using UnityEngine;
using System.Collections.Generic;


public class WaveManager : MonoBehaviour 
{
	/// <summary>
	/// Live enemies of the current wave; an empty list is what triggers the next wave.
	/// </summary>
	public List<GameObject> enemies;
	/// <summary>
	/// Filled in Start from every object tagged SpawnPoint; each one needs a child ParticleSystem
	/// for SpawnTheEnemy.
	/// </summary>
	public GameObject[] spawnPoints;

	private GameObject helikin;
	private GameObject helikinPlus1;
	private GameObject sparkoBot;
	private GameObject sparkoBotPlus1;
	private GameObject sparkoBotPlus2;
	private GameObject savage;
	private GameObject savagePlus1;
	private GameObject savagePlus2;
	private GameObject savageKing;
	private GameObject tinyTroll;
	private GameObject troll;
	private GameObject wolf;
	private GameObject wolfPlus1;
	private GameObject wolfPlus2;
	private GameObject wolfMother;

	/// <summary>
	/// Starts at 1 but is raised before the first spawn, so the first wave is wave 2 with a budget
	/// of 2.
	/// </summary>
	public int currentWave = 1;

	/// <summary>
	/// Each spawn flag enables one roll branch in SpawnEnemies; a type whose flag is off is never
	/// spawned.
	/// </summary>
	public bool spawnSparko;
	public bool spawnPlus1Sparko;
	public bool spawnPlus2Sparko;

	public bool spawnSavage;
	public bool spawnPlus1Savage;
	public bool spawnPlus2Savage;
	public bool spawnKingSavage;

	public bool spawnHelikin;
	public bool spawnPlus1Helikin;

	public bool spawnWolf;
	public bool spawnPlus1Wolf;
	public bool spawnPlus2Wolf;
	public bool spawnMotherWolf;

	public bool spawnTinyTroll;
	public bool spawnTroll;

	/// <summary>
	/// Cost of each type against the wave budget; with these values wave 5 could hold a savage (2)
	/// and a helikin (3).
	/// </summary>
	public int sparkoValue = 1;
	public int sparkoPlus1Value = 2;
	public int sparkoPlus2Value = 3;

	public int savageValue = 2;
	public int savagePlus1Value = 3;
	public int savagePlus2Value = 4;
	public int savageKingValue = 5;

	public int helikinValue = 3;
	public int helikinPlus1Value = 4;

	public int wolfValue = 3;
	public int wolfPlus1Value = 4;
	public int wolfPlus2Value = 5;
	public int wolfMotherValue = 6;

	public int tinyTrollValue = 10;
	public int trollValue = 20;

	/// <summary>
	/// Running score for this session, compared with the stored record after every removal.
	/// </summary>
	public int highScore;
	/// <summary>
	/// Index into CombatArenaHighScore.arenas, 0 to 3 for Arena1 to Arena4.
	/// </summary>
	public int currentArena;
	public string gameId;
	/// <summary>
	/// Index of the last spawn point used, starting at 0.
	/// </summary>
	private int previousRandom;
	
	public int scoreMultipler = 1;
	
	void Start() 
	{
		// Find all of the spawn points in the level
		spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

		// Initialize enemies list
		enemies = new List<GameObject>();

		// Load enemies from Resources
		sparkoBot = (GameObject)Resources.Load("SparkoBotR");
		// Resources.Load returns null for a missing asset, which leaves that prefab field null.
		sparkoBotPlus1 = (GameObject)Resources.Load("SparkoBotRPlus1");
		sparkoBotPlus2 = (GameObject)Resources.Load("SparkoBotRPlus2");

		helikin = (GameObject)Resources.Load("HelikinR");
		helikinPlus1 = (GameObject)Resources.Load("HelikinRPlus1");

		savage = (GameObject)Resources.Load("SavageR");
		savagePlus1 = (GameObject)Resources.Load("SavageRPlus1");
		savagePlus2 = (GameObject)Resources.Load("SavageRPlus2");
		savageKing = (GameObject)Resources.Load("SavageRKing");

		tinyTroll = (GameObject)Resources.Load("TinyTrollR");
		troll = (GameObject)Resources.Load("TrollR");

		wolf = (GameObject)Resources.Load("WolfR");
		wolfPlus1 = (GameObject)Resources.Load("WolfRPlus1");
		wolfPlus2 = (GameObject)Resources.Load("WolfRPlus2");
		wolfMother = (GameObject)Resources.Load("WolfRMother");

		// Set the arena number and game id
		if(Application.loadedLevelName == "Arena1")
		{
			// Scene names Arena1 to Arena4 map to arenas 0 to 3; any other scene leaves
			// currentArena and gameId unchanged.
			currentArena = 0;
			gameId = "06f63acd58";
		}

		else if(Application.loadedLevelName == "Arena2")
		{
			currentArena = 1;
			gameId = "faa805c947";
		}

		else if(Application.loadedLevelName == "Arena3")
		{
			currentArena = 2;
			gameId = "20e512758f";
		}

		else if(Application.loadedLevelName == "Arena4")
		{
			currentArena = 3;
			gameId = "c29c3ee021";
		}
	}
	
	void Update() 
	{
		// Check to see if the enemies are all dead and create new wave
		if(enemies.Count <= 0)
		{
			// Raising the wave before spawning makes each wave's budget one larger than the last.
			currentWave += 1;	
			SpawnEnemies();
		}

		// Check to see if an enemy in the enemies list is missing
		for(int i = 0; i < enemies.Count; i++)
		{
			// If it is missing, remove it from the list so the game knows that the enemy is dead
			if(enemies[i] == null || enemies[i].GetComponent<EnemyDamage>().isDead)
			{		
				// A destroyed enemy scores nothing; only one still present but marked dead adds
				// MaxHealth * 10, so MaxHealth 3 gives 30 points.
				if(enemies[i] != null)
				{
					highScore += enemies[i].GetComponent<EnemyDamage>().MaxHealth * 10;
				}

				// The record is checked and saved on each removal, storing the wave reached along
				// with the score.
				if(CombatArenaHighScore.CheckScore(highScore, currentArena))
				{
					CombatArenaHighScore.arenas[currentArena].highScore = highScore;
					CombatArenaHighScore.arenas[currentArena].highestWave = currentWave;
					CombatArenaHighScore.SaveHighScores();
				}

				enemies.Remove(enemies[i]);
				// Stepping back keeps i on the element that shifted into the removed slot, so that
				// element is checked too.
				i--;
			}
		}
	}

	// Spawn the current wave's Enemies
	void SpawnEnemies()
	{
		// Store the current number of mobs to spawn (currentWave)
		int numEnemiesToSpawn = currentWave;
		// Rolls repeat until the budget reaches exactly 0, or until every chance has missed: the
		// budget only shrinks, so then no enabled enemy fits what is left (a leftover of 1 with
		// sparko disabled, for example) and the wave is spawned without it.
		int spawnChance = 0;
		int missedChances = 0;

		// Example, wave 3 with only sparko (1) and savage (2) enabled: a roll of 2 spends 2, then
		// a roll of 0 spends the last 1, and rolls of any other number only record a miss.
		while(numEnemiesToSpawn > 0)
		{
			// Check bools for what can spawn for specific arena and if the number for current
			// wave takes away from the total current wave enemies
			spawnChance = Random.Range(0, 15);

			// Random.Range with ints excludes 15, so chances run 0 to 14, one per branch below.
			if(spawnSparko == true && spawnChance == 0 && numEnemiesToSpawn - sparkoValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(sparkoBot));
				numEnemiesToSpawn -= sparkoValue;
			}

			else if(spawnHelikin == true && spawnChance == 1 && numEnemiesToSpawn - helikinValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(helikin));
				numEnemiesToSpawn -= helikinValue;
			}

			else if(spawnSavage == true && spawnChance == 2 && numEnemiesToSpawn - savageValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(savage));
				numEnemiesToSpawn -= savageValue;

				// Only allow savages to decay
				enemies[enemies.Count - 1].GetComponent<EnemyDamage>().canDecay = true;
			}

			else if(spawnWolf == true && spawnChance == 3 && numEnemiesToSpawn - wolfValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(wolf));
				numEnemiesToSpawn -= wolfValue;
			}

			else if(spawnTinyTroll == true && spawnChance == 4 && numEnemiesToSpawn - tinyTrollValue >= 0)
			{
				// With the default values tinyTroll (10) and troll (20) fit only while that many
				// points remain, so never before waves 10 and 20.
				enemies.Add(SpawnTheEnemy(tinyTroll));
				numEnemiesToSpawn -= tinyTrollValue;
			}

			else if(spawnTroll == true && spawnChance == 5 && numEnemiesToSpawn - trollValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(troll));
				numEnemiesToSpawn -= trollValue;
			}

			else if(spawnPlus1Savage == true && spawnChance == 6 && numEnemiesToSpawn - savagePlus1Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(savagePlus1));
				numEnemiesToSpawn -= savagePlus1Value;
			}

			else if(spawnPlus2Savage == true && spawnChance == 7 && numEnemiesToSpawn - savagePlus2Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(savagePlus2));
				numEnemiesToSpawn -= savagePlus2Value;
			}

			else if(spawnKingSavage == true && spawnChance == 8 && numEnemiesToSpawn - savageKingValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(savageKing));
				numEnemiesToSpawn -= savageKingValue;
			}

			else if(spawnPlus1Wolf == true && spawnChance == 9 && numEnemiesToSpawn - wolfPlus1Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(wolfPlus1));
				numEnemiesToSpawn -= wolfPlus1Value;
			}

			else if(spawnPlus2Wolf == true && spawnChance == 10 && numEnemiesToSpawn - wolfPlus2Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(wolfPlus2));
				numEnemiesToSpawn -= wolfPlus2Value;
			}

			else if(spawnMotherWolf == true && spawnChance == 11 && numEnemiesToSpawn - wolfMotherValue >= 0)
			{
				enemies.Add(SpawnTheEnemy(wolfMother));
				numEnemiesToSpawn -= wolfMotherValue;
			}

			else if(spawnPlus1Sparko == true && spawnChance == 12 && numEnemiesToSpawn - sparkoPlus1Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(sparkoBotPlus1));
				numEnemiesToSpawn -= sparkoPlus1Value;
			}

			else if(spawnPlus2Sparko == true && spawnChance == 13 && numEnemiesToSpawn - sparkoPlus2Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(sparkoBotPlus2));
				numEnemiesToSpawn -= sparkoPlus2Value;
			}

			else if(spawnPlus1Helikin == true && spawnChance == 14 && numEnemiesToSpawn - helikinPlus1Value >= 0)
			{
				enemies.Add(SpawnTheEnemy(helikinPlus1));
				numEnemiesToSpawn -= helikinPlus1Value;
			}

			else
			{
				// A miss on roll 14 sets bit 14; once rolls 0 to 14 have all missed, the mask is
				// 32767 and the wave ends short.
				missedChances |= 1 << spawnChance;
				if(missedChances == (1 << 15) - 1)
				{
					break;
				}
			}
		}

		// Checked on every spawn after wave 10, so completion is set and saved again each wave.
		if(currentWave > 10)
		{
			if(Application.loadedLevelName == "Arena1")
			{
				CombatArenaHighScore.arenas[0].completed = true;
			}

			else if(Application.loadedLevelName == "Arena2")
			{
				CombatArenaHighScore.arenas[1].completed = true;
			}

			else if(Application.loadedLevelName == "Arena3")
			{
				CombatArenaHighScore.arenas[2].completed = true;
			}

			else if(Application.loadedLevelName == "Arena4")
			{
				CombatArenaHighScore.arenas[3].completed = true;
			}	
		
			CombatArenaHighScore.SaveHighScores();
		}
	}

	// Get a random spawn point and then instantiate a enemy of current wave
	public GameObject SpawnTheEnemy(GameObject theEnemy)
	{		
		// Random.Range with ints excludes the upper bound, so every index of spawnPoints can come
		// out.
		int randomSpawn = Random.Range(0, spawnPoints.Length);
		
		// A repeat of the last point moves on by one, wrapping to 0: with four points, last 3 and
		// roll 3, the enemy uses point 0. With a single point the wrap lands back on 0, so it
		// repeats.
		if (randomSpawn == previousRandom)
		{
			randomSpawn += 1;

			if(randomSpawn >= spawnPoints.Length)
			{
				randomSpawn = 0;
			}
		}

		previousRandom = randomSpawn;
		
		// Plays the first ParticleSystem found on the point or its children before the enemy
		// appears.
		spawnPoints[randomSpawn].GetComponentInChildren<ParticleSystem>().Play();

		GameObject enemy =  Instantiate(theEnemy, spawnPoints[randomSpawn].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	/// <summary>
	/// These helpers pick any spawn point, without the repeat rule or particles, and don't add the
	/// enemy to the enemies list.
	/// </summary>
	public GameObject SpawnHelikin()
	{
		GameObject enemy =  Instantiate(helikin, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	public GameObject SpawnSparkoBot()
	{
		GameObject enemy =  Instantiate(sparkoBot, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	public GameObject SpawnSavage()
	{
		GameObject enemy =  Instantiate(savage, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	public GameObject SpawnTinyTroll()
	{
		GameObject enemy =  Instantiate(tinyTroll, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	public GameObject SpawnTroll()
	{
		GameObject enemy =  Instantiate(troll, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}

	public GameObject SpawnWolf()
	{
		GameObject enemy =  Instantiate(wolf, spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position, Quaternion.identity) as GameObject;
		
		return enemy;
	}
}
