/*
 * Plays the sprite's Blink animation forever, at random gaps of one to four seconds, from a
 * coroutine started in Start that ends with the object.
 */
using UnityEngine;
using System.Collections;

public class EyeBlink : MonoBehaviour {

    private PackedSprite packedSprite;

    void Awake()
    {
        packedSprite = GetComponent<PackedSprite>();
    }

	// Use this for initialization
    void Start()
    {
        StartCoroutine("Blink");
    }

    public IEnumerator Blink()
    {
        while (true)
        {
            float randomWait = Random.Range(1.0f, 4.0f);
            yield return new WaitForSeconds(randomWait);
            packedSprite.DoAnim("Blink");
        }
    }
}
