/*
 * Collects lines of text one at a time into a growing array, then prints a completion message and
 * the whole array to the Unity console.
 */
using UnityEngine;

[System.Serializable]
public class TextArrayLogger : MonoBehaviour
{
    public UnityScript.Lang.Array ArrayOfText;

    public TextArrayLogger()
    {
        ArrayOfText = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Each call appends to the end, so ArrayComplete later prints the lines in the order they were
    /// passed.
    /// </summary>
    public virtual void BuildArray(object lineOfText)
    {
        ArrayOfText.Add(lineOfText);
    }

    public virtual void ArrayComplete()
    {
        print("The Array is Complete");
        print(ArrayOfText);
    }
}
