using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayDialogue : MonoBehaviour
{
    GameObject speechBubble;
    GameObject continueText;

    public int animalsNum;
    /// <summary>
    /// While true, right clicks do not advance the dialogue; nothing in this class sets it.
    /// </summary>
    public bool badgerMoving;
    public List<int> speakingId; //The animals are added to this list according to who is talking in what order //This is to order the list that holds the animals (in the inspector)
    /// <summary>
    /// orderedAnimals[n] speaks line n, so speakingId needs an entry for every dialogue line.
    /// </summary>
    List<GameObject> orderedAnimals; //new list that holds animals in the same order as they appear in the dialogue


    public string[] dialogueLines;
    float timePerLetter;
    bool speechBubbleFollowing = false;
    bool canContinueDialogue;
    public TextAsset dialogue;
    public int currentLine = 0;
    public List<GameObject> animalsSpeaking = new List<GameObject>();

    Text speechBubbleText;
    GameObject player;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // All three lookups depend on the DialogueCanvas layout: the bubble is the canvas's first
        // child, the text is the bubble's second child, and the continue prompt is its third.
        speechBubble = GameObject.FindGameObjectWithTag("DialogueCanvas").transform.GetChild(0).gameObject;
        speechBubbleText = GameObject.FindGameObjectWithTag("DialogueCanvas").transform.GetChild(0).transform.GetChild(1).GetComponent<Text>();
        continueText = GameObject.FindGameObjectWithTag("DialogueCanvas").transform.GetChild(0).transform.GetChild(2).gameObject;
        timePerLetter = 0.025f;
        // player is the object holding the Animator beneath the Player-tagged object. That is why
        // the movement components are later reached with GetComponentInParent.
        player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Animator>().gameObject;
        anim = player.GetComponentInChildren<Animator>();
        orderedAnimals = new List<GameObject>();
    }

    /// <summary>
    /// For example, animalsSpeaking [Fox, Badger] with speakingId [1, 0, 1] gives orderedAnimals
    /// [Badger, Fox, Badger]. The list is not cleared first, so each call appends another full
    /// sequence after the earlier one.
    /// </summary>
    void OrderAnimalSpeech()
    {
        //loop through speakingId and order animalsSpeaking accordingly
        for (int i = 0; i < speakingId.Count; i++)
        {
            orderedAnimals.Add(animalsSpeaking[speakingId[i]]);
        }
    }



    /// <summary>
    /// Order matters here. The speakers must be ordered before typing starts, and other triggers
    /// are hidden before this one's DialogueCheck is marked active, so this trigger does not hide
    /// itself.
    /// </summary>
    public void StartDialogue()
    {
        OrderAnimalSpeech();
        StopPlayer();
        StopRunningDialogue();
        EnableSpeechBubble();
        BeginDialogue();
    }

    void StopPlayer()
    {
        NavMeshMovement movement = player.GetComponentInParent<NavMeshMovement>();
        movement.enabled = false;
        NavMeshAgent playerAgent = player.GetComponentInParent<NavMeshAgent>();
        // Setting the destination to where the player stands before disabling the agent keeps it
        // from carrying on toward an earlier target.
        playerAgent.destination = player.transform.position;
        playerAgent.enabled = false;
        anim.SetBool("isMoving", false);
    }

    void StopRunningDialogue()
    {
        GameObject[] dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger");
        foreach (GameObject trigger in dialogueTriggers)
        {
            DialogueCheck check = trigger.GetComponent<DialogueCheck>();
            if (check.isDialogueActive == true)
            {
                trigger.SetActive(false);
            }
        }
    }

    void EnableSpeechBubble()
    {
        speechBubble.SetActive(true);
        speechBubbleFollowing = true;
        speechBubbleText.text = string.Empty;
    }

    void BeginDialogue()
    {
        // The text is split on '\n'. With a trailing newline, the last line is empty and still
        // takes a right click to pass.
        dialogueLines = dialogue.text.Split('\n');

        DialogueCheck triggerCheck = gameObject.GetComponent<DialogueCheck>();
        triggerCheck.isDialogueActive = true;

        StartCoroutine(TypeDialogue());
    }

    IEnumerator TypeDialogue()
    {
        // currentLine selects both the speaker and the text, so each line's animal plays its
        // speaking sound only while that line's letters are typed.
        orderedAnimals[currentLine].GetComponent<AnimalAudio>().Speaking(true);
        foreach (char letter in dialogueLines[currentLine].ToCharArray())
        {
            speechBubbleText.text += letter;

            yield return new WaitForSeconds(timePerLetter);
        }
        canContinueDialogue = true;
        continueText.SetActive(true);
        orderedAnimals[currentLine].GetComponent<AnimalAudio>().Speaking(false);


    }

    void Update()
    {


        if (speechBubbleFollowing)
        {
            if (Input.GetMouseButtonDown(1) && canContinueDialogue && !badgerMoving)
            {
                StopAllCoroutines();
                speechBubbleText.text = string.Empty;
                continueText.SetActive(false);
                currentLine++;
                canContinueDialogue = false;

                // Past the last line, EndDialogue clears speechBubbleFollowing, so later frames
                // skip this block.
                if (currentLine > dialogueLines.Length - 1)
                {
                    EndDialogue();
                    // Returning skips FindSpeakingAnimal, which would index orderedAnimals with a
                    // currentLine that is now one past the final line.
                    return; //This return is ESSENTIAL!!! Do not think that it doesn't look important enough and delete it thinking that we don't need it
                }
                else
                {
                    StartCoroutine(TypeDialogue());
                }

            }
            
            // Runs every frame the dialogue is shown, so the bubble tracks its speaker as the
            // camera or the animal moves.
            FindSpeakingAnimal();
           
        }
    }

    /// <summary>
    /// Loads the sprite from Resources at SpeechBubbles/ plus the speaker's SpeechPoint.loadString.
    /// It places the bubble at that SpeechPoint's screen position.
    /// </summary>
    void FindSpeakingAnimal()
    {
        //Changes speechbubble to reflect the correct animal
        speechBubble.GetComponentInChildren<Image>().sprite = Resources.Load("SpeechBubbles/" + orderedAnimals[currentLine].GetComponentInChildren<SpeechPoint>().loadString, typeof(Sprite)) as Sprite;
        Vector3 worldToScreenPoint = Camera.main.WorldToScreenPoint(orderedAnimals[currentLine].GetComponentInChildren<SpeechPoint>().gameObject.transform.position);
        speechBubble.transform.position = worldToScreenPoint;
    }

    /// <summary>
    /// Public, so the dialogue can also be ended from outside. The optional components on this
    /// object run after movement is restored; if one is absent, only a message is printed.
    /// </summary>
    public void EndDialogue()
    {
        DialogueCheck triggerCheck = gameObject.GetComponent<DialogueCheck>();
        triggerCheck.isDialogueActive = false;
        speechBubble.SetActive(false);
        speechBubbleFollowing = false;
        NavMeshAgent playerAgent = player.GetComponentInParent<NavMeshAgent>();

        playerAgent.enabled = true;
        playerAgent.destination = player.transform.position;
        NavMeshMovement movement = player.GetComponentInParent<NavMeshMovement>();
        movement.enabled = true;
        if (gameObject.GetComponent<ActivatePartyMember>())
        {
            gameObject.GetComponent<ActivatePartyMember>().Activate();
        }
        else 
        {
            print("No party member to be unlocked");
        }

        if (gameObject.GetComponent<DeactivateCutsceneAnimal>())
        {
            gameObject.GetComponent<DeactivateCutsceneAnimal>().Deactivate();
        }
        else
        {
            print("No standby animals to deactivate");
        }
    }

    /// <summary>
    /// Hides this cutscene's animals without playing the dialogue, using the same optional
    /// components as EndDialogue.
    /// </summary>
    public void DisableModels()
    {
        print("Disabling Models for " + gameObject.name);
        
        if(GetComponent<ActivatePartyMember>())
        {
            GetComponent<ActivatePartyMember>().Disable();
        }
        if (GetComponent<DeactivateCutsceneAnimal>())
        {
            GetComponent<DeactivateCutsceneAnimal>().Deactivate();
        }
    }

}
