/*
 * Plays a scripted conversation in which the badger joins the party, typing each line of a text
 * asset letter by letter into a speech panel. StartDialogue freezes player movement, hides any
 * other running dialogue trigger, marks this one active and starts the TypeText coroutine. Update
 * then moves to the next line on right click once typing has finished, and picks the bubble sprite
 * and speaker anchor from the current line number. After the last line, EndDialogue restores
 * player control, turns on the badger's follower components, flags party member 3 as in the party
 * and sends a join notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BadgerCutscene : MonoBehaviour
{
    public GameObject player;
    public GameObject badger;
    public GameObject speechPanel;
    public GameObject tipText;
    /// <summary>
    /// True only between StartDialogue and EndDialogue; Update does nothing while it is false.
    /// </summary>
    bool speechBubbleFollowing;
    /// <summary>
    /// Speaker anchors: index 0 goes with the fox bubble, 1 with the badger bubble and 2 with the
    /// grey wolf bubble, and each needs an AnimalAudio on itself or a parent.
    /// </summary>
    public Transform[] animalSpeechPoints;
    public TextAsset dialogue;
    /// <summary>
    /// One entry per newline-separated line of the asset; a trailing newline adds an empty last
    /// entry that still has to be clicked through.
    /// </summary>
    private string[] splitLines;
    private int currentLine;
    public float timePerLetter;
    private Text panelText;
    bool moving;
    /// <summary>
    /// Set by TypeText once the whole line is written, so a right click while typing is ignored.
    /// </summary>
    bool canContinueDialogue;
    public Animation giveAnimation;
    public GameObject playerModel;
    bool playAnim;
    private Animator anim;
    // Use this for initialization
    void Start()
    {
        panelText = speechPanel.GetComponentInChildren<Text>();
        anim = player.GetComponentInChildren<Animator>();
    }

    public void StartDialogue()
    {
        // Setting the destination to the current position before disabling the agent stops the
        // player where they stand.
        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        agent.destination = player.transform.position;
        agent.enabled = false;
        NavMeshMovement navMesh = player.GetComponent<NavMeshMovement>();
        navMesh.enabled = false;
        anim.SetBool("isMoving", false);
        speechPanel.SetActive(true);
        speechBubbleFollowing = true;
        panelText.text = string.Empty;
        splitLines = dialogue.text.Split('\n');

        // Deactivates any other trigger whose dialogue is running so two conversations cannot
        // overlap; this happens before this trigger is marked active, so it does not hide itself.
        GameObject[] objectsToDisable = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject g in objectsToDisable)
        {
            DialogueCheck script = g.GetComponent<DialogueCheck>();
            if (script.isDialogueActive)
            {
                g.SetActive(false);
            }
        }

        DialogueCheck checkScript = gameObject.GetComponent<DialogueCheck>();
        checkScript.isDialogueActive = true;

        // currentLine is not reset here, so a second call would resume from the line already
        // reached.
        StartCoroutine("TypeText");
    }

    private void Update()
    {
        if (speechBubbleFollowing)
        {
            if (Input.GetMouseButtonDown(1) && canContinueDialogue)
            {
                StopAllCoroutines();
                panelText.text = string.Empty;

                tipText.SetActive(false);

                currentLine++;
                canContinueDialogue = false;

                if (currentLine > splitLines.Length - 1)
                {
                    EndDialogue();
                }
                else
                {
                    StartCoroutine("TypeText");
                }
            }

            if(currentLine == 1 || currentLine == 3 || currentLine == 5 || currentLine == 6 || currentLine == 8)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Badger", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[1].position);
                speechPanel.transform.position = worldToScreenPoint;
            }
            if(currentLine == 0 || currentLine == 2 || currentLine == 4 || currentLine == 7 || currentLine == 9)
            {
                if(currentLine == 2 && !playAnim)
                {
                    player.GetComponentInChildren<Animator>().SetBool("isAttacking", true);
                    playAnim = true;
                }
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Fox", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[0].position);
                speechPanel.transform.position = worldToScreenPoint;
            }
            if(currentLine == 10)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/GreyWolf", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[2].position);
                speechPanel.transform.position = worldToScreenPoint;
            }

        }
    }

    IEnumerator TypeText()
    {
        // The voice mapping matches the bubble mapping in Update, so each line's voice belongs to
        // the animal whose bubble is shown.
        if(currentLine == 1 || currentLine == 3 || currentLine == 5 || currentLine == 6 || currentLine == 8)
        {
            animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(true);
        }

        if (currentLine == 0 || currentLine == 2 || currentLine == 4 || currentLine == 7 || currentLine == 9)
        {
            animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(true);
        }

        if (currentLine == 10)
        {
            animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(true);
        }

        string curLine = splitLines[currentLine];

        // Adds one letter every timePerLetter seconds, so a 20-letter line at 0.05 takes one
        // second before it can be advanced.
        for (int i = 0; i < curLine.Length; i++)
        {
            char letter = curLine[i];
            panelText.text += letter;
            yield return new WaitForSeconds(timePerLetter);
        }

        canContinueDialogue = true;
        tipText.SetActive(true);

        // All three voices are switched off, which covers whichever one was started for this line.
        animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(false);
        animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(false);
        animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(false);
    }

    private void EndDialogue()
    {
        DialogueCheck checkScript = gameObject.GetComponent<DialogueCheck>();

        checkScript.isDialogueActive = false;

        speechPanel.SetActive(false);
        speechBubbleFollowing = false;

        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        agent.enabled = true;

        // The agent is re-enabled before its destination is set, and the destination is the
        // current position so the player does not walk off when control returns.
        agent.destination = player.transform.position;

        anim.SetBool("isAttacking", false);
        player.transform.eulerAngles = new Vector3(0, 0, 0);
        playerModel.transform.eulerAngles = new Vector3(0, 0, 0);

        NavMeshMovement navMesh = player.GetComponent<NavMeshMovement>();
        navMesh.enabled = true;
        playerModel.transform.eulerAngles = new Vector3(0, 0, 0);

        badger.GetComponent<OverworldPartyMovement>().enabled = true;
        badger.GetComponent<NavMeshAgent>().enabled = true;


        // Party slot 3 is used for the badger, the same index as the portrait passed to the
        // notification below.
        PartyDatabase.instance.members[3].inParty = true;
        player.GetComponent<OverworldFollowers>().followers.Add(badger);

        speechPanel.SetActive(false);
        speechBubbleFollowing = false;
        // Disabling this component stops Update, so later right clicks no longer reach this
        // cutscene.
        gameObject.GetComponent<BadgerCutscene>().enabled = false;

        PartyNotification.instance.JoinedTheParty("Badger", MouseInput.instance.portraits[3]);
    }

    /// <summary>
    /// Reached through DialogueCheck.DialogueLoaded and DialogueManager.TriggeredDialogue when the
    /// trigger's index is 3.
    /// </summary>
    public void DisableModels()
    {
        badger.SetActive(false);
    }

}
