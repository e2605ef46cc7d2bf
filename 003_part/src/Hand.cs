/*
 * Moves this object left to a turning point, pauses, moves back past its start, and pauses again
 * with touchGlow shown, looping through the Doing states. Meanwhile bird rises at speed while the
 * glow is visible and sinks otherwise.
 */
using UnityEngine;

public class Hand : MonoBehaviour {

	private Vector3 place,origPos;
	public float speed;
	private float stopTime;
	public GameObject bird,touchGlow;

	public enum Doing{
		Left,
		Right,
		Stop,
	}
	public Doing doing;
	private Doing nextDoing;

	// Use this for initialization
	void Start () {
		touchGlow.renderer.enabled = false;
		stopTime = 0;
		doing = Doing.Left;
		origPos = transform.position;
		// In wasteland levels the turning point is 1.5 units left of the start; elsewhere it is
		// world x = 1.
		if(Application.loadedLevelName.StartsWith("wasteland")) place = new Vector3(transform.position.x-1.5f , transform.position.y,transform.position.z);
		else place = new Vector3(1f, transform.position.y,transform.position.z);
		// An unset speed defaults to 2.
		if(speed == 0) speed = 2f;
	}
	
	// Update is called once per frame
	void Update () {
	
		Move();
	}

	private void Move(){
		if(touchGlow.renderer.enabled) bird.transform.Translate(Vector3.up*Time.deltaTime*speed);
		else if(Application.loadedLevelName.StartsWith("wasteland")) bird.transform.Translate(Vector3.down*Time.deltaTime);
		else bird.transform.Translate(Vector3.down*Time.deltaTime*speed/1.75f);
		switch(doing){
		case Doing.Left:
			transform.Translate(Vector3.left * Time.deltaTime * speed);
			if(transform.position.x < place.x){
				nextDoing = Doing.Right;
				doing = Doing.Stop;
			}
			break;
		case Doing.Right:
			transform.Translate(Vector3.right * Time.deltaTime * speed);
			if(transform.position.x > origPos.x){
				nextDoing = Doing.Left;
				doing = Doing.Stop;
				touchGlow.renderer.enabled = true;
			}
			break;
		case Doing.Stop:
			// Each pause lasts about 2 seconds of accumulated deltaTime, then switches to
			// nextDoing.
			if(stopTime < 2) stopTime += Time.deltaTime;
			else {
				touchGlow.renderer.enabled = false;
				doing = nextDoing;
				stopTime = 0;
			}
			break;
		}
	}
}
