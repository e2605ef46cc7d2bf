using UnityEngine;

public class HealthIncrease : MonoBehaviour {
	
	public int amountToIncrease = 1;
	
	/// <summary>
	/// Raises both the cap and the current health by the same amount so the pickup also heals.
	/// </summary>
	public void IncreaseMaxHealth()
	{
		HealthLevel.maxHealth += amountToIncrease;
		HealthLevel.kuHealth += amountToIncrease;
		//destroy the whole model, else you will see the model float on the ground
		DestroyImmediate(transform.parent.gameObject);
	}
}
