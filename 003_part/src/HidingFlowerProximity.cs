/*
 * Plays the flower's QuickHide animation when an object tagged Hero enters this trigger, and plays
 * it in reverse when it leaves.
 */
using UnityEngine;

public class HidingFlowerProximity : MonoBehaviour
{
    PackedSprite HidingFlower;
    public GameObject Flower;


    private void Awake()
    {
        HidingFlower = Flower.GetComponent<PackedSprite>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Hero")
        {
            HidingFlower.DoAnim("QuickHide");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Hero")
        {
            HidingFlower.PlayAnimInReverse("QuickHide");
        }
    }

}
