/*
 * One shared static debug string, readable and writable from any code.
 */
using UnityEngine;

public class iPadConsole : MonoBehaviour {
	
	public static string iPadDebug = "nothing to report";
	
	
}
