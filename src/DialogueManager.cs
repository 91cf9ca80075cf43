using UnityEngine;

/// <summary>
/// Script used to trigger dialogue
/// </summary>
public class DialogueManager : MonoBehaviour
{
	public int index;

    /// <summary>
    /// Called when game object has been activated - and gets the appropriate script for the index that has been set in the inspector.
    /// </summary>
    public void ChooseDialogue()
    {
        DialogueCheck checkScript = GetComponent<DialogueCheck>();
        // The flag is set before any branch, so it is set even when index 16 returns early without
        // playing.
        checkScript.hasDialogueBeenPlayed = true;

        if(index == 1)
        {
            IntroDialogue diaScript = GetComponent<IntroDialogue>();
            diaScript.StartDialogue();
            return;
        }

        if (index == 2)
        {
            FirstCombatCutscene diaScript = GetComponent<FirstCombatCutscene>();
            diaScript.StartDialogue();
            return;
        }

        if (index == 3)
        {
            BadgerCutscene diaScript = GetComponent<BadgerCutscene>();
            diaScript.StartDialogue();
            return;
        }

        if (index == 4)
        {
            SnakeCutscene diaScript = GetComponent<SnakeCutscene>();
            diaScript.StartDialogue();
            return;
        }

        if (index == 5)
        {
            OwlCutscene diaScript = GetComponent<OwlCutscene>();
            diaScript.StartDialogue();
            return;
        }
        
        //Stop the cub from rejoining the party if the player hasn't got the penguin
        if(index == 16)
        {
            // Member 4 is the gate for index 16. Without it the trigger counts as played but
            // nothing is shown.
            if(PartyDatabase.instance.members[4].inParty == false)
            {
                return;
            }
        }

        // Any index not handled above, including 16 when allowed, falls through to PlayDialogue.
        GetComponent<PlayDialogue>().StartDialogue();
    }

    //Called when dialogue has been played and it is a model swap (or making the model appear)
    public void TriggeredDialogue()
    {
        if (index == 2)
        {
            FirstCombatCutscene diaScript = GetComponent<FirstCombatCutscene>();
            diaScript.DisableModels();
        }
        if(index == 3)
        {
            BadgerCutscene diaScript = GetComponent<BadgerCutscene>();
            diaScript.DisableModels();
        }
        if (index == 4)
        {
            SnakeCutscene diaScript = GetComponent<SnakeCutscene>();
            diaScript.DisableModels();
        }
        // Only this if is chained to the else, so indexes 2 and 3 also call PlayDialogue
        // DisableModels when that component exists.
        if (index == 5)
        {
            OwlCutscene diaScript = GetComponent<OwlCutscene>();
            diaScript.DisableModels();
        }
        else if(GetComponent<PlayDialogue>())
        {
            GetComponent<PlayDialogue>().DisableModels();
        }
    }



}
