/*
 * Draws a segmented health bar that tracks HealthLevel.kuHealth against HealthLevel.maxHealth.
 * Update recomputes the layout every frame. OnGUI then draws the bar inside nested clipping
 * groups: the empty right cap, the full cap clipped to the part health reaches, the clipped fill,
 * and last the start cap and sections. Sheen fades a white overlay out.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public Texture2D healthStart;
	public Texture2D healthEnd;
	public Texture2D healthSection;
	public Texture2D healthFull;
	public Texture2D healthBG;
	public Texture2D endFull;
	public int current;
	public int max;
	
	private	float 	fullHealthWidth;
	private float 	unitOfHealth;
	private int		middleHealthPieces;
	public	int		guiDepth;
	public	int		left;
	public	int		bottom;
	public	int		gaugePieceWidth;
	public	int		gaugeHeight;
	public	int		endWidth;
	public	int		BGWidth;
	public	int		BGHeight;
	public	int		solidHealthWidth;
	private float	bottomMul = 0.01f;
	
	public Rect border = new Rect();
	
	public Texture2D	whiteWash;
	private bool 		drawTip;
	private float		remainder;
	private float		currentHealthWidth;
	private float		alpha;
	private bool		showSheen;
	
	void Awake()
	{
		current = HealthLevel.kuHealth;
		max = HealthLevel.maxHealth;
	}

	void Update()
	{
		// For example, a 1024-pixel-wide screen gives left = 20. bottom is 1% of the height left
		// over above the background, and it is used as the group's y measured from the top.
		left = (int)(Screen.width * 0.0195312500f); 
		bottom = (int)((Screen.height - BGHeight) * bottomMul);
		// The two caps count as four health points and each middle section as two. With max 10,
		// endWidth 8 and gaugePieceWidth 6, this gives 3 sections, a 34-wide bar and 3.4 pixels
		// per point.
		middleHealthPieces = (max-4)/2;
		
		if(middleHealthPieces < 0)
		middleHealthPieces = 0;

		fullHealthWidth = endWidth + (middleHealthPieces*gaugePieceWidth) + endWidth;
		unitOfHealth = fullHealthWidth/max;
		
		currentHealthWidth = current * unitOfHealth;
		
		// The fill stops at the inner edge of the right cap. With the numbers above, full health
		// gives 34, which is clamped to 26.
		if(currentHealthWidth > (middleHealthPieces*gaugePieceWidth) + endWidth)
		currentHealthWidth = (middleHealthPieces*gaugePieceWidth) + endWidth;
		
		if(current > max)
		current = max;
		
		// These are re-read after the widths were computed, so the layout above uses the values
		// read on the previous frame.
		current = HealthLevel.kuHealth;
		max = HealthLevel.maxHealth;
		
		// Only health that reaches into the right cap draws the tip. Full health gives 34 - 26 =
		// 8, which is the whole cap.
		if((current*unitOfHealth) > fullHealthWidth - endWidth)
		{
			remainder = (current*unitOfHealth) - (fullHealthWidth - endWidth);
			drawTip = true;
		}
		else
		{	
			remainder = 0;
			drawTip = false;
		}	
		
		if(showSheen == true)
		{
			if(alpha == 0)
				alpha = 1f;	
		
		alpha -= 0.02f;
		
		if(alpha < 0.1f)
		{
			showSheen = false;
			alpha = 0;
		}
		}
	}// Update()
	
		
	void OnGUI()
	{
		if(!Inventory.isMenuOpen && !Inventory.isDialogueOpen && !Application.isLoadingLevel && !IsPaused.isPaused)
		{
			GUI.color = new Color (0.90f, 0.90f, 0.90f, 0.90f);
			GUI.depth = guiDepth;
			
			GUI.BeginGroup(new Rect(left, bottom, BGWidth, BGHeight), healthBG);
			GUI.BeginGroup(border);
			
		 	GUI.DrawTexture(new Rect(fullHealthWidth - endWidth, 0, endWidth, gaugeHeight), healthEnd, ScaleMode.StretchToFill);
			
			if( drawTip )
			{
				// This group is remainder pixels wide, so it clips the full-cap texture to the
				// share of the cap that health covers.
				GUI.BeginGroup( new Rect( fullHealthWidth - endWidth, 0, remainder , gaugeHeight ) );
					GUI.DrawTexture(new Rect(0, 0, endWidth, gaugeHeight), endFull, ScaleMode.StretchToFill);
		 	 	GUI.EndGroup();
			}
			
			GUI.BeginGroup( new Rect( 0, 0, currentHealthWidth, gaugeHeight ) );
				GUI.DrawTexture(new Rect(0, 0, solidHealthWidth, gaugeHeight), healthFull, ScaleMode.StretchToFill);
		 	GUI.EndGroup();
		 	
		 	GUI.BeginGroup( new Rect( 0, 0, fullHealthWidth, gaugeHeight ) );
		 	
		 		// The loop runs (max-2)/2 times. i = 0 draws the start cap, and each later i draws
		 		// a section at endWidth + gaugePieceWidth*(i-1). With max 10 this is the cap plus
		 		// 3 sections.
		 		for(int i = 0; i < ((max-2)/2); i++)
			 	{	
					if(i == 0)
				 	{
				 		GUI.DrawTexture(new Rect(0, 0, endWidth, gaugeHeight), healthStart);
				 	}
				 	
				 	if(i != 0)
				 	{	
				 		GUI.DrawTexture(new Rect(endWidth + (gaugePieceWidth*(i-1)), 0, gaugePieceWidth, gaugeHeight), healthSection);
				 	}
			 	}
		 	GUI.EndGroup();		 
		 		
		 GUI.EndGroup();
		 GUI.EndGroup();
		 	
		 GUI.color = new Color (1, 1, 1, alpha);
		 GUI.DrawTexture(new Rect(left, bottom, BGWidth, BGHeight), whiteWash);
		}
		
	}// OnGUI
	
	/// <summary>
	/// Update starts the fade at alpha 1 and lowers it by 0.02 per frame until it drops below 0.1,
	/// which takes about 45 frames.
	/// </summary>
	public void Sheen()
	{
		showSheen = true;
	}
	
}// End Class
