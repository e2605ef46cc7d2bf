/*
 * Tints this renderer's material through _TintColor. While flashing, the tint ramps from
 * colorStart to colorEnd over duration and then restarts; otherwise it stays at colorStart.
 */
using UnityEngine;

public class DamageFlash : MonoBehaviour 
{
	public Color colorStart = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public Color colorEnd = new Color(0.75f, 0.0625f, 0.0625f, 0.5f);
	public float duration = 1.0f;
	
	private Color tint;
	public bool flashing = false;
	
	void OnEnable ()
	{
		if(flashing)
		{
			flashing = false;
		}
	}

	void Update () 
	{
		if(flashing)
		{
			// With duration 1 at Time.time 2.25, t is 0.25, a quarter of the way to colorEnd.
			float t = Mathf.Repeat(Time.time, duration) / duration;
			tint = Color.Lerp(colorStart, colorEnd, t);
			renderer.material.SetColor("_TintColor", tint);
		}

		else
		{
			renderer.material.SetColor("_TintColor", colorStart);
		}
	}

	public void Flash(bool on)
	{
		flashing = on;
	}
}
