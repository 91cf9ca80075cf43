using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirstCombatCutscene : MonoBehaviour
{
    public GameObject player;
    public GameObject enemyWolf;
    public GameObject wolfPup;
    /// <summary>
    /// Kept inactive for the whole conversation and re-enabled in EndDialogue.
    /// </summary>
    public GameObject fightTrigger;
    public GameObject wolfModel;
    public GameObject speechPanel;
    public GameObject tipText;
    bool speechBubbleFollowing;
    public Transform[] animalSpeechPoints;
    public TextAsset dialogue;
    private string[] splitLines;
    private int currentLine;
    public float timePerLetter;
    private Text panelText;
    bool moving;
    bool canContinueDialogue;
    /// <summary>
    /// Becomes true when the wolf gets within 1 unit of its target, after which MoveTheWolf is no
    /// longer called.
    /// </summary>
    bool wolfArrived;
    public Transform movePoint;
    public Transform enemyWolfMovePoint;
    Animator anim;
    public Animator wolfAnim;
    public Animator wolfPupAnim;
    public GameObject playerModel;
    // Use this for initialization
    void Start ()
    {
        panelText = speechPanel.GetComponentInChildren<Text>();
        anim = player.GetComponentInChildren<Animator>();
    }

    public void StartDialogue()
    {
        // Hidden so the fight cannot be triggered while the conversation runs.
        fightTrigger.SetActive(false);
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

        StartCoroutine("TypeText");
    }

    IEnumerator TypeText()
    {
        // Update starts this coroutine before it checks for the end, so past the last line it only
        // stops coroutines and types nothing.
        if (currentLine > splitLines.Length - 1)
        {
            StopAllCoroutines();
        }
        else
        {
            if (currentLine == 0 || currentLine == 2 || currentLine == 4)
            {
                animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(true);
            }

            if (currentLine == 1)
            {
                animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(true);
            }

            if (currentLine == 3 || currentLine == 5)
            {
                animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(true);
            }

            string curLine = splitLines[currentLine];

            // One letter per timePerLetter seconds; e.g. 30 letters at 0.04 s take 1.2 s before
            // the line can be advanced.
            for (int i = 0; i < curLine.Length; i++)
            {
                char letter = curLine[i];
                panelText.text += letter;
                yield return new WaitForSeconds(timePerLetter);
            }

            canContinueDialogue = true;
            tipText.SetActive(true);

            // All three voices are switched off so whichever one was started stops with the line.
            animalSpeechPoints[0].GetComponentInParent<AnimalAudio>().Speaking(false);
            animalSpeechPoints[1].GetComponentInParent<AnimalAudio>().Speaking(false);
            animalSpeechPoints[2].GetComponentInParent<AnimalAudio>().Speaking(false);
        }

    }

    private void Update()
    {
        // Runs before the input handling, so the player keeps walking on frames with no click.
        if (moving)
        {
            MoveThePlayer();
        }

        if (speechBubbleFollowing)
        {
            if (Input.GetMouseButtonDown(1) && canContinueDialogue)
            {
                StopAllCoroutines();
                panelText.text = string.Empty;

                tipText.SetActive(false);

                currentLine++;
                canContinueDialogue = false;
                // If this increment passes the end, TypeText exits at once and EndDialogue below
                // closes the conversation in the same frame.
                StartCoroutine("TypeText");

                if (currentLine > splitLines.Length - 1)
                {
                    EndDialogue();
                }
            }

            if (currentLine == 0 || currentLine == 2 || currentLine == 4)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/Fox", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[0].position);
                speechPanel.transform.position = worldToScreenPoint;
            }
            if(currentLine == 1)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/GreyWolf", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[1].position);
                speechPanel.transform.position = worldToScreenPoint;

                if (!moving)
                {
                    moving = true;
                    player.transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
            if(currentLine == 3 || currentLine == 5)
            {
                speechPanel.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/BrownWolf", typeof(Sprite)) as Sprite;
                Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(animalSpeechPoints[2].position);
                speechPanel.transform.position = worldToScreenPoint;

                // MoveTheWolf runs each frame while line 5 is shown, until the wolf has arrived.
                // The wolf stops wherever it is if the line is advanced first.
                if(currentLine == 5 && !wolfArrived)
                {
                    MoveTheWolf();
                }
            }
        }
    }

    private void MoveThePlayer()
    {
        // Moves 12 units per second and stops within 0.1 units, so 6 units of distance take half a
        // second.
        Vector3 direction = movePoint.position - player.transform.position;
        if (direction.magnitude > 0.1f)
        {
            anim.SetBool("isMoving", true);
            playerModel.transform.LookAt(movePoint);
            player.transform.position = Vector3.MoveTowards(player.transform.position, movePoint.position, Time.deltaTime * 12);
        }
        else
        {
            anim.SetBool("isMoving", false);
            // On arrival the walk animation stops and the model faces forward again.
            playerModel.transform.eulerAngles = new Vector3(0,0,0);
        }
    }

    private void MoveTheWolf()
    {
        // Moves 12 units per second along the normalised direction and counts as arrived within 1
        // unit.
        Vector3 direction = enemyWolfMovePoint.position - enemyWolf.transform.position;
        if (direction.magnitude > 1f)
        {
            wolfAnim.SetBool("isMoving", true);
            enemyWolf.transform.Translate(direction.normalized * Time.deltaTime * 12);
            // Child 0 is treated as the wolf's model; its yaw is fixed at 270 while walking and at
            // 90 on arrival.
            enemyWolf.transform.GetChild(0).eulerAngles = new Vector3(0, 270, 0);
        }
        else
        {
            wolfArrived = true;
            wolfAnim.SetBool("isMoving", false);
            enemyWolf.transform.GetChild(0).transform.LookAt(player.transform.position);
            enemyWolf.transform.GetChild(0).eulerAngles = new Vector3(0, 90, 0);
        }
    }

    private void EndDialogue()
    {
        DialogueCheck checkScript = gameObject.GetComponent<DialogueCheck>();

        checkScript.isDialogueActive = false;
         
        // The agent is re-enabled and sent to movePoint, so if the scripted walk had not finished,
        // the agent completes the trip.
        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        agent.enabled = true;

        agent.destination = movePoint.position;

        anim.SetBool("isAttacking", false);
        player.transform.eulerAngles = new Vector3(0, 0, 0);
        playerModel.transform.eulerAngles = new Vector3(0, 0, 0);

        NavMeshMovement navMesh = player.GetComponent<NavMeshMovement>();
        navMesh.enabled = true;

        speechPanel.SetActive(false);
        speechBubbleFollowing = false;
        // Disabling the component stops Update and so MoveThePlayer, but a coroutine on a disabled
        // MonoBehaviour keeps running, so DelayedDisable still completes.
        gameObject.GetComponent<FirstCombatCutscene>().enabled = false;
        fightTrigger.SetActive(true);

        StartCoroutine("DelayedDisable");

    }

    /// <summary>
    /// Hides the enemy wolf 0.1 seconds after the fight trigger is shown again.
    /// </summary>
    IEnumerator DelayedDisable()
    {
        yield return new WaitForSeconds(0.1f);
        enemyWolf.SetActive(false);
    }

    /// <summary>
    /// Hides both wolves; reached through DialogueManager.TriggeredDialogue when the trigger's
    /// index is 2.
    /// </summary>
    public void DisableModels()
    {
        wolfPup.SetActive(false);
        enemyWolf.SetActive(false);
    }

}
