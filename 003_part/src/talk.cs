/*
 * Holds a DialogueSystem reference and a TextOutput field, with no behaviour.
 */
using UnityEngine;

public class Talk : MonoBehaviour
{
    public GameObject DialogueSystem;

    private TextOutput textOutput;
}
