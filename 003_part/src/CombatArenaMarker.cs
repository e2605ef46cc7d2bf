/*
 * Sets the hero up for the arena when the scene starts: health from the inspector, full health,
 * and the hurley granted. CombatArenaDie passes the hero's death to the WaveManager object as a
 * HeroDead message.
 */
using UnityEngine;

public class CombatArenaMarker : MonoBehaviour {
    public static bool combatArena = true;
    private GameObject hero;
    public int health = 18;
    private GameObject waveManager;

	// Use this for initialization
	void Start () {
        hero = GameObject.FindGameObjectWithTag("Hero");
        HealthLevel.maxHealth = this.health;
        HealthLevel.kuHealth = HealthLevel.maxHealth;
        waveManager = GameObject.Find("WaveManager");
        
        Inventory.hasHurley = true;
	}

    public void CombatArenaDie()
    {
        waveManager.BroadcastMessage("HeroDead");
    }
}
