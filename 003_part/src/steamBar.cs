/*
 * A stamina bar split into three sections. Update refills current by Inventory.steamRate each
 * frame up to max and sets Inventory.staminaPoints to the number of full thirds. OnGUI draws the
 * bar and flashes a white box over a section when it completes. UseUnit spends one third.
 */
using UnityEngine;

public class steamBar : MonoBehaviour {
	public Texture2D steamCrystals;
	public Texture2D empty;
	public Texture2D levelBar;
	public Texture2D levelBarBG;
	public Texture2D whiteBox;

	public float current;
	public int max;
	private float fullWidth;
	private float unit;
	public int guiDepth;
	public int left;
	public int bottom;
	public int foregroundWidth;
	public int foregroundHeight;
	public int barLeft;
	public int barBottom;
	public int barHeight;
	private Rect position = new Rect();
	private decimal alpha = 1;
	private bool allowFlash = true;
	
	private bool sectionComplete;

	public float leftMul = 1f;
	public float bottomMul;
	public Rect position1 = new Rect();
	public Rect position2 = new Rect();
	public Rect position3 = new Rect();

	void Start () {
		// Integer division: a max of 300 gives a unit of 100, with section ends at 100, 200 and
		// 300.
		unit = max/3;
		position = new Rect();
		
		current = max;
		leftMul = 0.975f;

		barLeft = 19;
		barBottom = 26;
	}

	void Update () {
		// Recomputed every frame so the HUD follows the screen size; leftMul is forced to 0.975 in
		// Start.
		left = (int)((Screen.width - foregroundWidth)*leftMul);
		bottom = (int)((Screen.height - foregroundHeight)*bottomMul);

		position1 = new Rect (left + 21, bottom + 25, position1.width, position1.height);
		position2 = new Rect (left + 79, bottom + 25, position2.width, position2.height);
		position3 = new Rect (left + 137, bottom + 25, position3.width, position3.height);

		if(current < max) {
			current+=Inventory.steamRate;
			if(current < max/3){
				Inventory.staminaPoints = 0;
			}
			// Exact equality triggers a flash only when the steamRate steps land exactly on a
			// section end.
			if(current == max/3) {
				Inventory.staminaPoints = 1;
				sectionComplete = true;
				position = new Rect(position1.x, position1.y, position1.width, position1.height);
			}
			if(current >= max/3 && current < max/3*2){
				Inventory.staminaPoints = 1;
			}
			if(current == max/3*2) {
				sectionComplete = true;
				
				position = new Rect(position2.x, position2.y,position2.width, position2.height);
			}
			if(current >= (max/3*2) && current < max){
				Inventory.staminaPoints = 2;
			}
		}
		else if(current > max) {
			current = max;
			Inventory.staminaPoints = 3;
		}
		else if(current == max) {
			Inventory.staminaPoints = 3;
			sectionComplete = true;
			position = new Rect(position3.x, position3.y, position3.width, position3.height);
		}
	}

	void OnGUI () {
		if(!Inventory.isMenuOpen && !Inventory.isDialogueOpen && !Application.isLoadingLevel && IsPaused.isPaused == false && Inventory.hasSword)
		{
			GUI.depth = guiDepth;
			// Bar widths are in pixels: the background is max wide and the fill is current wide.
			GUI.DrawTexture(new Rect(left + barLeft, bottom + barBottom, max, barHeight), levelBarBG);
			GUI.DrawTexture(new Rect(left + barLeft, bottom + barBottom, current, barHeight), levelBar);	
			GUI.DrawTexture(new Rect(left,bottom,foregroundWidth,foregroundHeight),steamCrystals);

			if(sectionComplete && allowFlash) {
				// Decimal steps of 0.1 reach exactly 0 after ten OnGUI calls, which the == 0 test
				// below depends on.
				alpha-=0.1m;
				GUI.color = new Color(1,1,1,(float)alpha);
				GUI.DrawTexture (position, whiteBox);

				if(alpha == 0) {
					sectionComplete = false;
					GUI.color = new Color(1,1,1,1);
					alpha = 1;

					// A full bar flashes once and then stays quiet until UseUnit allows flashing
					// again.
					if(current == max) {
						allowFlash = false;
					}
					if(Inventory.staminaPoints > 3){
						Inventory.staminaPoints = 3;
					}
				}
			}
		}
	
	}

	public void UseUnit() {
		// Refused unless something remains: with a unit of 100, current 250 becomes 150, but
		// current 100 is left unchanged.
		if(current-unit > 0) {
			current-=unit;
			allowFlash = true;
		}
	}
}
