/*
 * Knocks the dummy down on damage and stands it back up. TakeDamage broadcasts Hit, plays its
 * audio, sends TrainingDummyHit upwards and starts DummyStand, and isDead makes it ignore further
 * damage until that coroutine restores it 3.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamage_TrainingDummy : MonoBehaviour
{
    public bool isDead;
    public bool stayDead;
    public float MoveXa;
    public float MoveYa;
    public float MoveXb;
    public float MoveYb;
    public GameObject LeftGuard;
    public GameObject RightGuard;

    public void TakeDamage(int Damage)
    {
        if (!isDead)
        {
			BroadcastMessage("Hit");
			playSound ();
            isDead = true;
            
            SendMessageUpwards("TrainingDummyHit");
            StartCoroutine("DummyStand");
        }
    }

    void MoveGuards()
    {
        // The guards take the configured x and y but keep this dummy's z.
        LeftGuard.transform.position = new Vector3(MoveXa,MoveYa,transform.position.z);
        RightGuard.transform.position = new Vector3(MoveXb,MoveYb,transform.position.z);
    }
    void playSound()
    {
        audio.Play();
    }
    IEnumerator DummyStand()
    {
        yield return new WaitForSeconds(3.2f);
        // With stayDead set, isDead stays true, so all later damage is ignored.
        if (!stayDead)
        {
            transform.GetComponentInChildren<PackedSprite>().PlayAnim("Standing");
            isDead = false;
        }
    }

}
