/*
 * Draws a vertical laser downward from this object and hands it to a movable splitter when one
 * lies under it. Each frame a downward raycast decides where the beam ends and which splitter, if
 * any, is sent SplitLaser. defaultLasering records whether the beam is running free. When the beam
 * leaves a splitter, that splitter is sent StopSplitting.
 */
using UnityEngine;

public class LaserEmiter : MonoBehaviour
{
    public Vector3 end;
    private LineRenderer lineRenderer;
    public Transform splitter;

    public bool defaultLasering = true;

    // Use this for initialization
    void Start ()
    {
        // When nothing stops the beam, it ends 200 units below the emitter; for example, an
        // emitter at y 5 draws down to y -195.
        SetLaser(transform.position.y - 200);

    }

    // Update is called once per frame
    void Update ()
    {

        

        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit)) // you can change direction here
        {
            if (hit.collider.tag == "Movable")
            {
                // Moving onto a different splitter stops the previous one first, so only the
                // current splitter draws its line.
                if (!defaultLasering && splitter != hit.collider.transform)
                    splitter.BroadcastMessage("StopSplitting");
                splitter = hit.collider.transform;
                defaultLasering = false;
                SetLaser(hit.collider.transform.position.y);
                splitter.BroadcastMessage("SplitLaser");
            }
            else
            if (hit.collider.tag != "Movable" && !defaultLasering)
            {
                // The beam has just left a splitter for a non-movable object, so it goes back to
                // full length rather than stopping at the hit.
                splitter.BroadcastMessage("StopSplitting");
                defaultLasering = true;
                SetLaser(transform.position.y - 200);
            }
            else
            if (hit.collider.tag == "Hero")
            {
                // Reached only while the beam is already free, so the beam ends at the hero's
                // height.
                SetLaser(hit.transform.position.y);
            }
            else
            {
                SetLaser(transform.position.y - 200);
            }
        }
        else
        {
            if (!defaultLasering)
            {
                splitter.BroadcastMessage("StopSplitting");
                defaultLasering = true;
            }
            SetLaser(transform.position.y - 200);
        }
    }

    void SetLaser(float laserEndPoint)
    {
        end = new Vector3(transform.position.x, laserEndPoint, transform.position.z);

        // The LineRenderer is fetched on every call and always given two points, the emitter and
        // the end.
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(2);
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, end);
    }

    void checkSolution()
    {
        
    }

    void solvePuzzle()
    {
        
    }
}
