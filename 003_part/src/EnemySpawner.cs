/*
 * Brings enemies in by waves, in one of two modes fixed in Start. Spawn moves pre-placed groups to
 * random spots around the spawner: sparkoBots, then wolves, mistFairies, helikins and finally the
 * troll. Each group moves only once the previous group has no children left. SpawnEnemies instead
 * clones new enemies as children of the spawner whenever it has none, one more per wave. Update
 * calls the chosen mode every frame, and the childCount checks do the waiting.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

    public int wave;

    public GameObject theSparkoBot;
    public GameObject theHelikin;
    public GameObject theMistFairy;
    public GameObject theWolf;
    GameObject enemyToSpawn;

    SpriteManager spriteManager;

    public float xMin = - 10;
    public float xMax = 10;
    public float yMin = -10;
    public float yMax = 10;

    bool noSpawning = false;

    public GameObject sparkoBots;
    public GameObject helikins;
    public GameObject wolves;
    public GameObject mistFairies;
    public GameObject troll;


    void Start()
    {
        wave = 1;

        // If any of the four prefabs is missing, SpawnEnemies never runs and Spawn does; else only
        // SpawnEnemies runs.
        if (theSparkoBot == null)
        {
            noSpawning = true;
        }
        if (theHelikin == null)
        {
            noSpawning = true;
        }
        if (theMistFairy == null)
        {
            noSpawning = true;
        }
        if (theWolf == null)
        {
            noSpawning = true;
        }
    }

    void Update()
    {
        if (!noSpawning)
        {
            SpawnEnemies();
        }
        else
        {
            Spawn();
        }
    }

    void Spawn()
    {
        // Wave 6 and later do nothing, so the scripted run ends after the troll.
        if (wave < 6)
        {
            // Wave 1 has no condition, so it runs on the first frame.
            if (wave == 1)
            {
                for (int i = 0; i < sparkoBots.transform.childCount; i++)
                {
                    // Each offset is drawn between xMin and xMax and between yMin and yMax around
                    // the spawner. With the defaults, a child lands within 10 units on each axis.
                    float x = Random.Range(xMin, xMax);
                    float y = Random.Range(yMin, yMax);
                    sparkoBots.transform.GetChild(i).transform.position = new Vector3(transform.position.x + x, transform.position.y + y, 0);
                }
                wave++;
            }
            else if (wave == 2 && sparkoBots.transform.childCount <= 0)
            {
                // Reached only once the sparkoBots group is empty, which happens as its members
                // die and leave their parent.
                wolves.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                for (int i = 0; i < wolves.transform.childCount; i++)
                {
                    float x = Random.Range(xMin, xMax);
                    float y = Random.Range(yMin, yMax);
                    wolves.transform.GetChild(i).transform.position = new Vector3(transform.position.x + x, transform.position.y + y, 0);
                }
                wave++;
            }
            else if (wave == 3 && wolves.transform.childCount <= 0)
            {
                mistFairies.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                for (int i = 0; i < mistFairies.transform.childCount; i++)
                {
                    float x = Random.Range(xMin, xMax);
                    float y = Random.Range(yMin, yMax);
                    mistFairies.transform.GetChild(i).transform.position = new Vector3(transform.position.x + x, transform.position.y + y, 0);
                }
                wave++;
            }
            else if (wave == 4 && mistFairies.transform.childCount <= 0)
            {
                helikins.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                for (int i = 0; i < helikins.transform.childCount; i++)
                {
                    float x = Random.Range(xMin, xMax);
                    float y = Random.Range(yMin, yMax);
                    helikins.transform.GetChild(i).transform.position = new Vector3(transform.position.x + x, transform.position.y + y, 0);
                }
                wave++;
            }
            else if (wave == 5 && helikins.transform.childCount <= 0)
            {
                float x = Random.Range(xMin, xMax);
                float y = Random.Range(yMin, yMax);
                // The troll object itself is moved, not its children.
                troll.transform.position = new Vector3(transform.position.x + x, transform.position.y + y, 0);
                wave++;
            }
        }    
    }

    void SpawnEnemies()
    {
        // New enemies are made children of the spawner below, so the next batch waits until all of
        // them are gone or detached.
        if (transform.childCount <= 0)
        {
            // This stays 1 through the whole loop, so every clone made here comes from theHelikin.
            int enemyToShouldSpawn = 1;
            for (int i = 0; i < wave; i++)
            {
                Debug.Log("Spawn Some Enemies");
                float x = Random.Range(xMin, xMax);
                float y = Random.Range(yMin, yMax);
                if (enemyToShouldSpawn == 0)
                {
                    // Positions here are absolute coordinates within the x and y ranges, not
                    // offsets from the spawner.
                    enemyToSpawn = Instantiate(theSparkoBot, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                }
                else if (enemyToShouldSpawn == 1)
                {
                    enemyToSpawn = Instantiate(theHelikin, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                }
                else if (enemyToShouldSpawn == 2)
                {
                    enemyToSpawn = Instantiate(theMistFairy, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                }
                else if (enemyToShouldSpawn == 3)
                {
                    enemyToSpawn = Instantiate(theWolf, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                }
                enemyToSpawn.transform.parent = this.transform;
            }
            // Spawn does not run while this does, so wave counts only these batches.
            wave++;
        }
    }

    void CheckEnemies()
    {
        
    }
}
