/*
 * Makes an overworld party member follow the Player-tagged object through its NavMeshAgent,
 * resetting the destination every frame and switching the walk animation and movement audio on or
 * off depending on whether it is still beyond the agent's stopping distance.
 */
using UnityEngine;

public class OverworldPartyMovement : MonoBehaviour
{
    Transform player;
    NavMeshAgent agent;
    Animator anim;

    public int followerId;
    public bool markedForTesting;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();

    }

    void TurnOff()
    {
        // Hides this follower only when it is marked and its PartyDatabase entry at followerId
        // says it is not in the party.
        if (markedForTesting && PartyDatabase.instance.members[followerId].inParty == false)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ForOwlTurnOffPlease()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        agent.destination = player.position;
        if (agent.remainingDistance > agent.stoppingDistance)
        {
            anim.SetBool("isMoving", true);
            GetComponent<AnimalAudio>().Moving(anim.GetBool("isMoving"));
        }
        else
        {
            anim.SetBool("isMoving", false);
            GetComponent<AnimalAudio>().Moving(anim.GetBool("isMoving"));
            // Zeroes velocity once within stopping distance so the follower halts instead of
            // drifting into the player.
            agent.velocity = new Vector3(0, 0, 0);
        }
    }
}
