/*
 * CallAdd asks the PartyManager found on the "Party & Inventory Database" object in Awake to add
 * membID, then hides StatsMenu and clears its statsScreenUp flag.
 */
using UnityEngine;

public class AddToPartyButton : MonoBehaviour {
    public int membID;
    private GameObject statsCanvas;
    private PartyManager manager;

    private void Awake()
    {
        manager = GameObject.Find("Party & Inventory Database").GetComponent<PartyManager>();
        statsCanvas = GameObject.Find("StatsMenu");
    }

    private void CloseAll()
    {
       
        UpdateStatsScreen screen = statsCanvas.GetComponent<UpdateStatsScreen>();
        screen.statsScreenUp = false;
        statsCanvas.SetActive(false);
    }
    public void CallAdd()
    {
        manager.AddToParty(membID);
        CloseAll();

    }
}
