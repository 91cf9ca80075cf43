using UnityEngine;
/// <summary>
/// Used to check whether dialogue has been played or if it is still active at this point in time
/// </summary>
public class DialogueCheck : MonoBehaviour
{
    /// <summary>
    /// Has the dialogue played for this instance of the game (e.g. continue)
    /// Will be stored in quest data 
    /// </summary>
    public bool hasDialogueBeenPlayed;
    /// <summary>
    /// Is the dialogue currently playing
    /// </summary>
    public bool isDialogueActive;

    /// <summary>
    /// Just calls dialogue manager
    /// </summary>
    public void DialogueLoaded()
    {
        // Needs a DialogueManager on the same object.
        DialogueManager diag = GetComponent<DialogueManager>();
        diag.TriggeredDialogue();
    }
}
