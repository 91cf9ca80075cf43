using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;



/// <summary>
/// Must sit on the same GameObject as a PlayDialogue component, since Update and KillWolves both
/// fetch it with GetComponent.
/// </summary>
public class AnimalCutSceneMovement : MonoBehaviour
{
    //list of animals
    public GameObject[] animals;

    public GameObject[] waypoint;
    /// <summary>
    /// Copy of PlayDialogue.currentLine, refreshed at the top of every Update.
    /// </summary>
    int line;
    /// <summary>
    /// Hidden in Start and shown once animal 4 heads back toward waypoint 5.
    /// </summary>
    public GameObject dummy;
    /// <summary>
    /// Hidden at the same moment dummy is shown.
    /// </summary>
    public GameObject pup;

    bool bossReached = false;
    bool escapeTime = false;
    /// <summary>
    /// Set on every frame animal 4 is still travelling back to waypoint 5, and cleared by
    /// KillWolves to stop both the slow walk and the escape block.
    /// </summary>
    bool finishRun = false;

    /// <summary>
    /// Filled in the same order as animals, so animators[i] belongs to animals[i].
    /// </summary>
    List<Animator> animators = new List<Animator>();


    // Start is called before the first frame update
    void Start()
    {
        //sets the dummy obj to false at the start
        dummy.SetActive(false);
        // Each animal needs an Animator on itself or a child; a missing one adds null, and the
        // first SetBool on that index then throws.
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

        //checks if at this line of dialogue and steers the animals toward their individual waypoints, flip the sprites and set idle upon reaching the waypoint
        if (line == 1)
        {
            // World-space offset from animal to waypoint; only its length is used, as the arrival
            // test.
            Vector3 direction = waypoint[0].transform.position - animals[0].transform.position;
            // The arrival radius is 0.1. MoveTowards never overshoots, so the last step lands
            // exactly on the waypoint and the distance drops to zero, which sends the next frame
            // into the else branch.
            if (direction.magnitude > 0.1f)
            {
                // Speed is 12 units per second. At 60 frames per second each step is about 0.0167
                // × 12 = 0.2 units, so a waypoint 6 units away takes about half a second.
                animators[0].SetBool("isMoving", true);
                // Only child 0 is turned to face the way while moving.
                animals[0].transform.position = Vector3.MoveTowards(animals[0].transform.position, waypoint[0].transform.position, Time.deltaTime * 12);
                animals[0].transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                // This branch runs again on every frame that the line stays 1, re-applying the
                // same pose.
                animators[0].SetBool("isMoving", false);
                // The root is rotated only once arrived.
                animals[0].transform.eulerAngles = new Vector3(0, -85, 0);
            }

            // Animal 1 repeats animal 0's pattern toward waypoint 1 with the same angles.
            Vector3 direction2 = waypoint[1].transform.position - animals[1].transform.position;

            if (direction2.magnitude > 0.1f)
            {
                animators[1].SetBool("isMoving", true);
                animals[1].transform.position = Vector3.MoveTowards(animals[1].transform.position, waypoint[1].transform.position, Time.deltaTime * 12);
                animals[1].transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                animators[1].SetBool("isMoving", false);
                animals[1].transform.eulerAngles = new Vector3(0, -85, 0);
            }

            // Animals 2 and 3 walk with child yaw 0, the opposite of animals 0 and 1, and settle
            // at yaws 90 and 85.
            Vector3 direction3 = waypoint[2].transform.position - animals[2].transform.position;

            if (direction3.magnitude > 0.1f)
            {
                animators[2].SetBool("isMoving", true);
                animals[2].transform.position = Vector3.MoveTowards(animals[2].transform.position, waypoint[2].transform.position, Time.deltaTime * 12);
                animals[2].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                animators[2].SetBool("isMoving", false);
                animals[2].transform.eulerAngles = new Vector3(0, 90, 0);
            }
            
            Vector3 direction4 = waypoint[3].transform.position - animals[3].transform.position;

            if (direction4.magnitude > 0.1f)
            {
                animators[3].SetBool("isMoving", true);
                animals[3].transform.position = Vector3.MoveTowards(animals[3].transform.position, waypoint[3].transform.position, Time.deltaTime * 12);
                animals[3].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                animators[3].SetBool("isMoving", false);
                animals[3].transform.eulerAngles = new Vector3(0, 85, 0);
            }
        }

        //steers badgers to their boss waypoint
        if (line == 4)
        {
            Vector3 direction = waypoint[4].transform.position - animals[4].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[4].SetBool("isMoving", true);
                animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[4].transform.position, Time.deltaTime * 12);
                animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 190, 0);
            }
            else
            {
                bossReached = true;
                animators[4].SetBool("isMoving", false);
                animals[4].transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

        //checks bossReached bool as to not run the badger back when wolves go to crouch
        if (line == 5 || line == 6 || line == 7 || line == 8)
        {
            Vector3 direction = waypoint[4].transform.position - animals[4].transform.position;

            // The two bossReached checks are separate ifs, so in the frame the flag turns true the
            // return leg below also runs at once.
            if (bossReached == false)
            {
                if (direction.magnitude > 0.1f)
                {
                    animators[4].SetBool("isMoving", true);
                    animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[4].transform.position, Time.deltaTime * 12);
                    animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 190, 0);
                }
                else
                {
                    bossReached = true;
                    animators[4].SetBool("isMoving", false);
                    animals[4].transform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
            //badger turns around after first animation
            if (bossReached == true)
            {
                // Return leg toward waypoint 5, measured from animal 4's current position.
                Vector3 direction2 = waypoint[5].transform.position - animals[4].transform.position;

                if (direction2.magnitude > 0.1f)
                {
                    animators[4].SetBool("isMoving", true);
                    animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[5].transform.position, Time.deltaTime * 12);
                    animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 270, 0);
                    // These three calls repeat with the same values on every frame of the return.
                    finishRun = true;
                    pup.SetActive(false);
                    dummy.SetActive(true);
                }
                else
                {
                    animators[4].SetBool("isMoving", false);
                    animals[4].transform.eulerAngles = new Vector3(0, 150, 0);
                }
            }
        }
        //badger slowly exits screen to the right after animals are done with attack
        if (finishRun)
        {
            Vector3 direction = waypoint[5].transform.position - animals[4].transform.position;

            if (direction.magnitude > 0.1f)
            {
                animators[4].SetBool("isMoving", true);
                animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[5].transform.position, Time.deltaTime);
                animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 270, 0);
            }
            else
            {
                animators[4].SetBool("isMoving", false);
                animals[4].transform.eulerAngles = new Vector3(0, 170, 0);
            }
        }
        //animals run off screen after boss battle
        if (line == 8)
        {
            escapeTime = true;
        }

        if (finishRun && escapeTime)
        {
            //badger
            Vector3 direction1 = waypoint[6].transform.position - animals[0].transform.position;

            // Each animal i from 0 to 4 heads for waypoint i + 6, with the same facing as in its
            // earlier walk except animal 4.
            if (direction1.magnitude > 0.1f)
            {
                animators[0].SetBool("isMoving", true);
                animals[0].transform.position = Vector3.MoveTowards(animals[0].transform.position, waypoint[6].transform.position, Time.deltaTime * 12);
                animals[0].transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                animators[0].SetBool("isMoving", false);
                animals[0].transform.eulerAngles = new Vector3(0, -85, 0);
            }
            //belted badger
            Vector3 direction2 = waypoint[7].transform.position - animals[1].transform.position;

            if (direction2.magnitude > 0.1f)
            {
                animators[1].SetBool("isMoving", true);
                animals[1].transform.position = Vector3.MoveTowards(animals[1].transform.position, waypoint[7].transform.position, Time.deltaTime * 12);
                animals[1].transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                animators[1].SetBool("isMoving", false);
                animals[1].transform.eulerAngles = new Vector3(0, -85, 0);
            }
            //mountain squirrels
            Vector3 direction3 = waypoint[8].transform.position - animals[2].transform.position;

            if (direction3.magnitude > 0.1f)
            {
                animators[2].SetBool("isMoving", true);
                animals[2].transform.position = Vector3.MoveTowards(animals[2].transform.position, waypoint[8].transform.position, Time.deltaTime * 12);
                animals[2].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                animators[2].SetBool("isMoving", false);
                animals[2].transform.eulerAngles = new Vector3(0, 90, 0);
            }
            //gray squirrels
            Vector3 direction4 = waypoint[9].transform.position - animals[3].transform.position;

            if (direction4.magnitude > 0.1f)
            {
                animators[3].SetBool("isMoving", true);
                animals[3].transform.position = Vector3.MoveTowards(animals[3].transform.position, waypoint[9].transform.position, Time.deltaTime * 12);
                animals[3].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                animators[3].SetBool("isMoving", false);
                animals[3].transform.eulerAngles = new Vector3(0, 85, 0);
            }
            //badger
            Vector3 direction5 = waypoint[10].transform.position - animals[4].transform.position;

            // Earlier in this same Update, the finishRun block also steps animal 4 toward waypoint
            // 5; this block then steps it toward waypoint 10.
            if (direction5.magnitude > 0.1f)
            {
                animators[4].SetBool("isMoving", true);
                animals[4].transform.position = Vector3.MoveTowards(animals[4].transform.position, waypoint[10].transform.position, Time.deltaTime * 12);
                animals[4].transform.GetChild(0).eulerAngles = new Vector3(0, 25, 0);
            }
            else
            {
                animators[4].SetBool("isMoving", false);
                animals[4].transform.eulerAngles = new Vector3(0, 85, 0);
            }
            //invokes kill wolves method
            StartCoroutine(KillWolves());
        }
    }
    //waits three seconds, deactivates animals that exited the screen
    IEnumerator KillWolves()
    {
        

        // StartCoroutine is called on every frame the escape is active, so many copies wait here,
        // and the first to wake does the teardown.
        yield return new WaitForSeconds(3f);
        
        // Fixed at five, so animals needs at least five entries; any later entries stay active.
        for (int i = 0; i < 5; i++)
        {
            animals[i].SetActive(false);
        }
        // Calls EndDialogue on the PlayDialogue attached to this object.
        GetComponent<PlayDialogue>().EndDialogue();
        // Clearing finishRun makes the escape condition false, so Update starts no more copies.
        finishRun = false;
        // Cancels the copies still waiting out their three seconds; each of them would otherwise
        // repeat the deactivation and call EndDialogue again.
        StopAllCoroutines();
    }
}
