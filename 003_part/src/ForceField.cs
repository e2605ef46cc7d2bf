/*
 * Removes a force field as glyph stones are placed. If the quest manager already marks the glyph
 * puzzle completed, Awake turns everything off at once.
 */
using UnityEngine;

public class ForceField : MonoBehaviour {

	public GameObject electricLine1;
	public GameObject electricLine2;
	public GameObject electricLine3;
	public GameObject electricLine4;
	
    GameObject GM;

	// Use this for initialization
	void Awake()
	{
        GM = GameObject.Find("GameManager");
        if (GM.GetComponent<QuestManager>().GlyphPuzzle == QuestManager.QuestStages.Completed)
        {
		electricLine1.SetActive(false);
		electricLine2.SetActive(false);
		electricLine3.SetActive(false);
		electricLine4.SetActive(false);
		collider.enabled = false;
        }
	}
	// Update is called once per frame
	void Update () 
	{
		// Only the line matching the current stone count is switched off. At four stones the
		// puzzle is reported complete, and the collider and last line go off.
		if(StoneGlyph.amountOfStonesOn == 0)
		{
		}
		else if(StoneGlyph.amountOfStonesOn == 1)
		{
			electricLine1.SetActive(false);
		}
		else if(StoneGlyph.amountOfStonesOn == 2)
		{
			electricLine2.SetActive(false);
		}
		else if(StoneGlyph.amountOfStonesOn == 3)
		{
			electricLine3.SetActive(false);
		}
		else if(StoneGlyph.amountOfStonesOn == 4)
		{
            GM.GetComponent<QuestManager>().UpdateGlyphPuzzle();
			collider.enabled = false;
			electricLine4.SetActive(false);
			// Disabling this component stops Update, so UpdateGlyphPuzzle is called only once.
			this.GetComponent<ForceField>().enabled = false;
		}
	}
}
