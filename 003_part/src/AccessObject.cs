/*
 * Static helpers that find a scene object by name and call a named method on every script on it
 * and its children through BroadcastMessage, passing either no argument or one string, int or
 * float.
 */
using UnityEngine;

public static class AccessObject {

	public static void Access(string ObjectToAccess, string FunctionToAccess)
	{
		// GameObject.Find matches only active objects, and when nothing matches, temp is null.
		GameObject temp = GameObject.Find(ObjectToAccess);
		
		temp.BroadcastMessage(FunctionToAccess);
	}
	public static void Access(string ObjectToAccess, string FunctionToAccess, string value)
	{
		GameObject temp = GameObject.Find(ObjectToAccess);
		
		temp.BroadcastMessage(FunctionToAccess,value);
	}
	public static void Access(string ObjectToAccess, string FunctionToAccess, int value)
	{
		GameObject temp = GameObject.Find(ObjectToAccess);
		
		temp.BroadcastMessage(FunctionToAccess,value);
	}
	public static void Access(string ObjectToAccess, string FunctionToAccess, float value)
	{
		GameObject temp = GameObject.Find(ObjectToAccess);
		
		temp.BroadcastMessage(FunctionToAccess,value);
	}
}
