/*
 * Plays the scripted conversation in which the snake joins the party. StartDialogue freezes the
 * player's NavMesh movement, splits the dialogue text into lines and starts TypeText. TypeText
 * types one line a letter at a time with its speaker's sound, and then lets a right click advance.
 * Each frame, Update places the speech panel over the animal that owns the current line number.
 * When the lines run out, EndDialogue restores movement, resets the player's facing, makes the
 * snake an overworld follower, marks party slot 5 as joined and disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnakeCutscene : MonoBehaviour
{
    public GameObject player;
    public GameObject snake;

    public GameObject speechPanel;
    public GameObject tipText;
    bool speechBubbleFollowing = false;
    /// <summary>
    /// Read by index: 0 for fox lines, 1 for badger lines and 2 for snake lines, so at least three
    /// entries are needed.
    /// </summary>
    public Transform[] animalSpeechPoints;

    public TextAsset dialogue;
    string[] splitLines;
    int currentLine = 0;
    public float timePerLetter;

    Text panelText;

    bool moving;
    bool canContinueDialogue;
    Animator anim;
    /// <summary>
    /// Its rotation is zeroed together with the player root's when the dialogue ends.
    /// </summary>
    public GameObject playerModel;


    // Start is called before the first frame update
    void Start()
    {
        panelText = speechPanel.GetComponentInChildren<Text>();
        anim = player.GetComponentInChildren<Animator>();
    }



    public void StartDialogue()
    {
        NavMeshAgent playerAgent = player.GetComponent<NavMeshAgent>();

        // Sets the destination to the player's current position before disabling the agent, so it
        // holds still instead of resuming an earlier path.
        playerAgent.destination = player.transform.position;
        playerAgent.enabled = false;

        NavMeshMovement movement = player.GetComponent<NavMeshMovement>();
        movement.enabled = false;
        anim.SetBool("isMoving", false);

        speechPanel.SetActive(true);
        speechBubbleFollowing = true;
        panelText.text = string.Empty;

        // The text is split on '\n' only, so a trailing newline adds an empty last line that still
        // needs a right click.
        splitLines = dialogue.text.Split('\n');

        // Hides any other trigger whose dialogue is active. This happens before this object's own
        // flag is set, so this trigger is not hidden.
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

    // Update is called once per frame
    void Update()
    {
        if (speechBubbleFollowing)
        {
            // Advances only once the current line is fully typed; the panel is cleared before the
            // next line is typed into it.
            if (Input.GetMouseButtonDown(1) && canContinueDialogue)
            {
                StopAllCoroutines();
                panelText.text = string.Empty;
                tipText.SetActive(false);
                currentLine++;
                canContinueDialogue = false;
                // Starts typing before the bounds check; past the last line TypeText ends the
                // dialogue itself, so the check only ends a dialogue still running.
                StartCoroutine("TypeText");


                if (currentLine > splitLines.Length - 1 && speechBubbleFollowing)
                {
                    EndDialogue();                                        
                }
            }

            if (currentLine == 2 || currentLine == 4)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Fox", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[0].transform.position);
                speechPanel.transform.position = worldToScreenPoint;

            }
            if (currentLine == 7 || currentLine == 8)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Badger", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[1].transform.position);
                speechPanel.transform.position = worldToScreenPoint;
            }
            if (currentLine == 0 || currentLine == 1 || currentLine == 3 || currentLine == 5 || currentLine == 6 || currentLine == 9)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Snake", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[2].transform.position);
                speechPanel.transform.position = worldToScreenPoint;
            }

        }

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
            if (currentLine == 2 || currentLine == 4)
            {
                animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(true);
            }
            if (currentLine == 7 || currentLine == 8)
            {
                animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(true);
            }
            if (currentLine == 0 || currentLine == 1 || currentLine == 3 || currentLine == 5 || currentLine == 6 || currentLine == 9)
            {
                animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(true);
            }

            foreach (char letter in splitLines[currentLine].ToCharArray())
            {
                panelText.text += letter;

                yield return new WaitForSeconds(timePerLetter);
            }
            // All three speakers are silenced so no speaking sound outlasts its line.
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

        // Both the player root and its model are turned back to zero rotation, upright and facing
        // world +z, before control returns.
        player.transform.eulerAngles = new Vector3(0, 0, 0);
        playerModel.transform.eulerAngles = new Vector3(0, 0, 0);

        NavMeshMovement movement = player.GetComponent<NavMeshMovement>();
        movement.enabled = true;
        playerModel.transform.eulerAngles = new Vector3(0, 0, 0);
        snake.GetComponent<NavMeshAgent>().enabled = true;
        snake.GetComponent<OverworldPartyMovement>().enabled = true;
        // The snake moves as an overworld follower from here. Index 5 in PartyDatabase.members and
        // MouseInput.portraits is used for it, and it is announced under the name Viper.
        player.GetComponent<OverworldFollowers>().followers.Add(snake);
        PartyDatabase.instance.members[5].inParty = true;

        speechPanel.SetActive(false);
        speechBubbleFollowing = false;
        // Disabling this component stops Update, so the dialogue does not run again from this
        // object.
        gameObject.GetComponent<SnakeCutscene>().enabled = false;
        PartyNotification.instance.JoinedTheParty("Viper", MouseInput.instance.portraits[5]);
    }
    /// <summary>
    /// Hides the snake model only; the dialogue state is left unchanged.
    /// </summary>
    public void DisableModels()
    {
        snake.SetActive(false);
    }

}
