/*
 * Swaps which of two objects is active: Switch shows Asset2 and hides Asset1, and SwitchOn does
 * the reverse.
 */
using UnityEngine;

public class SwitchAssest : MonoBehaviour
{
    public GameObject Asset1;
    public GameObject Asset2;

    public void Switch()
    {
        Asset1.SetActiveRecursively(false);
        Asset2.SetActiveRecursively(true);
    }

    public void SwitchOn()
    {
        Asset1.SetActiveRecursively(true);
        Asset2.SetActiveRecursively(false);
    }
}
