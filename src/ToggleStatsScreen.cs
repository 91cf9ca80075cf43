/*
 * Singleton that toggles the stats screen with the 1 key outside combat, while no pause, guide,
 * save or settings menu is up. Opening freezes time and disables the player's NavMeshMovement.
 * Closing restores time and re-enables movement unless the enter-combat panel is showing.
 */
using UnityEngine;

public class ToggleStatsScreen : MonoBehaviour
{
    public UpdateStatsScreen screenScript;
    public bool isStatsUp;

    private GameObject player;

    public bool inCombat;

    public static ToggleStatsScreen instance;
  
    void Start ()
    {
        // The first instance becomes the singleton; any later one destroys its own GameObject.
        if (instance == null )
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        player = GameObject.FindGameObjectWithTag("Player");

        isStatsUp = false;
    }
	
	void Update ()
    {
		if (inCombat == false && Input.GetKeyDown(KeyCode.Alpha1) && 
            PauseMenu.instance.pauseMenuUp == false &&PauseMenu.instance.guideUp == false &&
            PauseMenu.instance.saveMenuUp == false &&PauseMenu.instance.settingsMenuUp == false)
        {
            if (isStatsUp == false)
            {
                OpenStats();
            }
            else
            {
                CloseStats();
            }

            // OpenStats and CloseStats leave isStatsUp unchanged, so other callers must set it
            // themselves, as BackToGameButton does.
            isStatsUp = !isStatsUp;
        }
	}

    public void OpenStats()
    {
        screenScript.OpenStatsScreen();
        //Disable player character move and freeze gameManager
        player.GetComponent<NavMeshMovement>().enabled = false;
        // A timeScale of 0 stops scaled time, but Update still runs, so the key toggle keeps
        // working.
        Time.timeScale = 0;
    }

    public void CloseStats()
    {
        screenScript.CloseStatsScreen();
        //Enable player move and gameManager
        if(PauseMenu.instance.enterCombatPanel.activeSelf == false)
        {
            player.GetComponent<NavMeshMovement>().enabled = true;
        }
        Time.timeScale = 1;

    }
}
