using UnityEngine;
using System.Collections;

public class BullSteam : MonoBehaviour {
	/// <summary>
	/// True sets emission to 15 at once; false lets it run one more second before emission drops to
	/// 0.
	/// </summary>
	private void SteamOn(bool on)
	{
		if (on)
		{
			particleSystem.emissionRate = 15;
		}
		
		else
		{
			StartCoroutine("SteamDeath");
		}
		
	}
	
	private IEnumerator SteamDeath()
	{
		yield return new WaitForSeconds(1);
		particleSystem.emissionRate = 0;
	}
	
	public void SteamOff()
	{
		Destroy(this.gameObject);
	}
}
