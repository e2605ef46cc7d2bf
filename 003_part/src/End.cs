/*
 * Covers the whole screen with ImageToShow, redrawn on every OnGUI call.
 */
using UnityEngine;

public class End : MonoBehaviour
{
    public Texture ImageToShow;     // Image to display
                    
    void OnGUI()
    {
        GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), ImageToShow);
    }

}
