/*
 * A balloon take-off cutscene that ends in a level load. Activate runs TakeOff, which moves the
 * hero aside, points the main camera at the flying bird and plays its animations. TakeOff then
 * sets flyAway so Update moves the balloon up and right. Five seconds later a fade is added on
 * levelLoader and objective 14 is set.
 */
using UnityEngine;
using System.Collections;

public class GroundBalloon : MonoBehaviour
{

    private bool activate = false;
    private bool flyAway = false;
    public float speed;
    public string levelToLoad;
    public GameObject KuState;
    private PackedSprite BirdActivate;
    public GameObject FlyingBird;

    public GameObject levelLoader;

    void Awake()
    {
        BirdActivate = FlyingBird.GetComponent<PackedSprite>();
        flyAway = false;
    }

    void Start()
    {
        KuState = GameObject.FindGameObjectWithTag("Hero");
        activate = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (activate == true)
        {
            // Checked every frame from the moment TakeOff starts, so a balloon already at or above
            // y = -20 loads the level on the next frame. Starting from y = -30 with speed 2, the
            // flight reaches -20 after 5 seconds.
            if (transform.position.y >= -20)
            {
                Application.LoadLevel(levelToLoad);
            }
        }

        if (flyAway == true)
        {
            // Moves speed units per second along each world axis while the sprite is held at a
            // fixed 28-degree tilt.
            transform.Translate((Vector3.right + Vector3.up) * Time.deltaTime * speed, Space.World);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 28));
        }

    }

    public void Activate()
    {
        StartCoroutine("TakeOff");
    }

    IEnumerator TakeOff()
    {
        if (enabled)
        {
            activate = true;
            // Shifts the hero 200 units along its own negative x axis.
            KuState.transform.Translate(Vector3.right * -200);
            Camera.mainCamera.GetComponent<CameraCode>().target = FlyingBird;
            BirdActivate.PlayAnim("KuIdle");
            yield return new WaitForSeconds(2f);
            BirdActivate.PlayAnim("TakeOff");
            yield return new WaitForSeconds(1f);
            flyAway = true;
            BirdActivate.PlayAnim("Flying");
            BroadcastMessage("StartMoving");
            yield return new WaitForSeconds(5f);
            levelLoader.transform.gameObject.AddComponent<FadeInOut>();
            levelLoader.BroadcastMessage("FadeIn", false);
            ObjectiveReader.SetObjective(14);
        }
    }
}
