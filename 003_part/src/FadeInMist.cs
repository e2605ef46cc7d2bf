/*
 * After fadeMist is called, Update raises the material's alpha by 0.1 per second, taking 10
 * seconds to go from 0 to 1.
 */
using UnityEngine;

public class FadeInMist : MonoBehaviour {

    public bool fadeIn = false;

    void Update()
    {
        if (fadeIn)
        {
            Color temp = renderer.material.color;
            temp.a += Time.deltaTime / 10.0f;
            renderer.material.color = temp;
        }
    }

    public void fadeMist()
    {
        fadeIn = true;
    }
}
