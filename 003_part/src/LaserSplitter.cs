/*
 * Splits an incoming laser into a horizontal beam each way. The emitter sends SplitLaser every
 * frame while its beam hits this splitter. SplitLaser casts rays left and right, ends each side of
 * the line at a receiver, at the hero, or 100 units out when nothing is hit, and sends Activate to
 * any receiver it reaches. StopSplitting only hides the line.
 */
using UnityEngine;

public class LaserSplitter : MonoBehaviour
{
    public LineRenderer lr;

    Transform leftHit;
    Transform rightHit;

    // Use this for initialization
    void Start()
    {
        lr = gameObject.GetComponent<LineRenderer>();
        // The line stays hidden until the first SplitLaser call; its two vertices hold the left
        // and right ends.
        lr.enabled = false;
        lr.SetVertexCount(2);
    }

    public void SplitLaser()
    {
        lr.enabled = true;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.left, out hit)) // you can change direction here
        {
            // A hit on anything other than a receiver or the hero leaves that end of the line
            // where the previous call put it.
            if (hit.collider.tag == "Reciever")
            {
                leftHit = hit.collider.transform;
                // The end is drawn 0.95 units short of the receiver's x, at the splitter's height
                // and at z 0.
                lr.SetPosition(0, new Vector3(leftHit.position.x + 0.95f, transform.position.y, 0.0f));
                // This must arrive every frame, because the receiver switches itself off after any
                // frame without it.
                leftHit.BroadcastMessage("Activate");
            }
            else
            if (hit.collider.tag == "Hero")
            {
                leftHit = hit.collider.transform;
                lr.SetPosition(0, new Vector3(leftHit.position.x, transform.position.y, 0.0f));
                Deactivate(leftHit);
            }
        }
        else 
        {
            // No hit: the left end lies 100 units out; for example, a splitter at x 3 draws to x
            // -97.
            lr.SetPosition(0, new Vector3(transform.position.x - 100, transform.position.y, 0.0f));
            Deactivate(leftHit);
        }

        RaycastHit hit2;
        if (Physics.Raycast(transform.position, Vector3.right, out hit2)) // you can change direction here
        {
            if (hit2.collider.tag == "Reciever")
            {
                rightHit = hit2.collider.transform;
                // Mirrors the left side: the end stops 0.95 units before the receiver's x.
                lr.SetPosition(1, new Vector3(rightHit.position.x - 0.95f, transform.position.y, 0.0f));
                rightHit.BroadcastMessage("Activate");
            }
            else
            if (hit2.collider.tag == "Hero")
            {
                rightHit = hit2.collider.transform;
                lr.SetPosition(1, new Vector3(rightHit.position.x, transform.position.y, 0.0f));
            }
        }
        else 
        {
            lr.SetPosition(1, new Vector3(transform.position.x + 100, transform.position.y, 0.0f));
            Deactivate(rightHit);
        }

    }

    void Deactivate(Transform reciever)
    {
        if (reciever != null)
        {
            reciever = null;
        }   
    }

    public void StopSplitting()
    {
        lr.enabled = false;
    }

}
