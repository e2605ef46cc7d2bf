using UnityEngine;

/// <summary>
/// The hero's health, kept across levels. A new game starts with ten points, full.
/// </summary>
public class HealthLevel {
	public static int maxHealth = 10;
	public static int kuHealth = 10;
}
