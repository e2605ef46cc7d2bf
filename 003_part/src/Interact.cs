using UnityEngine;

/// <summary>
/// This will fire off a message based off the enum selected when it recieves a player input.
/// Create different enums for different states, PanCamera, ActivateTalking, PickUpItem, etc
/// </summary>
public class Interact : MonoBehaviour
{
    public Interactions thingToDo;
    public bool isTooltip;

    public enum Interactions
    {
        PanToMe,
        StartTalking,
        ShowImage,
        PickUpItem,
        DoSomething,
        PickUpSteam,
        PickUpHealth
    }

    /// <summary>
    /// Use this to broacast the action required when this is enabled (see Enum from above)
    /// </summary>
    private void Activate()
    {
        // Ignored while the game is paused.
        if (!IsPaused.isPaused)
        {
            if(isTooltip)
            {
                BroadcastMessage("TurnOffTooltip");
            }
            // The member name is sent as the message, so renaming a value breaks the receiver that
            // has the matching method name.
            BroadcastMessage(thingToDo.ToString());
        }
    }

    public void SetInteractionToDoSomething()
    {
        thingToDo = Interact.Interactions.DoSomething;
    }
}
