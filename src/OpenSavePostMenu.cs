/*
 * A trigger-zone save point. While the player stands inside it, a save notice is shown. Pressing E
 * records this checkpoint's id on the player, restores every member in the party to full health,
 * halts time and movement, opens the resting panel titled with the checkpoint name, and plays the
 * save sound. Start caches the player, its movement script and this object's audio source, and the
 * trigger handlers depend on those cached values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class OpenSavePostMenu : MonoBehaviour
{

    public int checkPointId;
    public string checkPointName;
    public GameObject saveNotication;
    public Text menuLocationText;


    GameObject player;
    private AudioSource audioSource;
    public AudioClip saveNoise;
    NavMeshMovement movementScript;
    List<Partymember> collectedPartyMembers;
    public GameObject restingPanel;

    // Use this for initialization
    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        movementScript = player.GetComponent<NavMeshMovement>();
        collectedPartyMembers = new List<Partymember>();
        audioSource = gameObject.GetComponent<AudioSource>();
    }


    void Update()
    {
        // This runs every frame so the save sound follows the effects volume setting even if the
        // setting changes while the point is in use.
        audioSource.volume = MusicManager.instance.effectsVolume;
    }



    private void OnTriggerStay (Collider other)
    {
        if (other.gameObject.tag == "Player" && Input.GetKeyDown(KeyCode.E))
        {
            other.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = checkPointId;
            HealAllPartyMembers();
            Pause();
            audioSource.PlayOneShot(saveNoise);
        }
        // This check is separate from the key check, so the notice is re-shown on every stay call
        // whether or not E was pressed.
        if (other.gameObject.tag == "Player")
        {
            saveNotication.SetActive(true);
        }
    }

    private void OnTriggerExit (Collider other) 
    {
        if (other.gameObject.tag == "Player")
        {
            saveNotication.SetActive(false);
        }
    }
 
    void HealAllPartyMembers() 
    {
        // The list is cleared first so that repeated rests do not add the same members again.
        collectedPartyMembers.Clear();
        foreach (Partymember item in PartyDatabase.instance.members)
        {
            if (item.inParty)
            {
                collectedPartyMembers.Add(item);
            }
        }
        foreach (Partymember item in collectedPartyMembers)
        {
            item.memberCurrentHealth = item.memberHealth;
        }
    }
    
    void Pause()
    {
        movementScript.enabled = false;
        // A time scale of 0 stops time-based updates until something sets it back, and movement
        // stays disabled for the same period.
        Time.timeScale = 0;
        PauseMenu.instance.restMenuUp = true;
        restingPanel.SetActive(true);
        menuLocationText.text = checkPointName;
        // The name is stored next to the id set in OnTriggerStay, so LastCheckpointEncountered
        // holds both the id and the name of this point.
        GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointName = checkPointName;
    }
}
