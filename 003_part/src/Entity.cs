/*
 * Base behaviour for characters moving on the z = 0 plane, with two heading styles. Turn,
 * LookAtTarget, Strafe and Walk work on the transform directly. The methods ending in New, plus
 * RotateAbout, change only the up and right fields, which WalkNew then follows through the
 * CharacterController. WalkNew also gives way to an EnemyDamage knockback while one is active.
 * Helpers measure angles to targets and sort directions into eight compass sectors.
 */
using UnityEngine;

public class Entity : MonoBehaviour {

    
    public float speed;
    public float mass = 1.0f;
    public bool alive;

    protected enum Direction
    {
        West = 1,
        NW = 2,
        North = 3,
        NE = 4, 
        East = 5,
        SE = 6,
        South = 7,
        SW = 8,
        NONE = 9
    }

    protected Direction currentDirection;
    protected CharacterController charController;

    protected Vector3 basis = new Vector3(0, 0, -1.0f);
    protected Vector3 globalUp = new Vector3(0, 0, 1.0f);
    public Vector3 up;
    public Vector3 right;

    public void Start()
    {
        charController = GetComponent("CharacterController") as CharacterController;
        // The fields start as copies of the transform's axes and differ from them only after the
        // New methods or RotateAbout.
        up = transform.up;
        right = transform.right;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public float GetAngleBetweenTarget(Vector3 direction, Transform target)
    {
        return Vector3.Angle(direction, GetDisplacement(target.transform));
    }

    public Vector3 GetDisplacement(Transform target)
    {
        return target.position - transform.position;
    }

    /// <summary>
    /// Turns the up and right fields by angle about the forward axis, then moves the controller by
    /// the step that takes position to its place turned by angle about rotatePoint.
    /// </summary>
    public void RotateAbout(Vector3 position, Vector3 rotatePoint, float angle) {
        Quaternion rotation = Quaternion.AngleAxis(angle, transform.forward);

        right = rotation * right;
        up = rotation * up;

        // The step is the orbit offset. With forward along +z, position (2,0,0), rotatePoint at
        // the origin and 90 degrees, the rotated point is (0,2,0) and the move is (-2,2,0).
        Vector3 difference = (rotation * (position - rotatePoint) + rotatePoint) - position;
        charController.Move(difference);
    }
    public void Turn(float angle)
    {
        Quaternion rotation = Quaternion.AngleAxis(angle, transform.forward);

        transform.right = rotation * transform.right;
        transform.up = rotation * transform.up;
    }

    public void TurnNew(float angle)
    {
        Quaternion rotation = Quaternion.AngleAxis(angle, transform.forward);

        right = rotation * right;
        up = rotation * up;
    }

    public void LookAtTarget(Vector3 target)
    {
        Vector3 lookAt = target - transform.position;
        lookAt.Normalize();
        // Up is set to point away from the target, so the transform's negative up axis faces it.
        transform.up = -lookAt;
    }

    public void LookAtTargetNew(Vector3 target)
    {
        Vector3 lookAt = target - transform.position;
        // Depth is dropped before normalizing. A target at the same x and y gives a zero vector,
        // and WalkNew then stands still.
        lookAt = new Vector3(lookAt.x, lookAt.y, 0);
        lookAt.Normalize();
        up = lookAt;
    }

    public void LookToAngle(float angle)
    {
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    public void Strafe(float timeDelta)
    {
        transform.position -= transform.right * timeDelta * speed;
    }

    public void Walk(float timeDelta)
    {
        // Translate works in local space here, so up is read as a local direction.
        transform.Translate(up * timeDelta * speed);
    }

    public void WalkNew(float timeDelta)
    {
        if (GetComponent<EnemyDamage>() != null)
        {
            if (GetComponent<EnemyDamage>().weWantToKnockBack)
            {
                // While knocked back, the impulse, doubled, replaces the walk.
                charController.Move(GetComponent<EnemyDamage>().impact * 2 * timeDelta);
            }
            else
            {
                charController.Move(up * timeDelta * speed);
            }
        }
        else
        {
            charController.Move(up * timeDelta * speed);
        }
        // Pins the body to z = 0 after each move.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    public string FindObjectRelative(Transform target) {
        Vector3 relativePosition = transform.InverseTransformPoint(target.position);
        // Points with local x from 0 to 0.1 count as middle, for example x = 0.05.
        if (relativePosition.x > 0.1f) { return "right"; }
        if (relativePosition.x < 0.0f) { return "left"; }
        return "middle";        
    }

    protected Direction getDirection(Vector3 theVector) {
        float theRad = VectorToRadian(theVector);
        float degree = theRad * Mathf.Rad2Deg;

        // The sectors are 45 degrees wide, centred on East at 0 and North at 90. (1,1) gives 45
        // degrees and NE; (0,-1) gives -90 and South. NONE is returned only when degree is NaN,
        // since every comparison then fails.
        if (degree >= 157.5) { return Direction.West; }
        if (degree < 157.5 && degree >= 112.5) { return Direction.NW; }
        if (degree < 112.5 && degree >= 67.5) { return Direction.North; }
        if (degree < 67.5 && degree >= 22.5) { return Direction.NE; }
        if (degree < 22.5 && degree >= -22.5) { return Direction.East; }
        if (degree < -22.5 && degree >= -67.5) { return Direction.SE; }
        if (degree < -67.5 && degree >= -112.5) { return Direction.South; }
        if (degree < -112.5 && degree >= -157.5) { return Direction.SW; }
        if (degree < -157.5) { return Direction.West; }
        return Direction.NONE;
    }

    public float VectorToRadian(Vector3 vector)
    {
        // Atan2 already returns values from -π to π, so the loops below only act on values outside
        // that range.
        float rad = Mathf.Atan2(vector.y, vector.x);
        while (rad < -Mathf.PI) rad += Mathf.PI * 2;
        while (rad > Mathf.PI) rad -= Mathf.PI * 2;
        return rad;
    }
}
