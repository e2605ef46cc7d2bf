/*
 * Applies one tint to every child. DamageFlash start colours are set while all children are
 * briefly active, the original active set is restored, and then each active renderer's _TintColor
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TintAll : MonoBehaviour {
	
	public Color tint;
	
	// Use this for initialization
	void Start () {
		// GetComponentsInChildren skips inactive objects, so the children are switched on first,
		// and the indices of those already active are kept so they can be restored.
		List<int> indexOfActiveObjects = new List<int>();
		for(int i = 0; i < transform.GetChildCount(); i++)
		{
			Transform child = transform.GetChild(i);
			if(child.gameObject.activeSelf)
				indexOfActiveObjects.Add(i);
			child.gameObject.SetActive(true);
		}
		
		DamageFlash[] damageFlashScripts = GetComponentsInChildren<DamageFlash>();
		foreach (DamageFlash dmgFlash in damageFlashScripts) {
			dmgFlash.colorStart = tint;
		}
		
		for(int i = 0; i < transform.GetChildCount(); i++)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < indexOfActiveObjects.Count; i++)
		{
			transform.GetChild(indexOfActiveObjects[i]).gameObject.SetActive(true);
		}
		
		Renderer[] renderers;
		renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renderers)
		{
			renderer.material.SetColor("_TintColor", tint);
		}
		
		
	}
}
