/*
 * A reusable shot that rides on its parent until Fire launches it toward the hero. Fire detaches
 * it and aims once, and Update moves it each frame while Activated. The lifeSpan timer, a hit on a
 * HeroWeapon-tagged collider or a collision with an Obstical-tagged object returns it to its
 * stored parent and local position, ready to fire again.
 */
using UnityEngine;
using System.Collections;

public class EnemyProjectile : MonoBehaviour
{
    public bool Activated = false;
    public float Speed = 5;
    public int Damage = 1;
    public float lifeSpan = 3.5f;

    Vector3 StartPos;
    Vector3 Direction;
    public GameObject Hero;
    Transform myParent;
    public ParticleSystem child;

	// Use this for initialization
	void Start ()
    {
        if (Hero == null)
            Hero = GameObject.FindWithTag("Hero");

        // Stored once, so ResetTheProj can put the shot back where it started under its parent.
        StartPos = transform.localPosition;
        myParent = transform.parent;
    }

	// Update is called once per frame
	void Update ()
    {
	    if(Activated == true)
        {
            transform.Translate(Direction * Speed * Time.deltaTime);
        }
	}

    public void Fire()
    {
        // Calling Fire while the shot is already in flight does nothing.
        if(Activated == false)
        {
            // The direction is normalized before z is dropped, so a target at another depth gives
            // a vector shorter than one.
            Direction = (Hero.transform.position - transform.position).normalized;
            Direction.z = 0;
            Activated = true;
            child.particleSystem.enableEmission = true;
            transform.parent = null;
            // A hit ends a flight without its timer, so the old one is stopped before it can
            // reset this shot.
            StopCoroutine("Reset");
            StartCoroutine("Reset");
        }
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(lifeSpan);
        child.particleSystem.enableEmission = false;
        ResetTheProj();
    }

    public void ResetTheProj()
    {
        transform.parent = myParent;
        transform.localPosition = StartPos;
        Activated = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "HeroWeapon")
        {
            // The damage is sent up the struck collider's hierarchy, to whichever of its
            // components or parents have TakeDamage.
            other.gameObject.SendMessageUpwards("TakeDamage", Damage);
            ResetTheProj();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Obstical")
        {
            ResetTheProj();
        }
    }
}
