/*
 * Adds nothing to CharacterAnimation and uses its behavior as is.
 */
using UnityEngine;

public class GustalachAnimation : CharacterAnimation {
   
}
