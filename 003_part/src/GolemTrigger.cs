/*
 * Sends a golem walking left when the hero enters, then removes it after 120 seconds. While
 * isWalking is set, Update keeps the walk going and repeats the sprite lookup, the StartMoving
 * broadcast and the Walk animation every frame.
 */
using UnityEngine;
using System.Collections;

public class GolemTrigger : MonoBehaviour
{

    public float walkSpeed;
    public GameObject golem;
    public GameObject golemGO;
    PackedSprite golemPS;
    public bool isWalking;
    void Awake()
    {
        isWalking = false;
    }
    void Update()
    {
        if (isWalking)
        {
            // Walking control
            float moveDistance = walkSpeed * Time.deltaTime;
            golem.transform.Translate(Vector3.left * moveDistance);
            golemPS = golemGO.GetComponent<PackedSprite>();
            golem.BroadcastMessage("StartMoving");
            golemPS.DoAnim("Walk");

        }

    }

    void OnTriggerEnter(Collider other)
    {
        // Entering again while the golem walks, or once it is gone, does nothing.
        if (other.tag == ("Hero") && !isWalking && golem != null)
        {
            isWalking = true;
            StartCoroutine("DestroyGolem");
        }
    }

    /// <summary>
    /// The wait counts scaled game time; after it the golem is stopped and destroyed and isWalking
    /// is cleared.
    /// </summary>
    IEnumerator DestroyGolem()
    {
        yield return new WaitForSeconds(120);
        golem.BroadcastMessage("StopMoving");
        Destroy(golem.gameObject);
        isWalking = false;
    }
}
