/*
 * Debug-build cheat keys. In debug builds, each frame checks keys that log state, set health,
 * cycle or use inventory items, and raise speed.
 */
using UnityEngine;

/// <summary>
/// Allows you to read and edit inputs from the player, as well as debug stuff.
/// </summary>
public class HeroInput : MonoBehaviour
{
    public bool isDebug;

    void Start()
    {
        isDebug = Debug.isDebugBuild;
    }

    private void Update()
    {
        if(isDebug)
        {   
            GetInput();
        }
    }

    void GetInput()
    {   
        // GetKeyUp fires once, on release. The S, H and R checks below use GetKey and repeat on
        // every frame the key is held.
        if ( Input.GetKeyUp(KeyCode.P) ) {
            Debug.Log("heroIsActive = " + Hero.heroIsActive);
            Debug.Log("IsPaused = " + IsPaused.isPaused);
        }   

        if ( Input.GetKeyUp(KeyCode.A) ) {
            Debug.Log(Camera.allCameras[0].transform.position);
        }    
        
        if (Input.GetKeyUp(KeyCode.D))
        {
            // Sets health to 2 directly, without any damage, flash or knockback.
            HealthLevel.kuHealth = 2;
        }
        
        if(Input.GetKeyUp(KeyCode.LeftBracket))
        {
            gameObject.GetComponent<HeroInventory>().PreviousInventoryItem();
        }

        if(Input.GetKeyUp(KeyCode.RightBracket))
        {
           gameObject.GetComponent<HeroInventory>().NextInventoryItem();
        }

        if(Input.GetMouseButtonUp(1))
        {
            // Uses the active item by its name; nothing happens when no item is active.
            if(gameObject.GetComponent<Hero>().activeItem != null)
            {
                gameObject.GetComponent<HeroInventory>().UseItem(gameObject.GetComponent<Hero>().activeItem.itemName);
            }
        }

        if (Input.GetKey(KeyCode.S))
        {
            gameObject.GetComponent<Hero>().Speed = 12;
        }


        if (Input.GetKey(KeyCode.H)) {
            HealthLevel.kuHealth = HealthLevel.maxHealth;
        }

        if ( Input.GetKey(KeyCode.R) ) {
            Debug.Log("Language = " + Language.theLanguage);   
        }
    }
}
