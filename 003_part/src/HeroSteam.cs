using UnityEngine;

/// <summary>
/// This handles Ku's Steam and it's current steamLevel. This steam will be used by the gizmos to add 
/// an extra effect on the shot they do.
/// </summary>
public class HeroSteam : MonoBehaviour
{
    public static int steamLevel = 10;
    public static int STEAM_MAX = 10;
    public static int STARTING_STEAM = 10;
    /// <summary>
    /// Copies STEAM_MAX when the object is created; later changes to the static do not affect it.
    /// </summary>
    private int steamMax = STEAM_MAX;  
    public int steam;

    void Start()
    {    

    }

    void GetSteam(int steamValue)
    {
        steam += steamValue;
        
		// Caps at steamMax; a negative value has no floor.
		if (steam >= steamMax) {
            steam = steamMax;
		}
        steamLevel = steam;
        Debug.Log("Steam Level " + steamLevel);
	}

	public bool UseSteam(int steamValue)
	{
		// Fails without spending any steam when there is not enough; spending the exact amount
		// leaves 0.
		if (steam >= steamValue){
			steam -= steamValue;
            steamLevel = steam;
			return true;
		}
        else
        {
            Debug.Log("Not Enough Steam");
            return false;
        }
	}
    

    private void OnGUI()
    {
    }
}
