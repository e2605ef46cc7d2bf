/*
 * Plays Morrigan's animations through a SuperSprite that is cached in Start. Morrigan's
 * BroadcastMessage calls reach Recover and Idle.
 */
using UnityEngine;
using System.Collections;

public class MorriganAnimation : MonoBehaviour {

    private SuperSprite sprite;
    private GameObject Hero;

    void Start()
    {
        sprite = GetComponent<SuperSprite>();
    }

    public void Hurt()
    {

    }

    void Die()
    {
        sprite.PlayAnim("Death");
    }

    void Recover()
    {
        sprite.DoAnim("Recover");
    }

    void Idle()
    {
        sprite.DoAnim("Idle");
    }

    void Blink()
    {
        Debug.Log("Blinking");
    }

    IEnumerator blinkDelay()
    {
        // The delay is drawn once, before the loop, so every blink repeats at one fixed interval
        // of 2 to 4 seconds.
        float delay = Random.Range(2f, 4f);
        while (true)
        {
            yield return new WaitForSeconds(delay);
            sprite.DoAnim("Blink");
        }
    }
}
