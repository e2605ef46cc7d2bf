using UnityEngine;

public class RandFuncs {
	/// <summary>
	/// Shuffles the array in place, every order equally likely.
	/// </summary>
	public static void Shuffle (int[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}
	}
}
