/*
 * Draws a weapon icon whose rect is animated through two hidden GameObjects. The x and y of
 * swordPositionGO carry left and top, and those of swordScaleGO carry width and height. iTween
 * moves these objects, Update copies their positions back into the rect fields, and OnGUI draws
 * the icon. The two coroutines move the icon to a mid rect and then to the large or small rect,
 * switching its tint and depth.
 */
using UnityEngine;
using System.Collections;

public class SwordIcon : MonoBehaviour
{	
	public Texture2D swordTexture;
	GameObject swordPositionGO;
	GameObject swordScaleGO;
	
	public int	GUIDepth;
	public float swordLeft;
	public float swordTop;
	public float swordWidth;
	public float swordHeight;
	
	public float swordSmallLeft;
	public float swordSmallTop;
	public float swordSmallHeight;
	public float swordSmallWidth;
	
	public float swordMidLeft;
	public float swordMidTop;
	public float swordMidHeight;
	public float swordMidWidth;
	
	
	private float swordLeftOrig;
	private float swordTopOrig;
	private float swordWidthOrig;
	private float swordHeightOrig;
	
	private float swordSmallLeftOrig;
	private float swordSmallTopOrig;
	private float swordSmallHeightOrig;
	private float swordSmallWidthOrig;
	
	
	Color guiColor;
	
	public bool swordInfront;
	// Use this for initialization
	void Start () 
	{
		// These empty objects exist only so that iTween has positions to tween. Neither of them is
		// ever rendered.
		swordPositionGO = new GameObject();
		swordScaleGO = new GameObject();
		guiColor = new Color (0.90f, 0.90f, 0.90f, 0.90f);
		
		// The large and small rects are saved before the else branch below overwrites the draw
		// fields, so the coroutines can return to them.
		swordLeftOrig = swordLeft;
		swordTopOrig = swordTop;
		swordWidthOrig = swordWidth;
		swordHeightOrig = swordHeight;
		
		swordSmallLeftOrig = swordSmallLeft;
		swordSmallTopOrig = swordSmallTop;
		swordSmallHeightOrig = swordSmallHeight;
		swordSmallWidthOrig = swordSmallWidth;
		
		if(swordInfront == true)
		{
			swordPositionGO.transform.position = new Vector3(swordLeft, swordTop, 0);
			swordScaleGO.transform.position = new Vector3(swordWidth, swordHeight, 0);
			
			Debug.Log("sword infront");
		}
		else if(swordInfront == false)
		{
			swordPositionGO.transform.position = new Vector3(swordSmallLeft, swordSmallTop, 0);
			swordScaleGO.transform.position = new Vector3(swordSmallWidth, swordSmallHeight, 0);
			
			swordLeft = swordSmallLeft;
			swordTop = swordSmallTop;
			swordHeight = swordSmallHeight;
			swordWidth = swordSmallWidth;
			guiColor = new Color (0.70f, 0.70f, 0.70f, 0.90f);
		}
		
	}// Start()

	void Update()
	{
		// The carrier objects have no parent, so localPosition equals their world position, which
		// is the tweened value.
		swordLeft = swordPositionGO.transform.localPosition.x;
		swordTop = swordPositionGO.transform.localPosition.y;
		swordWidth = swordScaleGO.transform.localPosition.x;
		swordHeight = swordScaleGO.transform.localPosition.y;
	}// Update
	
	void OnGUI()
	{
		if(Inventory.hasHurley && !Inventory.isMenuOpen && !Inventory.isDialogueOpen)
		{
			GUI.depth = GUIDepth;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(swordLeft, swordTop, swordWidth, swordHeight), swordTexture );
		}
	
	}// OnGUI
	

	public IEnumerator AnimateSwordBehind()
	{
		// In the first leg, both carriers reach the mid rect in 0.225 s, and the coroutine waits
		// for this leg to finish.
		iTween.MoveTo(swordPositionGO, new Vector3(swordMidLeft, swordMidTop, 0), 0.225f);
		iTween.MoveTo(swordScaleGO, new Vector3(swordMidWidth, swordMidHeight, 0), 0.225f);
		
		yield return new WaitForSeconds(0.225f);
		
		// Tint and depth switch halfway through the move, when the second leg starts.
		iTween.MoveTo(swordScaleGO, new Vector3(swordSmallWidthOrig, swordSmallHeightOrig, 0), 0.225f);
		iTween.MoveTo(swordPositionGO, new Vector3(swordSmallLeftOrig, swordSmallTopOrig, 0), 0.225f);
		guiColor = new Color (0.70f, 0.70f, 0.70f, 0.90f);
		// A higher GUI.depth draws further back, so the icon moves behind the other one.
		GUIDepth = GUIDepth + 1;
		swordInfront = false;
		
	}// AnimateSwordBehind()
	
	public IEnumerator AnimateSwordInfront()
	{
		iTween.MoveTo(swordPositionGO, new Vector3(swordMidLeft, swordMidTop, 0), 0.225f);
		iTween.MoveTo(swordScaleGO, new Vector3(swordMidWidth, swordMidHeight, 0), 0.225f);
		
		yield return new WaitForSeconds(0.225f);
		
		// Returning to the large rect takes twice as long as the small-rect leg in
		// AnimateSwordBehind.
		iTween.MoveTo(swordPositionGO, new Vector3(swordLeftOrig, swordTopOrig, 0), 0.45f);
		iTween.MoveTo(swordScaleGO, new Vector3(swordWidthOrig, swordHeightOrig, 0), 0.45f);
		guiColor = new Color (0.90f, 0.90f, 0.90f, 0.90f);
		GUIDepth = GUIDepth - 1;
		swordInfront = true;
	}// AnimateSwordInfront()

	
}// Class
