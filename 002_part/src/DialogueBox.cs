/*
 * Shows a paged, swipeable dialogue strip drawn with Unity's immediate-mode GUI, with two dog
 * pictures that slide in and out beside it. Callers add lines with BuildArray and then call
 * ArrayComplete or DisplayText; setOrigin must name the object that is told when the talk ends.
 * Update turns mouse, touch, axis and button input into changes of dialogueCounter, and it starts
 * the intro and exit coroutines. Each page change slides a hidden tween object with iTween, and
 * OnGUI reads that object's position as the scroll offset for every page. Awake sizes everything,
 * either by scale factors relative to 1024x768 or by fixed pixels on large screens.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class DialogueBox : MonoBehaviour {
    
    public Texture2D bgImage; //the BLACK textbox background
    public Texture2D dog; //big dog
    public Texture2D dogR; //dog resting ----> reverse of big dog
    public Texture2D leftArrow;//grey arrow
    public Texture2D rightArrow;
    public Texture2D leftArrowWhite;
    public Texture2D rightArrowWhite;
    public Texture2D textStart; //Green arrow in front of the text
    public Texture2D textEnd; //Green arrow at the end of the text
    
    /// <summary>
    /// Group rectangle for all GUI drawing, so every other rect here is relative to it. Awake
    /// overwrites the Inspector value in both layouts.
    /// </summary>
    public Rect dialoguePos; //general position
    /// <summary>
    /// In the small layout, Awake treats the Inspector values of these four fields as 1024x768
    /// design units and rescales them. After that, textX follows the tween object's x and acts as
    /// the scroll offset of the whole page strip.
    /// </summary>
    public float textX; //x Offset for textbox.
    public float textY; //y offset for text position
    public float textWidth;
    public float textHeight;
    /// <summary>
    /// Text area as laid out by Awake. origTextPlace keeps a copy as the fixed home position that
    /// hit tests and page targets are measured from.
    /// </summary>
    Rect textPadding;
    
    public int guiDepth; //establishes what is the highest GUI Item to be rendered. //Needed to control the SMALL DOG and BIG DOG renders.
    
    /// <summary>
    /// Read when the component is constructed. The layout uses screen, which Awake reads, while the
    /// hit tests and page targets use these two fields.
    /// </summary>
    private int screenWidth = Screen.width;
    private int screenHeight = Screen.height;
    
    public Rect leftArrowPos;
    public Rect rightArrowPos;
    
    Vector2 screen;
    
    /// <summary>
    /// Size of the background drawn behind each page. OnGUI rewrites textureX for every page it
    /// draws.
    /// </summary>
    public float textureW, textureH,
        textureX;
    
    /// <summary>
    /// Last target x handed to animateTo.
    /// </summary>
    public  float position;
    
    /// <summary>
    /// After Awake, the big-dog values hold the dogs' hidden start positions, which introAnimate
    /// restores before sliding the dogs in.
    /// </summary>
    public float leftBDogX, //big dog X value
        leftBDogY,
        leftSDogX,
        leftSDogY,
        rightBDogX,
        rightBDogY,
        rightSDogX,
        rightSDogY;
        
    /// <summary>
    /// One page per entry. Every navigation check in Update keeps dialogueCounter within
    /// 0..length-1 for a non-empty array.
    /// </summary>
    public Array dialogueArray = new Array();
    public int dialogueCounter; //Func to count what text we are using, and at the end, to clear array.
    public GUIStyle textStyle;
    
    private float yDestination;
    private float xDestination;
    
    public bool initializeAnimation = true; //Intro Animation, triggered after text arrives.
    /// <summary>
    /// One-frame request; Update starts exitAnimate and clears the flag in the same frame.
    /// </summary>
    bool exitAnimation;
    bool enterAnimation;
    
    Rect origTextPlace;
    /// <summary>
    /// True while a press that began on the text is being dragged. It blocks arrow and controller
    /// navigation until release.
    /// </summary>
    bool followFinger;
    /// <summary>
    /// Gap between the pointer and textX at press time, so the text keeps its grab point instead of
    /// jumping under the pointer.
    /// </summary>
    float textOffset;
    float springSpeed; //smooth the tween
    
    bool showNav = true;
    bool arrayComplete;
    bool touched;
    /// <summary>
    /// Set at the end of introAnimate and cleared by exitAnimate. Forward steps and exits wait for
    /// it.
    /// </summary>
    bool finishedAnimating;
    /// <summary>
    /// Angular speed of the sine that drives arrow alpha. With 7 the period is 2π/7, about 0.9 s.
    /// </summary>
    public float changeTime = 7; //THIS IS WHERE ARROWS WILL BLINK
    /// <summary>
    /// Offset added to the sine, shifting the alpha range upward.
    /// </summary>
    public float plusFloat;
    
    private GameObject tweenObject;
    
    private GameObject leftBigDog;
    private GameObject leftSmallDog;
    private GameObject rightBigDog;
    private GameObject rightSmallDog;
    
    public GameObject origin;
    
    /// <summary>
    /// Set when a release leaves the last page in view. It enables the exit by pressing above the
    /// strip.
    /// </summary>
    public bool allowExit;
    bool allowIntro = true; //check to see if we can swipe or play over!!
    /// <summary>
    /// True while exitAnimate runs. It blocks navigation and DisplayText.
    /// </summary>
    bool exiting = false;
    
    bool showRight = false;
    bool showLeft = false;
    public float lerpDerp;
    
    public bool guienabled;
    public bool pc;
    public bool tablet;
    public bool bigger;
    

    /// <summary>
    /// Per-frame press and release flags, recomputed at the top of each Update while the GUI is
    /// shown.
    /// </summary>
    public bool mouseDown;
    public bool mouseUp;	
    
    /// <summary>
    /// Pointer x in pixels at the start and the end of a drag.
    /// </summary>
    public int touchStart;
    public int touchEnd;
    
	/// <summary>
	/// Holds the press time, then on release is replaced by the drag duration.
	/// </summary>
	float swipeTime;
    float swipeDistance;
    public float maxSwipeTime = 0.4f;
    public float minSwipeDistance = 3;
    
    /// <summary>
    /// Makes the axis step one page per push. It is cleared only when the axis reads exactly 0.
    /// </summary>
    bool controllerMoved = false;
    
    /// <summary>
    /// Lays out the strip, arrows, tween object and dogs once, then picks the input mode.
    /// </summary>
    void Awake() {
	    screen = new Vector2(Screen.width,Screen.height);
        
        // Both dimensions must be below 1024x768. A 1024x600 screen takes the fixed-pixel branch.
        if(screen.x < 1024 && screen.y < 768){ //small
            
            bigger = false;
            
            // Both sizes are ratios of the width, so the background keeps its aspect as the screen
            // narrows.
            textureW = 0.8623047f * screen.x;
            
            textureH = 0.28808594f * screen.x;
            
            // Example at 800x600: textureH = 230.47, which is more than 600/3 = 200, so the box is
            // (0, 369.53, 800, 280.47). A narrow 480x700 screen gives 138.3 < 233.3, so the box is
            // the bottom third.
            if(textureH > screen.y / 3)
                dialoguePos = new Rect(0, screen.y - textureH, screen.x,  textureH+50);
            else
                dialoguePos = new Rect(0, screen.y / 3 * 2, screen.x,  screen.y / 3 );
            
            
            textX = textX / 1024 * screen.x;
            
            textY = textY / 768 * screen.y;
            textWidth = textWidth / 1024 * screen.x;
            textHeight = textHeight / 768 * screen.y;
            
            
            leftBDogX = 0;
            leftBDogY = 0;
            leftSDogY = leftSDogY / 768 * screen.y;
            rightBDogX = rightBDogX / 1024 * screen.x;
            rightBDogY = rightBDogY / 768 * screen.y;
            
            // x, width and height scale by the width ratio so the arrow keeps its aspect. y
            // centres the scaled arrow within the dialogue box height.
            leftArrowPos = new Rect(leftArrowPos.x / 1024 * screen.x, dialoguePos.height / 2 - leftArrowPos.height / 1024 * screen.x / 2, leftArrowPos.width / 1024 * screen.x, leftArrowPos.height / 1024 * screen.x);
            rightArrowPos = new Rect(rightArrowPos.x / 1024 * screen.x, dialoguePos.height / 2 - rightArrowPos.height / 1024 * screen.x / 2, rightArrowPos.width / 1024 * screen.x, rightArrowPos.height / 1024 * screen.x);
            
            // Hidden object that carries the scroll position. iTween moves its x, and OnGUI copies
            // x and y back into textX and textY.
            tweenObject = new GameObject(); //This can basically be anything you want; our will hold the botttom-left sign
		    tweenObject.transform.localPosition = new Vector3(textX, tweenObject.transform.localPosition.y, tweenObject.transform.localPosition.z);
		    tweenObject.transform.localPosition = new Vector3(tweenObject.transform.localPosition.x, textY, tweenObject.transform.localPosition.z);
                                                
            leftBigDog = new GameObject(); //big dog ---> looking at text.
            // Starts the dog 0.140625 of the width left of its base and 0.3893229 of the height
            // lower, where it is off the box. introAnimate moves it back by exactly these amounts.
            leftBigDog.transform.localPosition = new Vector3(leftBDogX - 0.140625f * screen.x, leftBigDog.transform.localPosition.y, leftBigDog.transform.localPosition.z);
            
            leftBigDog.transform.localPosition = new Vector3(leftBigDog.transform.localPosition.x, leftBDogY + 0.3893229f * screen.y, leftBigDog.transform.localPosition.z);
                                                
            rightBigDog = new GameObject(); //big dog --> sits back
            rightBigDog.transform.localPosition = new Vector3(rightBDogX + 0.140625f * screen.x, rightBigDog.transform.localPosition.y, rightBigDog.transform.localPosition.z);
                                                
            rightBigDog.transform.localPosition = new Vector3(rightBigDog.transform.localPosition.x, rightBDogY + 0.3893229f * screen.y, rightBigDog.transform.localPosition.z);
        }
        
        else{ //for ipad retina. 
            bigger = true;
            textureW = 883; 
            textureH = 295; 
            
            // On a wider screen the box is 1100 wide and centred. At 2048 wide, x = 1024 - 550 =
            // 474.
            if(screen.x == 1024)
                dialoguePos = new Rect(0, screen.y - textureH, screen.x,  textureH+50);
            else
                dialoguePos = new Rect(screen.x / 2 - 550, screen.y - textureH, 1100,  textureH+50);
            
            leftArrowPos = new Rect(leftArrowPos.x, dialoguePos.height / 2 - leftArrowPos.height / 2, leftArrowPos.width, leftArrowPos.height);
            rightArrowPos = new Rect(rightArrowPos.x, dialoguePos.height / 2 - rightArrowPos.height / 2, rightArrowPos.width, rightArrowPos.height);
            
            //Starting here with ipad retina things. 
            tweenObject = new GameObject(); //This can basically be anything you want; our will hold the botttom-left sign
		    tweenObject.transform.localPosition = new Vector3(textX, tweenObject.transform.localPosition.y, tweenObject.transform.localPosition.z);
		    tweenObject.transform.localPosition = new Vector3(tweenObject.transform.localPosition.x, textY, tweenObject.transform.localPosition.z);
                                                
            leftBigDog = new GameObject(); //big dog ---> looking at text.
            // The fixed 144 and 299 offsets match the MoveBy amounts in introAnimate and
            // exitAnimate.
            leftBigDog.transform.localPosition = new Vector3(leftBDogX - 144, leftBigDog.transform.localPosition.y, leftBigDog.transform.localPosition.z);
            leftBigDog.transform.localPosition = new Vector3(leftBigDog.transform.localPosition.x, leftBDogY + 299, leftBigDog.transform.localPosition.z);
            
            leftSmallDog = new GameObject();
            leftSmallDog.transform.localPosition = new Vector3(leftSDogX - 154, leftSmallDog.transform.localPosition.y, leftSmallDog.transform.localPosition.z);
            leftSmallDog.transform.localPosition = new Vector3(leftSmallDog.transform.localPosition.x, leftSDogY + 181, leftSmallDog.transform.localPosition.z);
                                                
            rightBigDog = new GameObject(); //big dog --> sits back
            rightBigDog.transform.localPosition = new Vector3(rightBDogX + 144, rightBigDog.transform.localPosition.y, rightBigDog.transform.localPosition.z);
            rightBigDog.transform.localPosition = new Vector3(rightBigDog.transform.localPosition.x, rightBDogY + 299, rightBigDog.transform.localPosition.z);
            
            rightSmallDog = new GameObject();
            rightSmallDog.transform.localPosition = new Vector3(rightSDogX + 154, rightSmallDog.transform.localPosition.y, rightSmallDog.transform.localPosition.z);
            rightSmallDog.transform.localPosition = new Vector3(rightSmallDog.transform.localPosition.x, rightSDogY + 181, rightSmallDog.transform.localPosition.z);
        }
        
        textPadding = new Rect(textX, textY, textWidth, textHeight);
        
        // Stores the hidden start positions so each intro can reset the dogs there first.
        leftBDogX = leftBigDog.transform.localPosition.x;
        leftBDogY = leftBigDog.transform.localPosition.y;
        
        rightBDogX = rightBigDog.transform.localPosition.x;
        rightBDogY = rightBigDog.transform.localPosition.y;
        
        origTextPlace = textPadding;
        
        // Multi-touch support selects the tablet input path, which reads release and start x from
        // the first touch.
        if(Input.multiTouchEnabled){
            tablet = true;
            pc = false;
        }
        
        else{
            tablet = false;
            pc = true;
        }
        
        // GUI stays hidden until ArrayComplete or DisplayText.
        guienabled = false;
    }
    
	//Call this once per line of text; it will be added to the array
    public void BuildArray( object lineOfText ){
        dialogueArray.Add( lineOfText );
    }
    
	//After all lines are added, call this
	public void ArrayComplete(){
	    arrayComplete = true;
	    initializeAnimation = true;
	    allowIntro = true;
	    guienabled = true;
	}
	
	/// <summary>
	/// The object passed here receives ConversationOver when the exit starts.
	/// </summary>
	public void setOrigin(GameObject whereComeFrom){
		origin = whereComeFrom;
	}

	/// <summary>
	/// Handles all input once per frame, but only while the GUI is shown.
	/// </summary>
	void Update () {
	    if(guienabled){
	        if(pc){
	            if(Input.GetMouseButtonDown(0))
	                mouseDown = true;
	                
	            else
	                mouseDown = false;
	            
	            if(Input.GetMouseButtonUp(0))
	                mouseUp = true;
	            
	            else
	                mouseUp = false;
	        }
	        
	        else if(tablet){
	            if(Input.GetMouseButtonDown(0))
	                mouseDown = true;
	                
	            else
	                mouseDown = false;
	            
	            // On tablets, release comes from the first touch reaching Ended rather than from
	            // the mouse button.
	            if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
	                mouseUp = true;
	            else
		            mouseUp = false;
	        }
	        
	        // Alpha for the white arrow overlay, oscillating around plusFloat.
	        lerpDerp = Mathf.Sin(Time.time * changeTime) + plusFloat;
	        
            
			
	        // Clearing initializeAnimation in the same frame keeps the coroutine from starting
	        // again. The game is paused through IsPaused for the whole talk.
	        if(initializeAnimation && arrayComplete == true && allowIntro == true){ //begin intro animatioN!!!!!
	            StartCoroutine(introAnimate());
	            initializeAnimation = false;
	            IsPaused.isPaused = true;
	        }
	        
	        if(exitAnimation == true){//This needs to be somewhere so not to stutter the code; because text is tweening at 0.05 seconds.
	            StartCoroutine(exitAnimate());
	            exitAnimation = false;
	            // origin must already be set through setOrigin, because the message is sent on it.
	            origin.BroadcastMessage("ConversationOver");
				
	        }
	        
	        if(mouseDown){
				
	            // Input.mousePosition counts y from the bottom and GUI counts from the top, so the
	            // text rect is flipped with screenHeight before the test. Presses on either arrow
	            // are excluded so they stay clicks.
	            if(new Rect(origTextPlace.x + dialoguePos.x, screenHeight - textHeight - textY - dialoguePos.y,textWidth, textHeight).Contains(Input.mousePosition)){
	                if(!exiting){
	                    if(!new Rect(rightArrowPos.x + dialoguePos.x, screenHeight - dialoguePos.y - rightArrowPos.y - rightArrowPos.height, rightArrowPos.width, rightArrowPos.height).Contains(Input.mousePosition)){
	                        if(!new Rect(leftArrowPos.x + dialoguePos.x, screenHeight - dialoguePos.y - leftArrowPos.y - leftArrowPos.height, leftArrowPos.width, leftArrowPos.height).Contains(Input.mousePosition)){
	                            // Start of a drag: the offset keeps the grab point, and the start
	                            // x and time feed checkSwipe on release.
	                            textOffset = Input.mousePosition.x - textX;
	                            showNav = false;
	                            followFinger = true;
	                            if(tablet){
	                                touchStart = (int)(Input.GetTouch(0).position.x);
	                                swipeTime = Time.time;
	                            }
	                            else{
	                                touchStart = (int)Input.mousePosition.x;
	                                swipeTime = Time.time;
	                            }
	                        }
	                    }
	                }
	            }
	        }
	        
	        // Read each frame; controllerMoved limits it to one step per push.
	        float horiz = Input.GetAxis("Horizontal"); // joystick n that
	        
	        bool xButton = Input.GetButtonDown("Fire3");
	    
	        bool leftArrowButton = Input.GetKeyDown(KeyCode.JoystickButton3);
	    
	        
	        // Three forward triggers: release on the right arrow, an axis push to the right, or
	        // Fire3. None of them count during a drag or an exit.
	        if((mouseUp && new Rect(rightArrowPos.x + dialoguePos.x, screenHeight - dialoguePos.y - rightArrowPos.y - rightArrowPos.height, rightArrowPos.width, rightArrowPos.height).Contains(Input.mousePosition) && followFinger != true && exiting != true)
	        || (horiz > 0 && !controllerMoved && followFinger != true && exiting != true) 
	        || (xButton == true && followFinger != true && exiting != true)){
	            
	            controllerMoved = true;
	            //IF we're not at the final one, animate the banner & split txt
	            if(dialogueCounter + 1 < dialogueArray.length && finishedAnimating == true){
	                dialogueCounter++;
	                SendMessageUpwards("PlayNext");
	                // Places the chosen page at the home position. Example with origTextPlace.x =
	                // 50, width 1024 and counter 2: 50 - 2048 - 1024 = -3022. OnGUI adds back one
	                // screen width per page plus one, so page 2 lands at 50 plus the label inset.
	                position = (origTextPlace.x) - (screenWidth * (dialogueCounter)) - screenWidth;
	                animateTo(position);
	            }
	            //If we are at the final one, fire exit animation
	            else if(dialogueCounter + 1 == dialogueArray.length && finishedAnimating == true){
	                exitAnimation = true;
	                allowExit = false;
	            }
	        }
	        
	        // Backward triggers, each of which needs a previous page to exist.
	        if((mouseUp && new Rect(leftArrowPos.x + dialoguePos.x, screenHeight - dialoguePos.y - leftArrowPos.y - leftArrowPos.height, leftArrowPos.width, leftArrowPos.height).Contains(Input.mousePosition) && dialogueCounter - 1 >= 0 && followFinger != true && exiting != true) 
	        || (horiz < 0 && !controllerMoved && dialogueCounter - 1 >= 0 && followFinger != true && exiting != true) 
	        || (leftArrowButton == true && dialogueCounter - 1 >= 0 && followFinger != true && exiting != true) 
	        )
	        {
	            controllerMoved = true;
	            //ELSE: decrement the counter, animate, & seperate for Splits.
	            dialogueCounter--;
	            SendMessageUpwards("PlayNext");
    	        position = (origTextPlace.x) - (screenWidth * (dialogueCounter)) - screenWidth;
	            animateTo(position);
	        }
	        
	        if(horiz == 0){
	            controllerMoved = false;
	        }
	        
            // This stays true on every valid page, the last one included, where a forward action
            // exits instead.
            if(dialogueCounter + 1 <= dialogueArray.length && arrayComplete){
                showRight = true;
            } else {
		        showRight = false;
	        }
	        
	        if(dialogueCounter > 0){
	            showLeft = true;
	        } else {
	            showLeft = false;
	        }
	        
	        if(mouseDown){
	            // In bottom-origin mouse coordinates this is everything above a band of
	            // dialoguePos.height at the bottom. A press there exits only after the intro has
	            // finished and allowExit is set.
	            if(new Rect(0, screenHeight - (screenHeight - dialoguePos.height) ,screenWidth, screenHeight - dialoguePos.height).Contains(Input.mousePosition) && finishedAnimating == true && allowExit == true){
	                exitAnimation = true;
	                allowExit = false;
	            }
	        }
	        
	        // Release after a drag: either a swipe changes the page or a tap in a side margin
	        // does.
	        if(mouseUp && followFinger && allowIntro && !exiting){
	            
	            if(tablet){
	                touchEnd = (int)(Input.GetTouch(0).position.x);
	                swipeTime = Time.time - swipeTime;
	            }
	            
	            else if (pc){
	                touchEnd = (int)(Input.mousePosition.x);
	                swipeTime = Time.time - swipeTime;
	            }
	            
	            followFinger = false;
	            
	            if(checkSwipe()){
	                
	                // A negative difference means the pointer moved right, which goes back one
	                // page. A leftward move goes forward or, on the last page, exits.
	                if((touchStart-touchEnd) < 0){
	                    if(showLeft == true){ //IF WE CAN MOVE BACKWARDS====
	                        dialogueCounter--;
	                        SendMessageUpwards("PlayNext");
	                    }
	                }
	                
	                else if (!((touchStart-touchEnd) < 0)){
	                    //If we're not at the final possible one
	                    if(showRight == true && dialogueCounter + 1 != dialogueArray.length && finishedAnimating == true){
	                        dialogueCounter++;
	                        SendMessageUpwards("PlayNext");
	                    }
	                    
	                    else if(dialogueCounter + 1 == dialogueArray.length && finishedAnimating == true){
	                        exitAnimation = true;
	                        allowExit = false;
	                    }
	                }
	            }
	            
	            
	            else {
	                // Side margins exist only when the box is narrower than the screen. At 2048
	                // wide each margin is (2048 - 1100) / 2 = 474. The left margin steps forward
	                // and the right one steps back.
	                if(new Rect(0,0, (screen.x - dialoguePos.width) / 2,screenHeight).Contains(Input.mousePosition)){
	                    if(showRight == true && exiting != true && dialogueCounter + 1 != dialogueArray.length){
	                        dialogueCounter++;
	                        SendMessageUpwards("PlayNext");
	                    }
	                }
	                if(new Rect(screenWidth - ((screen.x - dialoguePos.width) / 2)  , 0 , 380, screenHeight).Contains(Input.mousePosition)){
	                    if(showLeft == true && exiting != true && dialogueCounter - 1 >= 0){
	                        dialogueCounter--;
	                        SendMessageUpwards("PlayNext");
	                    }
	                    
	                }
	            }
	            
	            if(dialogueCounter + 1 == dialogueArray.length){
	                allowExit = true;
	            }
	            
	            // Runs after every release, so a drag that changed nothing slides the text back to
	            // the current page.
	            position = (origTextPlace.x) - (screenWidth * (dialogueCounter)) - screenWidth;
	            animateTo(position);
	        }
	        
	        // While dragging, the text follows the pointer directly. The tween object is moved
	        // too, so the next iTween move starts from here.
	        if(followFinger && allowIntro){
	            //TEXT FOLLOW
	            float newX = Input.mousePosition.x - textOffset;
			    tweenObject.transform.localPosition = new Vector3(newX, tweenObject.transform.localPosition.y, tweenObject.transform.localPosition.z);
	            textX = tweenObject.transform.localPosition.x;
	        }
	    }
	}
	
	/// <summary>
	/// Reopens the current lines unless an exit is in progress.
	/// </summary>
	public void DisplayText(){ //From NPC sign nudge thing
        if(!exiting){
             allowIntro = true;
             initializeAnimation = true;
             guienabled = true;
        }
    }
    
    /// <summary>
    /// Draws every page side by side inside the group and lets the scroll offset pick which one is
    /// in view.
    /// </summary>
    void OnGUI(){
        if(guienabled){
            GUI.enabled = guienabled;
            GUI.depth = guiDepth;
            
            // During a drag, Update sets textX itself. Otherwise the tween position drives it.
            if(!followFinger){
                textX = tweenObject.transform.localPosition.x;
                
                textY = tweenObject.transform.localPosition.y;
            }
            
            
            
            GUI.BeginGroup(dialoguePos);
            if(arrayComplete){
                //run through all of the array, regardless of size
                for(int i = 0; i < dialogueArray.length; i++){ 
                    float labelX;
                    if(bigger){
                        // Worked example for the large layout: screen.x = 1024, textX = -3022 and
                        // i = 2 give labelX = 2048 - 3022 + 80 + 1024 = 130. The background starts
                        // 86 pixels left of the label.
                        labelX = i*screen.x + textX + 80 + screen.x;
                        textureX = labelX - 86;
                    } else{
                        labelX = i*screen.x + textX + 0.078125f * screen.x  + screen.x;
                        textureX = labelX - 0.083984375f * screen.x;
                    }
                    
                    GUI.DrawTexture(new Rect(textureX, textY, textureW, textureH), bgImage); //textBG/textBar
                    // The green start mark is drawn only before the first page and the end mark
                    // only after the last page.
                    if(i == 0){
                        if(bigger){
                            //textStart
                            GUI.DrawTexture(new Rect(labelX - 46, 32, 49, 222), 
                                textStart, ScaleMode.ScaleToFit);
                        } else {
                            GUI.DrawTexture(new Rect(labelX - 0.044921875f * screen.x, 0.041666668f * screen.y,
                                0.047851562f * screen.x, 0.21679688f * screen.x),
                                textStart, ScaleMode.ScaleToFit);
                        }
                    }
                    if((i + 1) == dialogueArray.length){
                        if(bigger){
                            GUI.DrawTexture(new Rect(labelX + 706, 32, 49, 222), textEnd, ScaleMode.ScaleToFit);
                        } else {
                            GUI.DrawTexture(new Rect(labelX + 0.6894531f * screen.x, 0.041666668f * screen.y,
                                0.047851562f * screen.x, 0.21679688f * screen.x), textEnd, ScaleMode.ScaleToFit);
                        }
                    }
                    
				    // The label sits 50 pixels below the background top.
				    GUI.Label(new Rect(labelX, textY + 50 , textWidth, textHeight), dialogueArray[i].ToString(), textStyle);
                }
                
                if(bigger){
                    // Dogs are drawn at their tween positions, which the intro and exit coroutines
                    // move.
                    GUI.DrawTexture(new Rect(leftBigDog.transform.localPosition.x, leftBigDog.transform.localPosition.y, 170, 336), dog, ScaleMode.ScaleToFit);
                } else{
                    GUI.DrawTexture(new Rect(leftBigDog.transform.localPosition.x, leftBigDog.transform.localPosition.y,
                        0.16601562f * screen.x, 0.328125f * screen.x), dog, ScaleMode.ScaleToFit);
                }
                
                if(bigger){
                    GUI.DrawTexture(new Rect(rightBigDog.transform.localPosition.x, rightBigDog.transform.localPosition.y, 170, 336), dogR, ScaleMode.ScaleToFit);
                } else{
                    GUI.DrawTexture(new Rect(rightBigDog.transform.localPosition.x, rightBigDog.transform.localPosition.y,
                         0.16601562f * screen.x, 0.328125f * screen.x), dogR, ScaleMode.ScaleToFit);
                }
                
                if(showLeft && !exiting){
                    GUI.DrawTexture(leftArrowPos, leftArrow, ScaleMode.ScaleToFit);
                    
                    // The grey arrow is drawn first and the white one over it with the blinking
                    // alpha. GUI.color is reset afterwards so later draws are not faded.
                    GUI.color = new Color(1,1,1, lerpDerp);
                    GUI.DrawTexture(leftArrowPos, leftArrowWhite, ScaleMode.ScaleToFit);
                    
                    GUI.color = Color.white;
                }
        
                if(showRight && !exiting){
                    GUI.DrawTexture(rightArrowPos, rightArrow, ScaleMode.ScaleToFit);
                    GUI.color = new Color(1,1,1, lerpDerp);
                    GUI.DrawTexture(rightArrowPos, rightArrowWhite, ScaleMode.ScaleToFit);
                    
                    GUI.color = Color.white;
                }
            }
            
            GUI.EndGroup();
        }
    }
    
    /// <summary>
    /// Slides only the x of the tween object, over one second.
    /// </summary>
    public void animateTo(float xValue){
        iTween.MoveTo ( tweenObject , iTween.Hash ( "x" , xValue , "time" , 1 ) );
    }
    
    
    /// <summary>
    /// Resets the dogs to their hidden start positions, slides them in, then scrolls the first page
    /// into view. Navigation waits until this coroutine finishes.
    /// </summary>
    public IEnumerator introAnimate(){
        leftBigDog.transform.localPosition = new Vector3(leftBDogX, leftBigDog.transform.localPosition.y, leftBigDog.transform.localPosition.z);
        leftBigDog.transform.localPosition = new Vector3(leftBigDog.transform.localPosition.x, leftBDogY, leftBigDog.transform.localPosition.z);
        
        rightBigDog.transform.localPosition = new Vector3(rightBDogX, rightBigDog.transform.localPosition.y, rightBigDog.transform.localPosition.z);
        rightBigDog.transform.localPosition = new Vector3(rightBigDog.transform.localPosition.x, rightBDogY, rightBigDog.transform.localPosition.z);
		
		SendMessageUpwards("PlayNext");
		Inventory.isDialogueOpen = true;
                                           
        if(bigger){
            // These moves are the exact inverse of the offsets applied in Awake, so the dogs end
            // at their base positions.
            iTween.MoveBy(leftBigDog, iTween.Hash ( "x", 144f, "y", -299f, "time", 1));
            
            iTween.MoveBy(rightBigDog, iTween.Hash ( "x", -144f, "y" ,-299f, "time", 1));
        } else{
            iTween.MoveBy(leftBigDog, iTween.Hash ( "x", 0.140625f * screen.x, "y", -0.3893229f * screen.y, "time", 1));
            
            iTween.MoveBy(rightBigDog, iTween.Hash ( "x", -0.140625f * screen.x , "y", -0.3893229f * screen.y, "time", 1));
        }
        
                                           
        yield return new WaitForSeconds(.05f);
            
        yield return new WaitForSeconds(.4f);
                                    
        // Target for counter 0, which puts page 0 at the home position. The one-second wait
        // matches the tween time before input is allowed.
        animateTo( origTextPlace.x - screenWidth);
		
		yield return new WaitForSeconds(1f);
				
        finishedAnimating = true;
    }
    
    /// <summary>
    /// Locks input, returns the text and dogs to their hidden positions, then clears the lines and
    /// unpauses.
    /// </summary>
    public IEnumerator exitAnimate(){
        allowExit = false;
		finishedAnimating = false;
		allowIntro = false;
		exiting = true;
		// Counter 0 means the next conversation opens on its first page.
		dialogueCounter = 0;
		
        if(bigger){
            iTween.MoveBy(leftBigDog, iTween.Hash ( "x", -144f, "time", 1));
        	iTween.MoveBy(rightBigDog, iTween.Hash ( "x", 144f, "time", 1));
        	yield return new WaitForSeconds(.05f);
		    
	    	Inventory.isDialogueOpen = false;
		    yield return new WaitForSeconds(.2f);
		    
		    // origTextPlace.x puts page 0 one screen width to the right, out of view.
		    animateTo ( origTextPlace.x );
		    
		    SendMessageUpwards("PlayNext");
	    	Inventory.isDialogueOpen = false;
		    
		    yield return new WaitForSeconds(.4f);
		    
		    // Dogs drop back down 0.65 s after the exit began. Together with the horizontal moves,
		    // this undoes the intro offsets.
		    iTween.MoveBy(leftBigDog, iTween.Hash ( "y", 299f, "time", .3f));
		    iTween.MoveBy(rightBigDog, iTween.Hash ( "y", 299f, "time", .3f));
        } else{
            iTween.MoveBy(leftBigDog, iTween.Hash ( "x", -0.140625f * screen.x, "time", 1));
        	iTween.MoveBy(rightBigDog, iTween.Hash ( "x", 0.140625f * screen.x, "time", 1));
        	yield return new WaitForSeconds(.05f);
		    
	    	Inventory.isDialogueOpen = false;
		    yield return new WaitForSeconds(.2f);
		    
		    animateTo ( origTextPlace.x );
		    
		    SendMessageUpwards("PlayNext");
	    	Inventory.isDialogueOpen = false;
		    
		    yield return new WaitForSeconds(.4f);
		    
		    iTween.MoveBy(leftBigDog, iTween.Hash ( "y", 0.3893229f * screen.y, "time", .3f));
		    iTween.MoveBy(rightBigDog, iTween.Hash ( "y", 0.3893229f * screen.y, "time", .3f));
        }
	    
	    // The GUI is hidden in the same frame the drop starts, so the 0.3 s drop is not drawn.
	    dialogueArray.Clear();
	    
	    guienabled = false;

	    exiting = false;
	    
		IsPaused.isPaused = false;
    }
    
    /// <summary>
    /// OnGUI replaces textX with the tween x whenever no drag is in progress, so a value set here
    /// holds only until the next GUI pass outside a drag.
    /// </summary>
    public virtual void UpdateFunction(int val)
    {
        textX = val;
    }    
    
        /// <summary>
        /// Example with the defaults: a 120-pixel move in 0.3 s is a swipe, while a 2-pixel move or
        /// one taking 0.5 s is a tap.
        /// </summary>
        public bool checkSwipe(){
        int swipeLength = Mathf.Abs(touchStart - touchEnd);
        if(swipeLength >= minSwipeDistance && swipeTime <= maxSwipeTime)
            return true;
        return false;
    }
    
    /// <summary>
    /// Scales a 1024x768 design rect to the current screen; pos decides whether x and y are scaled
    /// too. Example at 800x600: (100, 50, 200, 100) becomes (78.125, 39.0625, 156.25, 78.125).
    /// </summary>
    public Rect ResizeGUI(Rect _rect, bool pos)
    {
        float widthFraction = (_rect.width / 1024);
        float rectWidth = widthFraction*screen.x;
        
        float heightFraction = (_rect.height / 768);
        float newHeight = heightFraction*screen.y;
        
        Rect realRect;
        
        if(pos){
            float rectX = (_rect.x / 1024)*screen.x;
            float rectY = (_rect.y / 768)*screen.y;
            realRect = new Rect(rectX, rectY, rectWidth, newHeight);
        } else
            realRect = new Rect(_rect.x, _rect.y, rectWidth, newHeight);
        
        return realRect;
    }
}
