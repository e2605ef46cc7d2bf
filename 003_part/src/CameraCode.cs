/*
 * Camera controller that recomputes the world-space corners of the view every frame, then runs one
 * of four behaviours chosen by state: following a target inside rectangular bounds, panning to
 * another object, returning to the target, or tilting under a mouse drag. Other scripts call
 * StartPan, which switches to panTo and usually disables the hero, and PanBackToHero, which
 * switches to panBack. panBack gives control back to the hero and returns to follow once the
 * camera is within 0.1 units of the clamped target. Start also tells the GameManager the level is
 * loaded and, during a transition, places two black backdrops beside the TransitionBorders object.
 */
using UnityEngine;

public class CameraCode : MonoBehaviour {
	
	public enum States { follow, panTo, panBack, rotateAround };
	
	public GameObject target;
	/// <summary>
	/// Camera depth captured in Start; every move writes this z back, so only x and y change.
	/// </summary>
	private float zPos;
	public States state;
	private GameObject panTarget;
	private Transform myTransform;
	/// <summary>
	/// Set true in Start only when the initial state is not rotateAround, so a camera that starts
	/// in rotateAround ignores the mouse until CanRotate(true) is called.
	/// </summary>
	private bool canRotate;
	private float angleX;
	private float angleY;
	private float angleZ;
	private GameObject gameManager;
	public GameObject blackBack1, blackBack2;

	public int screenWidth;
	public int screenHeight;
	public bool testResolutions;

	/// <summary>
	/// World points at viewport corners (0,0) and (1,1) on the near clip plane, refreshed each
	/// Update; Follow uses their x values to measure half of the visible width.
	/// </summary>
	public Vector3 bottomLeft;
	public Vector3 topRight;
	public float distRightLimit;
	public float distLeftLimit;
	public float leftLimitOffset;
	public float rightLimitOffset;

	/// <summary>
	/// Bounds for the camera centre. Follow narrows the x range by the limit offsets, while Pan and
	/// PanBack clamp to these values directly.
	/// </summary>
	public float leftLimit=-14;
	public float rightLimit=20;
	public float topLimit=18;
	public float botomLimit=-10;
	
	public float PanSpeed = 1;
	/// <summary>
	/// When true, Pan switches to panBack as soon as it arrives; when false the camera stays on the
	/// pan target until PanBackToHero is called.
	/// </summary>
	private bool PanBackImediatly = true;
	
	/// <summary>
	/// SmoothDamp time for Follow. Update lowers any value above 0.1 by 2 per second back toward
	/// 0.1, so 0.5 returns to 0.1 after about 0.2 s.
	/// </summary>
	public float smoothTime = .1f;
	/// <summary>
	/// Shared by the SmoothDamp calls in Follow and Pan, so momentum carries over when the state
	/// switches between them.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	public float attackSmoothTime = .5f;
	/// <summary>
	/// In RotateAround, true means the camera is easing back to zero rotation.
	/// </summary>
	private bool mouseButtonUp = true;
	
	void OnDestroy()
	{
		gameManager =null;
		blackBack1 = null;
		blackBack2 = null;
		panTarget = null;
		target = null;
		myTransform = null;
	}
	
	void Start () 
	{
		bottomLeft = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
		topRight = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1, 1, camera.nearClipPlane));
		myTransform = transform;	
		// Overrides any inspector value; Pan uses this as its SmoothDamp time.
		PanSpeed = 1;
		zPos = myTransform.position.z;
		
		if(state != States.rotateAround)
		{
			canRotate = true;
		}
	   
	   gameManager = GameObject.FindGameObjectWithTag("GameManager");
	   
	    if(gameManager != null)
		gameManager.BroadcastMessage("LevelLoaded");

        if (Inventory.isTransition)
        {
            GameObject borders = GameObject.Find("TransitionBorders");
            if (borders != null)
            {
                blackBack1 = (GameObject)Instantiate(Resources.Load("blackback"));
                blackBack2 = (GameObject)Instantiate(Resources.Load("blackback"));
                // Half of the backdrop's rendered width, so each backdrop's centre sits half a
                // width outside the border bounds, moved 1 unit inward to overlap the edge. With
                // width 10, the left centre lands at bounds.min.x - 4.
                float blackBackOffset = (blackBack1.transform.renderer.bounds.max.x - blackBack1.transform.renderer.bounds.min.x) * .5f;
                blackBack1.transform.position = new Vector3(borders.transform.renderer.bounds.min.x - blackBackOffset + 1, borders.transform.position.y, .6f);
                blackBack2.transform.position = new Vector3(borders.transform.renderer.bounds.max.x + blackBackOffset - 1, borders.transform.position.y, .6f);
                
            }
        }

	}
	
	void Update () 
	{
		 bottomLeft = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
		topRight = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1, 1, camera.nearClipPlane));
         if (smoothTime > .1f)
         {
             smoothTime -= Time.deltaTime * 2;
         }
         else if (smoothTime < .1f)
         {
             smoothTime = .1f;
         }
        
		switch(state)
		{
		case States.follow: //Follow
			Follow();
			break;
		case States.panTo: //PanTo
			Pan();		
			break;
		case States.panBack:
			PanBack();
			break;
		case States.rotateAround:
			RotateAround();
			break;
				
		}
	}
	
	void Follow() //Follow
	{
		leftLimitOffset = 0;
		rightLimitOffset = 0;
		// Half of the visible width on each side. Any excess over 13.34 is taken off the x range;
		// with a half-width of 15, both offsets are 1.66 and the centre is clamped to [-12.34,
		// 18.34] under the default limits.
		distLeftLimit = myTransform.position.x - bottomLeft.x;
		distRightLimit = topRight.x - myTransform.position.x;
		
		if (distLeftLimit > 13.34f)
		{
			leftLimitOffset = distLeftLimit - 13.34f;
		}
		else
		{
			leftLimitOffset = 0;
		}
		
		if (distRightLimit > 13.34f)
		{
			rightLimitOffset = distRightLimit - 13.34f;
		}
		else
		{
			rightLimitOffset = 0;
		}
	// Nothing moves while target is null; otherwise the clamped target x and y are eased toward
	// with smoothTime.
	if(target != null)
		myTransform.position = Vector3.SmoothDamp(myTransform.position, new Vector3( Mathf.Clamp(target.transform.position.x, leftLimit + leftLimitOffset, rightLimit - rightLimitOffset),
		                                                                             Mathf.Clamp(target.transform.position.y, botomLimit,topLimit),
		                                                                             zPos),
		                                          ref velocity,
		                                          smoothTime);
	}
	
	void Pan()
	{
		// Distance is measured in the xy plane only. The pan target is clamped to the unnarrowed
		// limits, and the camera stops easing within 0.1 units.
		if(Vector3.Distance(new Vector3(myTransform.position.x, myTransform.position.y, 0),
           new Vector3(Mathf.Clamp(panTarget.transform.position.x, leftLimit, rightLimit),Mathf.Clamp(panTarget.transform.position.y, botomLimit, topLimit),0)) > .1f)
		{	
			myTransform.position = Vector3.SmoothDamp(myTransform.position, new Vector3(Mathf.Clamp(panTarget.transform.position.x, leftLimit, rightLimit),
		                                                                                     Mathf.Clamp(panTarget.transform.position.y, botomLimit, topLimit),
			                                                                                 zPos),
			                                          ref velocity,
			                                          PanSpeed);
		}
		else if(PanBackImediatly)
		{
			state = States.panBack;
		}
	}
	
	public void PanBack()
	{
		// Unlike the eased states, this moves at a constant 15 units per second with MoveTowards.
		// target must be non-null here.
		if(Vector2.Distance(new Vector2(myTransform.position.x, myTransform.position.y), 
           new Vector2(Mathf.Clamp(target.transform.position.x, leftLimit, rightLimit),
		             Mathf.Clamp(target.transform.position.y, botomLimit, topLimit))) > .1f)
		{	
			myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(Mathf.Clamp(target.transform.position.x, leftLimit, rightLimit),
		                                                                                     Mathf.Clamp(target.transform.position.y, botomLimit, topLimit),
			                                                                                 zPos),
			                                           15*Time.deltaTime);
		}
		else
		{
			// Arrival re-enables the hero, so any script that disabled the hero around a pan gets
			// control restored here.
			Hero.heroIsActive = true;
			state = States.follow;
		}
	}
	
	public void StartPan(GameObject thingToPanTo, bool PanBack)
	{
		
		PanBackImediatly = PanBack;
		state = States.panTo;
		panTarget = thingToPanTo;
		// Writes z 0 onto the pan target object itself, moving it in the scene.
		panTarget.transform.position = new Vector3(panTarget.transform.position.x, panTarget.transform.position.y, 0);
		if(Application.loadedLevelName != "intro_bullplatform_Beta")
			Hero.heroIsActive = false;
	}
	
	public void PanBackToHero()
	{
		
		state = States.panBack;
	}
	
	public void Shake(float shakeDuration)
	{
		// These shakes act on Camera.mainCamera rather than on this component's own transform.
		iTween.ShakePosition(Camera.mainCamera.gameObject, Vector3.up, shakeDuration);
	}
	
	public void ShakeRotation(float shakeDuration)
	{
		iTween.ShakeRotation(Camera.mainCamera.gameObject, new Vector3(0f,0.2f,0f), shakeDuration);
	}
	
	public void ShakeRotationZ(float shakeDuration)
	{
		iTween.ShakeRotation(Camera.mainCamera.gameObject, new Vector3(0, 0,1.5f), shakeDuration);
	}
	
	public void RotateAround()
	{
		if(canRotate)
		{
			// While the button is held, mouse deltas add to angleX and angleY, which are clamped
			// to ±0.5 degrees and kept across drags; roll stays 0. The rotation slerps toward that
			// tilt at rate deltaTime*2.
			if(Input.GetMouseButton(0)) 
			{
				
				mouseButtonUp = false;
		        angleX += Input.GetAxis("Mouse X");
		        angleY += Input.GetAxis("Mouse Y");
			    angleX = Mathf.Clamp(angleX, -.5f, .5f);
				angleY = Mathf.Clamp(angleY, -.5f, .5f);
				angleZ = Mathf.Clamp(angleZ, 0, 0);
		        Quaternion rotation = Quaternion.Euler(angleX,angleY,angleZ);
		        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime * 2);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				mouseButtonUp = true;
			}
			
			// After release, the camera slerps toward identity. When both euler x and y read below
			// 0.1, it snaps to identity and clears the flag, which ends the return.
			if(mouseButtonUp)
			{
				Quaternion rotation = Quaternion.Euler (0, 0, 0);
		        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime);
				
				
				if(myTransform.eulerAngles.x < .1f)
				{
					if(myTransform.eulerAngles.y < .1f)
					{
						myTransform.rotation = rotation;
						mouseButtonUp = false;
					}
				}
			}
		}
		
		
	}
	
	public void CanRotate(bool rotate)
	{
		canRotate = rotate;
	}
	
}
