using UnityEngine;

/// <summary>
/// A script used to enable/disable party members
/// </summary>
public class ActivatePartyMember : MonoBehaviour
{
    public string animalName;
    public Sprite animalPortrait;
    public GameObject newPartyMember;

    /// <summary>
    /// Function called when a dialogue trigger has ended and will activate the party member in the scene, enabling their components and
    /// adding them to the player followers and making a notification.
    /// </summary>
    public void Activate()
    {
        newPartyMember.GetComponent<NavMeshAgent>().enabled = true;
        newPartyMember.GetComponent<OverworldPartyMovement>().enabled = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newPartyMember);
        // followerId must index the matching entry in PartyDatabase members.
        PartyDatabase.instance.members[newPartyMember.GetComponent<OverworldPartyMovement>().followerId].inParty = true;
        // A DialogueManager index of 50 marks the rejoin scene. It shows a fixed message instead
        // of the animalName notice, and the component must be on this object.
        if(this.GetComponent<DialogueManager>().index == 50)
        {
             PartyNotification.instance.SendCustomNotification("Wolf Cub has rejoined the party!",animalPortrait);
        }
        else
        {
            PartyNotification.instance.JoinedTheParty(animalName, animalPortrait);
        }
    }

    /// <summary>
    /// Used for disabling the party member if they are not required
    /// </summary>
    public void Disable()
    {
        newPartyMember.SetActive(false);
    }
}
