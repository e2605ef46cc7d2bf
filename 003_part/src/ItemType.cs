/*
 * Names two item categories with fixed values: Items is 0, Weapons is 1.
 */
using UnityEngine;

public enum ItemType {
	Items = 0,
	Weapons = 1
}
