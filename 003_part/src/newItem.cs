/*
 * Plays an on-screen reveal for something newly gained. The icon is uncovered from top to bottom,
 * then slides toward a screen edge while fading out. After that, the pause menu is sent
 * "GotNewItem" or, for non-items, "Sheen" is broadcast. Callers set the image, the rect and IsItem
 * before StartAnim, because setStartEnd reads item to choose the end point.
 */
using UnityEngine;
using System.Collections;

public class newItem : MonoBehaviour {
	public Texture2D itemIcon;
	public Rect itemSize;
	private GameObject animationObject;
	public bool playAnim;
	private Vector3 startPos;
	private Vector3 endPos;
	private float revealerHeight;
	private bool animating;
	private bool fading;
	public bool item = true;
	private float alpha = 1f;
	public GameObject pauseMenu;

	public AudioClip newItemSound;
	private bool audioPlay;

	void Awake () {
		animationObject = new GameObject ();
		setStartEnd ();
		this.animationObject = new GameObject ();
		this.pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
	}

	void Update () {
		if (playAnim) {
			if(this.item == true && audioPlay == false){
				audio.PlayOneShot(newItemSound);
				audioPlay = true;
			}
			// The reveal grows 2 pixels per frame, e.g. a 64-pixel-high rect is fully shown after
			// 32 frames, and then Animate starts once.
			if(revealerHeight < itemSize.height) {
				revealerHeight += 2;
			}
			else if(!animating) {
				animating = true;
				StartCoroutine("Animate");
			}
		}
	}

	void OnGUI () {
		if (playAnim == true){
			Color TmpColor = GUI.color;
			TmpColor.a = alpha;
			GUI.color = TmpColor;
			
			// The group's height is revealerHeight, which clips the icon to its uncovered upper
			// part. The group is centred on animationObject, which is used as a screen-space
			// point.
			GUI.BeginGroup(new Rect(animationObject.transform.position.x - itemIcon.width / 2, animationObject.transform.position.y - itemIcon.height / 2, itemIcon.width, revealerHeight));
			GUI.DrawTexture(itemSize,itemIcon);
			
			GUI.EndGroup();
		}
	}

	IEnumerator Animate () {
		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo(animationObject, endPos, 0.4f);
		StartCoroutine(Fade(0.4f,false));
		yield return new WaitForSeconds (0.4f);

		if(item == true){
			Debug.Log("item Bool is set to: " + item);
			this.pauseMenu.BroadcastMessage ("GotNewItem");
		}else{
			BroadcastMessage("Sheen");
		}
		animating = false;
		playAnim = false;
		setStartEnd ();
	}
	
	IEnumerator Fade ( float fadeTime, bool In )
	{
		// A second Fade started while one is running ends at once.
		if (fading)
			yield break;
		fading = true;
		float t = 0f;
		while (t < 1)
		{
			t += Time.deltaTime / fadeTime;
			alpha = Mathf.Clamp01(In? t : 1-t);
			yield return null;
		}
		fading = false;
	}

	public void SetItemImage (Texture2D itemImage) {
		itemIcon = itemImage;
	}

	public void SetItemPos (Rect rect) {
		itemSize = rect;
	}

	public void StartAnim () {
		setStartEnd ();
		playAnim = true;
	}
	public void IsItem (bool isItem){
		item = isItem;
	}
	public void setStartEnd (){
		startPos = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		if (item == true) {
			// For items the end point is the middle of the left edge; otherwise it is a fixed
			// fraction of the screen size.
			endPos = new Vector3 (0f, Screen.height * 0.5f, 0f);} else {
			endPos = new Vector3 (Screen.width*0.1953125f, Screen.height*0.26041f, 0f);
		}
			animationObject.transform.position = new Vector3 (startPos.x, startPos.y, 0f);
		revealerHeight = 0;
		alpha = 1;
		audioPlay = false;
	}
}
