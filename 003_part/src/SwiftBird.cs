/*
 * Animates a bird that alternates Fly and Hover at random intervals and, once ActivateBirds is
 * called, moves left at speed until its x reaches xPos, where it is destroyed.
 */
using System.Collections;
using UnityEngine;

public class SwiftBird : MonoBehaviour
{
    public float xPos;
    public float speed;

    private PackedSprite swiftPS;

    public GameObject swift;

    private bool birdsActive;

    private void Awake()
    {
        birdsActive = false;

        swiftPS = swift.GetComponent<PackedSprite>();

        StartCoroutine("Randomizer");
    }

    private void Update()
    {
        if (birdsActive)
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed, Space.Self);
        }

        // This check runs even before activation, so a bird placed at or left of xPos is destroyed
        // at once.
        if (transform.position.x <= xPos)
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator Randomizer()
    {
        while (true)
        {
            // With int arguments Random.Range returns 0 or 1, so each wait is 1.4 or 2.8 seconds
            // with even odds.
            float randomWait = Random.Range(0, 2);

            yield return new WaitForSeconds(randomWait == 0 ? 1.4f : 2.8f);

            swiftPS.DoAnim("Fly");

            randomWait = Random.Range(0, 2);

            yield return new WaitForSeconds(randomWait == 0 ? 1.4f : 2.8f);

            swiftPS.DoAnim("Hover");
        }
    }

    private void ActivateBirds()
    {
        birdsActive = true;
    }
}
