using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss fight driven by currentPhase: sparko waves, blast and laser cycles, shield-down damage
/// windows, trolls, then a scripted death.
/// </summary>
public class Morrigan : MonoBehaviour
{
    /// <summary>
    /// Numbers in the enum do not follow fight order; Blast3 and Blast4 come after Dead.
    /// </summary>
    public enum Phase
    { 
        Alseep = 0,
        Fight1 = 1,
        Blast1 = 2,
        Laser1 = 3,
        ShieldDown1 = 4,
        SpawnEnemies = 5,
        Fight2 = 6,
        Blast2 = 7,
        Laser2 = 8,
        ShieldDown2 = 9,
        Crows = 10,
        Dead = 11,
        Blast3 = 12,
        Blast4 = 13
    }
    
    //Make scene aware of the current fight phase
    public Phase currentPhase;
    

    private MorriganAttack ma;
    public Collider MyCollider; //Morrigans main collider
    private EnemyDamage healthScript; //for checking morrigans health in checkhealth()

    public GameObject theHero; //public Gameobject as the hero varaibles is not assinged. It shoud be 

    public GameObject[] BarrierSprites; //Collapsed rock into groves
    public GameObject BarrierCollider; //Barrier used between the groves and the tree allowing it to be penetrated
    public GameObject BarrierCollider2; //Barrier used between the groves and the tree allowing it to be penetrated
    public GameObject BarrierCollider3; //Barrier used between the groves and the tree allowing it to be penetrated
    public GameObject lookat;

    public GameObject sparkos;
    public GameObject sparkos2;
    public GameObject troll1;
    public GameObject troll2;
    Vector3 sparkoPlace;
    private GameObject shield;

    public GameObject lights;
    public GameObject overhead;

    private bool troll1Down = false;
    private bool troll2Down = false;
    


	  void Start () 
    {
        ObjectiveReader.SetObjective(23);
        sparkoPlace = sparkos.transform.position;
        shield = GameObject.Find("MorriganSheild");
        ma = GetComponent<MorriganAttack>();
        
        //Assigned MyCollider in variable instead of "collider" for legibility
        healthScript = MyCollider.GetComponent<EnemyDamage>();
        
        // Starting with the collider off keeps Morrigan from being hit until a shield-down phase.
        MyCollider.enabled = false;

        if (theHero == null)
        {
            theHero = GameObject.FindGameObjectWithTag("Hero");
        }
	}


    private void Update()
    {
        switch (currentPhase)
        {
                //Morrigan Alseep
            case Phase.Alseep:
                // Waking happens within 20 units of the hero.
                if (Vector3.Distance(this.transform.position, theHero.transform.position) < 20.0f)
                {
                    currentPhase = Phase.Fight1;
                }
                break;
            case Phase.Fight1:
                if (CheckSparkos(sparkos))
                {
                    currentPhase = Phase.Blast1;
                }
                break;

            case Phase.Blast1:
                ma.Blast();
                break;
            case Phase.Blast3:
                ma.Blast();
                break;
            case Phase.Blast4:
                ma.Blast();
                break;
            case Phase.Laser1:
                ma.Laser();
                break;
            case Phase.ShieldDown1:
                // The ShieldDown phases call Recover every frame while they last.
                CheckHealth();
                BroadcastMessage("Recover");
                break;

            case Phase.SpawnEnemies:
                BroadcastMessage("Idle");
                // SpawnMoreEnemies slides sparkos2 towards the first wave's starting position, and
                // the fight resumes once it gets there.
                if (SpawnMoreEnemies())
                {
                    currentPhase = Phase.Fight2;
                }
                break;
            case Phase.Fight2:
                if (CheckSparkos(sparkos2))
                {
                    currentPhase = Phase.Blast2;
                }
                break;
             case Phase.Blast2:
                 ma.Blast();
                break;
            case Phase.Laser2:
                 ma.Laser();
                break;
             case Phase.ShieldDown2:
                BroadcastMessage("Recover");
                CheckHealth();
                break;
            case Phase.Crows:
                
                
                ma.Blast();
                CheckHealth();
                break;
                
            case Phase.Dead:
                break;

            default:
                break;
        }
    }
    //This event is triggered when Morrigan is defeated
    public void morriganDeathEvent()
    {
        BroadcastMessage("StopDoingThings");
        ObjectiveReader.SetObjective(24);
        currentPhase = Phase.Dead;

        if (troll1 != null)
        {
            // 30 damage is dealt to any troll still referenced when she dies.
            troll1.GetComponent<EnemyDamage>().TakeDamage(30);
        }

        if (troll2 != null)
        {
            troll2.GetComponent<EnemyDamage>().TakeDamage(30);
        }

        //Delays Morriagn death event until the below code has finished running through so that the First Person cameraview fades correctly - if called from the middle of the coroutine it will snap back to the FP view
        StartCoroutine("morriganEventDelay"); 
    }
    //Plays out Morrigan's destruction over a series of delays
    public IEnumerator morriganEventDelay()
    {
        Hero.heroIsActive = false;
        yield return new WaitForSeconds(1f);

        // Lights and the overhead are switched off one second apart before the camera pans to the
        // central tree.
        lights.renderer.enabled = false;

        yield return new WaitForSeconds(1f);
        overhead.renderer.enabled = false;

        yield return new WaitForSeconds(2f);

        Camera.mainCamera.gameObject.GetComponent<CameraCode>().StartPan(lookat.gameObject, false); //Focus on central tree
        yield return new WaitForSeconds(3f);

        foreach (GameObject go in BarrierSprites) //Destroy the growing roots that blocked the hero from Morrigan
        {
            go.GetComponent<MeshRenderer>().enabled = false;
        }
        
        
        Destroy(BarrierCollider.gameObject); //Destroy the load in barriers
        Destroy(BarrierCollider2.gameObject);
        Destroy(BarrierCollider3.gameObject);
        
        yield return new WaitForSeconds(2f);
        
        Camera.mainCamera.gameObject.GetComponent<CameraCode>().PanBackToHero(); //Pan back to the hero
        Hero.heroIsActive = true;
        // The hero is only made active and available again at the very end, after the barriers are
        // gone.
        theHero.GetComponent<Hero>().Available = true;

    }
    //This is a chck for Scene awarness of sparko death
    private bool CheckSparkos(GameObject theSparkos)
    {
        // Returns true when every child is dead, and also when there are no children; each child
        // needs EnemyDamage or this throws.
        int counter = 0;
        for (int i = 0; i < theSparkos.transform.GetChildCount();i++ )
        {
            if (theSparkos.transform.GetChild(i).GetComponent<EnemyDamage>().isDead)
            {
                counter += 1;
            }
        }
        if (counter == theSparkos.transform.GetChildCount())
        {
            return true;
        }
        return false;
   
    }

    //Part of attack pattern, changes fight phase based on whether she has finished blasting or doing the laser attack
    //BlastDone() LaserDone() are called by MorriganAttack.cs to pair each one off

    public void BlastDone()
    {
        if (currentPhase == Phase.Blast1)
        {
            currentPhase = Phase.Laser1;
        }

        else if (currentPhase == Phase.Blast2)
        {
            currentPhase = Phase.Laser2;
        }
    }
    
    /// <summary>
    /// Only Blast3 and Blast4 move on from here, so after Laser1 or Laser2 something outside this
    /// class must set the phase to Blast3 or Blast4.
    /// </summary>
    public void LaserDone()
    {
        if (currentPhase == Phase.Blast3)
        {
            currentPhase = Phase.ShieldDown1;
        }

        else if (currentPhase == Phase.Blast4)
        {
            currentPhase = Phase.ShieldDown2;
        }
    }
    //Used by Update() to check Morriagns Health and chage the phase accordingly
    private void CheckHealth()
    {
        if (currentPhase == Phase.ShieldDown1)
        {
            // Below 80 health the shield comes back up and the second wave is moved in.
            if (healthScript.Health <= 80) 
            {
                currentPhase = Phase.SpawnEnemies;
                SpawnMoreEnemies();
                shield.SetActive(true);
                GetComponent<MorriganAttack>().MyCollider.enabled = false;
            }
        }

        else if (currentPhase == Phase.ShieldDown2 || currentPhase == Phase.Crows)
        {
            // Below 50 health the troll phase starts; this runs every frame, so the troll flags
            // are what keep the drops from repeating.
            if (healthScript.Health <= 50) 
            {
                currentPhase = Phase.Crows;
                StartCoroutine("TrollDelay1");
                if (troll1 != null && troll1.GetComponent<EnemyDamage>().Health <= 0)
                {
                    StartCoroutine("TrollDelay2");
                }
            }
        }
        else
        {
            // Death is only checked outside the ShieldDown and Crows phases.
            if (healthScript.Health <= 0) //if the Enemy goes into the deactivate all enemies
            {
                currentPhase = Phase.Dead;
                morriganDeathEvent();
            }
        }
    }
    //Used by Update() tp respawn sparkos
    private bool SpawnMoreEnemies()
    {
        sparkos2.transform.position = Vector3.MoveTowards(sparkos2.transform.position, sparkoPlace, Time.deltaTime * 16);
        // Arrival is counted within 0.1 units, moving at 16 units a second.
        if (Vector3.Distance(sparkos2.transform.position, sparkoPlace) < 0.1)
        {
            return true;
        }
        return false;
    }
    // used by CheckHealth() 
    private IEnumerator TrollDelay1()
    {
        if (!troll1Down) 
        {
        // Flags are set after the first yield, so coroutines started on the frames before then may
        // move the troll again.
        iTween.MoveBy(troll1, new Vector3(0,-25,0), 1f);
        yield return new WaitForSeconds(1f);
        troll1Down = true;
            Camera.mainCamera.BroadcastMessage("ShakeRotation",0.3f);
        }
    }

    private IEnumerator TrollDelay2()
    {
        if (!troll2Down)
        {
            yield return new WaitForSeconds(1f);
            iTween.MoveBy(troll2, new Vector3(0, -25, 0), 1f);
            troll2Down = true;
            yield return new WaitForSeconds(1f);
            Camera.mainCamera.BroadcastMessage("ShakeRotation", 0.3f);
        }
    }
}
