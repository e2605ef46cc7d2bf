/*
 * Keeps an enemy on a leash around an origin object, whose SphereCollider radius sets the range.
 * Once a second it checks the distance, and when the enemy strays it picks a return point and
 * broadcasts GoBackToOrigin. It then checks once a second for arrival, broadcasts BackAtOrigin and
 * goes back to checking the distance. Only one of the two repeating checks runs at a time, and
 * with no origin found neither runs.
 */
using UnityEngine;

public class EnemyOrigin : MonoBehaviour {

    public GameObject enemyOrigin;

    private float maxDistanceFromOrigin;
    private bool retreat;

    GameObject returnTarget;

    void Start()
    {
        // One empty object is made here and moved for each retreat, so it can be passed as the
        // target.
        returnTarget = new GameObject();

        if (enemyOrigin == null)
        {
            enemyOrigin = GameObject.Find("EnemyOrigin");
        }

        if (enemyOrigin == null)
        {
            retreat = false;
        }
        else
        {
            retreat = true;
            maxDistanceFromOrigin = enemyOrigin.GetComponent<SphereCollider>().radius;
            InvokeRepeating("CheckDistanceToOrigin", 1, 1);
        }
    }

    void CheckDistanceToOrigin()
    {
        if (retreat)
        {
            // Squared lengths are compared to skip a square root: with a radius of 10, the check
            // trips past 100.
            float distance = (enemyOrigin.transform.position - transform.position).sqrMagnitude;

            if (distance > maxDistanceFromOrigin * maxDistanceFromOrigin)
            {
                // The return point lies in a square whose side equals the radius, centred on the
                // origin, at z = 0.
                returnTarget.transform.position = new Vector3(
                    Random.Range(enemyOrigin.transform.position.x - maxDistanceFromOrigin / 2, enemyOrigin.transform.position.x + maxDistanceFromOrigin / 2),
                    Random.Range(enemyOrigin.transform.position.y - maxDistanceFromOrigin / 2, enemyOrigin.transform.position.y + maxDistanceFromOrigin / 2),
                    0);
                BroadcastMessage("GoBackToOrigin", returnTarget);
                CancelInvoke("CheckDistanceToOrigin");
                InvokeRepeating("BackToOrigin", 1, 1);
            }
        }
    }

    void BackToOrigin()
    {
        float targetDistance = (returnTarget.transform.position - transform.position).sqrMagnitude;
        // Arrival means being within the square root of 2, about 1.41 units, of the return point.
        if (targetDistance > 2)
        {
            return;
        }
        else
        {
            Debug.Log("Back at origin");
            BroadcastMessage("BackAtOrigin");
            CancelInvoke("BackToOrigin");
            InvokeRepeating("CheckDistanceToOrigin", 1, 1);
        }
    }
}
