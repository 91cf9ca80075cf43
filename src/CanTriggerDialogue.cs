using UnityEngine;
/// <summary>
/// Starts the dialogue of a dialogue trigger that has not been played yet when it is entered.
/// </summary>
public class CanTriggerDialogue : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "DialogueTrigger")
        {
            // The trigger must carry both DialogueCheck and DialogueManager. ChooseDialogue sets
            // the played flag, so each trigger fires only once.
            if (other.gameObject.GetComponent<DialogueCheck>().hasDialogueBeenPlayed == false)
            {
                DialogueManager diag = other.GetComponent<DialogueManager>();
                diag.ChooseDialogue();
            }
        }
    }
}
