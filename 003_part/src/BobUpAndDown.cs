/*
 * Bobs the object vertically between its starting local y and y plus BobAmount; with BobAmount 1,
 * at Time.time 1.5 the offset is 0.5.
 */
using UnityEngine;

public class BobUpAndDown : MonoBehaviour {
 
    private float yPos;
    public float BobAmount = 1;
 
    void Start ()
    {
        yPos = transform.localPosition.y;
 
    }
 
    void OnEnable()
    {
       
    }
 
    void Update ()
    {
        transform.localPosition = new Vector3 (transform.localPosition.x, yPos + Mathf.PingPong(Time.time, BobAmount), transform.localPosition.z);
    }
 
}
