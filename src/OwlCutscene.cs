/*
 * Plays the scripted conversation in which the owl joins the party. StartDialogue freezes the
 * player's NavMesh movement, splits the dialogue text into lines and starts TypeText. TypeText
 * types one line a letter at a time, plays that speaker's sound, and then allows a right click to
 * advance. Each frame, Update moves the speech panel over the animal that owns the current line
 * number and swaps its sprite. When the lines run out, EndDialogue restores player movement, makes
 * the owl an overworld follower, marks party slot 4 as joined and disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class OwlCutscene : MonoBehaviour
{

    public GameObject owl;

    public GameObject player;
    Animator anim;

    public GameObject speechPanel;
    public GameObject tipText;
    /// <summary>
    /// True only between StartDialogue and EndDialogue; it gates all of Update.
    /// </summary>
    bool speechBubbleFollowing = false;
    /// <summary>
    /// Read by index: 0 for fox lines, 1 for badger lines and 2 for owl lines, so at least three
    /// entries are needed.
    /// </summary>
    public Transform[] animalSpeechPoints;

    public TextAsset dialogue;
    string[] splitLines;
    int currentLine = 0;
    public float timePerLetter;

    Text panelText;

    /// <summary>
    /// Set only once a line has been fully typed, so a right click never cuts a line short.
    /// </summary>
    bool canContinueDialogue;
    public EnterCombatTrigger fightTrigger;

    // Start is called before the first frame update
    void Start()
    {
        anim = player.GetComponentInChildren<Animator>();
        panelText = speechPanel.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (speechBubbleFollowing)
        {
            // On a right click, the panel is cleared and the tip hidden before the next line is
            // typed into it.
            if (Input.GetMouseButtonDown(1) && canContinueDialogue)
            {
                StopAllCoroutines();
                panelText.text = string.Empty;
                tipText.SetActive(false);
                currentLine++;
                canContinueDialogue = false;
                // The next line starts typing before the end check below; if it is past the last
                // line, TypeText calls EndDialogue itself, so the check only ends a dialogue still
                // running.
                StartCoroutine("TypeText");


                if (currentLine > splitLines.Length - 1 && speechBubbleFollowing)
                {
                    EndDialogue();
                }
            }

            if (currentLine == 0 || currentLine == 3 || currentLine == 6)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Fox", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[0].transform.position);
                speechPanel.transform.position = worldToScreenPoint;

            }
            if (currentLine == 1 || currentLine == 2 || currentLine == 4 || currentLine == 7)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Owl", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[2].transform.position);
                speechPanel.transform.position = worldToScreenPoint;
            }
            if (currentLine == 5)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Badger", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[1].transform.position);
                speechPanel.transform.position = worldToScreenPoint;
            }

        }

    }

    public void StartDialogue()
    {
        // The destination is set to the player's own position before the agent is disabled, so the
        // agent holds still instead of carrying on toward an earlier target.
        NavMeshAgent playerAgent = player.GetComponent<NavMeshAgent>();

        playerAgent.destination = player.transform.position;
        playerAgent.enabled = false;

        NavMeshMovement movement = player.GetComponent<NavMeshMovement>();
        movement.enabled = false;
        anim.SetBool("isMoving", false);

        speechPanel.SetActive(true);
        speechBubbleFollowing = true;
        panelText.text = string.Empty;

        // The text is split on '\n' only. A trailing newline therefore yields an empty last line,
        // which still takes a right click to pass.
        splitLines = dialogue.text.Split('\n');

        // Hides the GameObject of any other trigger whose dialogue is marked active. This runs
        // before this object's own flag is set below, so it does not hide this trigger for the
        // dialogue being started.
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject trigger in dialogueTriggers)
        {
            DialogueCheck check = trigger.GetComponent<DialogueCheck>();
            if (check.isDialogueActive == true)
            {
                trigger.SetActive(false);
            }
        }

        DialogueCheck triggerCheck = gameObject.GetComponent<DialogueCheck>();
        triggerCheck.isDialogueActive = true;

        StartCoroutine("TypeText");
    }

    IEnumerator TypeText()
    {

        // Reached once currentLine has passed the last line; it ends the dialogue instead of
        // indexing past the array.
        if (currentLine > splitLines.Length - 1)
        {
            EndDialogue();
            StopAllCoroutines();
        }
        else
        {
            // Uses the same line-to-speaker mapping as Update, so both must change together if the
            // dialogue text changes.
            if (currentLine == 0 || currentLine == 3 || currentLine == 6)
            {
                animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(true);
            }
            if (currentLine == 1 || currentLine == 2 || currentLine == 4 || currentLine == 7)
            {
                animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(true);
            }
            if (currentLine == 5)
            {
                animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(true);
            }

            foreach (char letter in splitLines[currentLine].ToCharArray())
            {
                panelText.text += letter;

                yield return new WaitForSeconds(timePerLetter);
            }
            // All three speakers are silenced, not just the current one, so no speaking sound is
            // left running.
            animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(false);
            animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(false);
            animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(false);

            canContinueDialogue = true;
            tipText.SetActive(true);
        }
    }

    private void EndDialogue()
    {
        DialogueCheck triggerCheck = gameObject.GetComponent<DialogueCheck>();
        triggerCheck.isDialogueActive = false;
        speechPanel.SetActive(false);
        speechBubbleFollowing = false;
        NavMeshAgent playerAgent = player.GetComponent<NavMeshAgent>();

        // The agent is re-enabled before the destination is set, because a disabled NavMeshAgent
        // cannot take a destination.
        playerAgent.enabled = true;
        playerAgent.destination = player.transform.position;
        anim.SetBool("isAttacking", false);
        NavMeshMovement movement = player.GetComponent<NavMeshMovement>();
        movement.enabled = true;
        owl.GetComponent<NavMeshAgent>().enabled = true;
        owl.GetComponent<OverworldPartyMovement>().enabled = true;
        // From here the owl moves as an overworld follower. Index 4 selects the owl's slot in both
        // PartyDatabase.members and MouseInput.portraits.
        player.GetComponent<OverworldFollowers>().followers.Add(owl);
        PartyDatabase.instance.members[4].inParty = true;
        fightTrigger.combatTriggered = false;

        speechPanel.SetActive(false);
        speechBubbleFollowing = false;
        // Disabling this component stops Update, so this dialogue does not run again from this
        // object.
        gameObject.GetComponent<OwlCutscene>().enabled = false;
        PartyNotification.instance.JoinedTheParty("Owl", MouseInput.instance.portraits[4]);
    }

    /// <summary>
    /// Hides the owl model only; the dialogue state is left unchanged.
    /// </summary>
    public void DisableModels()
    {
        owl.SetActive(false);
    }

    

}
