using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a PlayDialogue on the same GameObject, and at least six animals and six waypoints, since
/// indices 0 to 5 are used.
/// </summary>
public class BadgerMovementOne : MonoBehaviour
{
    #region varibles
    //list of animals
    public GameObject[] animals;

    /// <summary>
    /// waypoint[i] is the destination for animals[i].
    /// </summary>
    public GameObject[] waypoint;
    /// <summary>
    /// Cached in Start and used to write badgerMoving; Update fetches the same component again to
    /// read currentLine.
    /// </summary>
    PlayDialogue dialogueScript;
    int line;
    bool bossReached = false;
    bool escapeTime = false;
    bool finishRun = false;

    /// <summary>
    /// animators[i] is the Animator found under animals[i], in array order.
    /// </summary>
    List<Animator> animators = new List<Animator>();
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        dialogueScript = gameObject.GetComponent<PlayDialogue>();
        foreach (GameObject animal in animals)
        {
            // An animal with no Animator on itself or a child adds null, and the first SetBool for
            // that badger then throws.
            animators.Add(animal.GetComponentInChildren<Animator>());
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        //checks which line the player is at on the play dialogue script
        line = GetComponent<PlayDialogue>().currentLine;
        //checks if at this line of dialogue and steers the badgers toward their individual waypoints
        if (line == 2)
        {
            // Only the block for the current line runs, so at most one badger moves per frame and
            // only that block writes badgerMoving. On lines with no block the flag keeps its last
            // value.
            Vector3 direction = waypoint[0].transform.position - animals[0].transform.position;
            // The arrival radius is 0.1. MoveTowards stops exactly on the target, so the next
            // frame's distance is zero and the else branch clears badgerMoving.
            if (direction.magnitude > 0.1f)
            {
                animators[0].SetBool("isMoving", true);
                animals[0].transform.position = Vector3.MoveTowards(animals[0].transform.position, waypoint[0].transform.position, Time.deltaTime * 12);
                // While moving, the first child's world yaw is set. On arrival the root's yaw is
                // set instead, which turns the child along with it.
                animals[0].transform.GetChild(0).eulerAngles = new Vector3(0, 315, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                // The arrival branch repeats on every frame while the line stays the same, so
                // badgerMoving stays false until the dialogue moves on.
                dialogueScript.badgerMoving = false;
                animators[0].SetBool("isMoving", false);
                animals[0].transform.eulerAngles = new Vector3(0, 80, 0);
            }
        }
        if (line == 3)
        {
            Vector3 direction = waypoint[1].transform.position - animals[1].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[1].SetBool("isMoving", true);
                animals[1].transform.position = Vector3.MoveTowards(animals[1].transform.position, waypoint[1].transform.position, Time.deltaTime * 12);
                animals[1].transform.GetChild(0).eulerAngles = new Vector3(0, 135, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                dialogueScript.badgerMoving = false;
                animators[1].SetBool("isMoving", false);
                animals[1].transform.eulerAngles = new Vector3(0, 280, 0);
            }
        }

        if (line == 4)
        {
            Vector3 direction = waypoint[2].transform.position - animals[2].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[2].SetBool("isMoving", true);
                animals[2].transform.position = Vector3.MoveTowards(animals[2].transform.position, waypoint[2].transform.position, Time.deltaTime * 12);
                animals[2].transform.GetChild(0).eulerAngles = new Vector3(0, 315, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[2].SetBool("isMoving", false);
                animals[2].transform.eulerAngles = new Vector3(0, 70, 0);
                dialogueScript.badgerMoving = false;
            }
        }
        
        if (line == 5)
        {
            Vector3 direction = waypoint[3].transform.position - animals[3].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[3].SetBool("isMoving", true);
                animals[3].transform.position = Vector3.MoveTowards(animals[3].transform.position, waypoint[3].transform.position, Time.deltaTime * 12);
                animals[3].transform.GetChild(0).eulerAngles = new Vector3(0, 135, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[3].SetBool("isMoving", false);
                animals[3].transform.eulerAngles = new Vector3(0, 290, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 11)
        {
            Vector3 direction = waypoint[4].transform.position - animals[4].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[4].SetBool("isMoving", true);
                animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[4].transform.position, Time.deltaTime * 12);
                animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 315, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[4].SetBool("isMoving", false);
                animals[4].transform.eulerAngles = new Vector3(0, 60, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 12)
        {
            Vector3 direction = waypoint[5].transform.position - animals[5].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[5].SetBool("isMoving", true);
                animals[5].transform.position = Vector3.MoveTowards(animals[5].transform.position, waypoint[5].transform.position, Time.deltaTime * 12);
                animals[5].transform.GetChild(0).eulerAngles = new Vector3(0, 135, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[5].SetBool("isMoving", false);
                animals[5].transform.eulerAngles = new Vector3(0, 300, 0);
                dialogueScript.badgerMoving = false;
            }
        }
    }   
}
