using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a PlayDialogue on the same GameObject, at least seven animals and at least six waypoints.
/// </summary>
public class BadgerMovementTwo : MonoBehaviour
{
    #region varibles
    //list of animals
    public GameObject[] animals;

    public GameObject[] waypoint;
    /// <summary>
    /// Cached in Start for writing badgerMoving; Update reads currentLine through its own
    /// GetComponent call.
    /// </summary>
    PlayDialogue dialogueScript;
    int line;
    bool bossReached = false;
    bool escapeTime = false;
    bool finishRun = false;

    /// <summary>
    /// animators[i] is the Animator found under animals[i], filled in array order.
    /// </summary>
    List<Animator> animators = new List<Animator>();
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        dialogueScript = gameObject.GetComponent<PlayDialogue>();
        foreach (GameObject animal in animals)
        {
            // An animal with no Animator adds null here, and the first SetBool for it then throws.
            animators.Add(animal.GetComponentInChildren<Animator>());
        }

    }

    // Update is called once per frame
    void Update()
    {
        //checks which line the play dialogue script is on
        line = GetComponent<PlayDialogue>().currentLine;
        //checks which line of dialogu the animals are on to steer them toward their waypoint
        if (line == 2)
        {
            // Only the block matching the current line runs, so at most one badger moves and
            // writes badgerMoving per frame. On other lines the flag keeps its last value.
            Vector3 direction = waypoint[1].transform.position - animals[1].transform.position;
            // Arrival is a distance under 0.1. MoveTowards ends exactly on the target, so the next
            // frame takes the else branch.
            if (direction.magnitude > 0.1f)
            {
                animators[1].SetBool("isMoving", true);
                animals[1].transform.position = Vector3.MoveTowards(animals[1].transform.position, waypoint[1].transform.position, Time.deltaTime * 12);
                // While walking, the first child's world yaw alternates between 100 and 290 across
                // the lines. On arrival the root's yaw is set, which carries the child with it.
                animals[1].transform.GetChild(0).eulerAngles = new Vector3(0, 100, 0);
                // Writes to the Unity console on every frame the badger is walking.
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                // Runs on every frame until the line changes, holding badgerMoving false.
                dialogueScript.badgerMoving = false;
                animators[1].SetBool("isMoving", false);
                animals[1].transform.eulerAngles = new Vector3(0, 80, 0);
            }
        }
        if (line == 5)
        {
            Vector3 direction = waypoint[2].transform.position - animals[2].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[2].SetBool("isMoving", true);
                animals[2].transform.position = Vector3.MoveTowards(animals[2].transform.position, waypoint[2].transform.position, Time.deltaTime * 12);
                animals[2].transform.GetChild(0).eulerAngles = new Vector3(0, 290, 0);
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[2].SetBool("isMoving", false);
                animals[2].transform.eulerAngles = new Vector3(0, 270, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 12)
        {
            Vector3 direction = waypoint[3].transform.position - animals[3].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[3].SetBool("isMoving", true);
                animals[3].transform.position = Vector3.MoveTowards(animals[3].transform.position, waypoint[3].transform.position, Time.deltaTime * 12);
                animals[3].transform.GetChild(0).eulerAngles = new Vector3(0, 100, 0);
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[3].SetBool("isMoving", false);
                animals[3].transform.eulerAngles = new Vector3(0, 70, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 13)
        {
            Vector3 direction = waypoint[4].transform.position - animals[4].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[4].SetBool("isMoving", true);
                animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[4].transform.position, Time.deltaTime * 12);
                animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 290, 0);
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[4].SetBool("isMoving", false);
                animals[4].transform.eulerAngles = new Vector3(0, 280, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 14)
        {
            Vector3 direction = waypoint[5].transform.position - animals[5].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[5].SetBool("isMoving", true);
                animals[5].transform.position = Vector3.MoveTowards(animals[5].transform.position, waypoint[5].transform.position, Time.deltaTime * 12);
                animals[5].transform.GetChild(0).eulerAngles = new Vector3(0, 100, 0);
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[5].SetBool("isMoving", false);
                animals[5].transform.eulerAngles = new Vector3(0, 60, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 15)
        {
            Vector3 direction = waypoint[0].transform.position - animals[6].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[6].SetBool("isMoving", true);
                animals[6].transform.position = Vector3.MoveTowards(animals[6].transform.position, waypoint[0].transform.position, Time.deltaTime * 12);
                animals[6].transform.GetChild(0).eulerAngles = new Vector3(0, 290, 0);
                print("working");
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[6].SetBool("isMoving", false);
                animals[6].transform.eulerAngles = new Vector3(0, 290, 0);
                dialogueScript.badgerMoving = false;
            }
        }
    }
}
