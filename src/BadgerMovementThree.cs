using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Needs a PlayDialogue on the same GameObject, at least seven animals and at least six waypoints.
/// </summary>
public class BadgerMovementThree : MonoBehaviour
{
    #region varibles
    //list of animals
    public GameObject[] animals;

    public GameObject[] waypoint;
    /// <summary>
    /// Cached in Start for writing badgerMoving; currentLine is read through a fresh GetComponent
    /// each frame.
    /// </summary>
    PlayDialogue dialogueScript;
    int line;
    bool bossReached = false;
    bool escapeTime = false;
    bool finishRun = false;

    /// <summary>
    /// Same order as animals, with one Animator per badger found by GetComponentInChildren; a
    /// badger without one adds null, which throws on SetBool.
    /// </summary>
    List<Animator> animators = new List<Animator>();
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        dialogueScript = gameObject.GetComponent<PlayDialogue>();
        foreach (GameObject animal in animals)
        {
            animators.Add(animal.GetComponentInChildren<Animator>());
        }

    }

    // Update is called once per frame
    void Update()
    {
        //checks which line the player is at on the play dialogue script
        line = GetComponent<PlayDialogue>().currentLine;
        //checks which line of dialogue the animals are on to steer them toward their waypoint
        if (line == 1)
        {
            // The line checks exclude each other, so at most one block runs per frame. On any
            // other line nothing moves and badgerMoving keeps its last value.
            Vector3 direction = waypoint[0].transform.position - animals[0].transform.position;
            // MoveTowards lands exactly on the target once it is within one step, about 0.2 units
            // at 60 frames per second, so the distance falls to zero and the arrival branch runs
            // the next frame.
            if (direction.magnitude > 0.1f)
            {
                animators[0].SetBool("isMoving", true);
                animals[0].transform.position = Vector3.MoveTowards(animals[0].transform.position, waypoint[0].transform.position, Time.deltaTime * 12);
                // The first child's world yaw sets the facing during the walk; on arrival the root
                // is set to yaw 0, which turns the child with it.
                animals[0].transform.GetChild(0).eulerAngles = new Vector3(0, 280, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                dialogueScript.badgerMoving = false;
                animators[0].SetBool("isMoving", false);
                animals[0].transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
        if (line == 2)
        {
            Vector3 direction = waypoint[1].transform.position - animals[1].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[1].SetBool("isMoving", true);
                animals[1].transform.position = Vector3.MoveTowards(animals[1].transform.position, waypoint[1].transform.position, Time.deltaTime * 12);
                animals[1].transform.GetChild(0).eulerAngles = new Vector3(0, 310, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[1].SetBool("isMoving", false);
                animals[1].transform.eulerAngles = new Vector3(0, 0, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 3)
        {
            Vector3 direction = waypoint[2].transform.position - animals[2].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[2].SetBool("isMoving", true);
                animals[2].transform.position = Vector3.MoveTowards(animals[2].transform.position, waypoint[2].transform.position, Time.deltaTime * 12);
                animals[2].transform.GetChild(0).eulerAngles = new Vector3(0, 260, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[2].SetBool("isMoving", false);
                animals[2].transform.eulerAngles = new Vector3(0, 0, 0);
                dialogueScript.badgerMoving = false;
            }
        }

        if (line == 4)
        {
            Vector3 direction = waypoint[3].transform.position - animals[3].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[3].SetBool("isMoving", true);
                animals[3].transform.position = Vector3.MoveTowards(animals[3].transform.position, waypoint[3].transform.position, Time.deltaTime * 12);
                animals[3].transform.GetChild(0).eulerAngles = new Vector3(0, 320, 0);
                dialogueScript.badgerMoving = true;
            }
            else
            {
                animators[3].SetBool("isMoving", false);
                animals[3].transform.eulerAngles = new Vector3(0, 0, 0);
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
