/*
 * Controls in-game overlays. It owns the pause and settings panels, freezes time and player
 * movement while paused, and holds public flags that other scripts set for the rest, save, combat,
 * guide and victory screens. Update sends key 2 to the guide and passes Escape down a fixed
 * priority order, closing only the topmost open screen on each press. Other scripts reach it
 * through the static instance, and menu buttons call its public methods.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Controls the pause menu.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    NavMeshMovement playerMovement;
    ToggleStatsScreen toggleStatsScreen;

    public string MainMenuName;
    [HideInInspector]
    public ApplyChanges currentSettings;

    //UI Elements
    public GameObject enterCombatPanel;
    public GameObject viewBattlefieldButton;
    public GameObject restPanel;
    public GameObject savePanel;
    public GameObject saveSuccessfulText;
    public GameObject guideCanvas;
    public GameObject victoryScreen;
    public GameObject ressberryScreen;
    GameObject settingsMenuPanel;
    GameObject pauseMenuPanel;

    [HideInInspector]
    public bool settingsMenuUp;
    [HideInInspector]
    public bool pauseMenuUp;
    [HideInInspector]
    public bool restMenuUp;
    [HideInInspector]
    public bool saveMenuUp;
    [HideInInspector]
    public bool combatMenuUp;
    [HideInInspector]
    public bool guideUp;
    [HideInInspector]
    public bool victoryScreenUp;
    [HideInInspector]
    public bool ressberryScreenUp;

    public Button[] buttons;
    public GameObject mousePointer;
    public GameObject[] points;

    //For immediate access by other scripts
    public static PauseMenu instance;

    // Use this for initialization
    void Start()
    {
        // This is set in Start, after every Awake has run, so no Awake can rely on it. A duplicate
        // destroys its whole GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        toggleStatsScreen = GetComponent<ToggleStatsScreen>();
        pauseMenuUp = false;
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshMovement>();
        // The child order matters here: child 0 must be the pause panel and child 1 the settings
        // panel.
        pauseMenuPanel = transform.GetChild(0).gameObject;
        settingsMenuPanel = transform.GetChild(1).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Key 2 toggles the guide only while no pause, settings, save, combat, stats or victory
        // screen is up.
        if (Input.GetKeyDown(KeyCode.Alpha2) && !settingsMenuUp && !pauseMenuUp && !saveMenuUp && !combatMenuUp && !toggleStatsScreen.isStatsUp && !victoryScreenUp)
        {
            if (guideUp)
            {
                guideCanvas.GetComponent<ButtonManager>().CloseGuide();
            }
            else
            {
                guideCanvas.GetComponent<ButtonManager>().OpenGuide();
            }
        }
        // Escape checks victory, guide, rest, save, inventory, stats, pause menu and settings in
        // that order.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (victoryScreenUp)
            {
                TurnManager.instance.GetComponent<VictoryScreen>().ClearVictoryScreen();
                return;
            }
            if (guideUp)
            {
                guideCanvas.GetComponent<ButtonManager>().CloseGuide();
                return;
            }
            if (restMenuUp)
            {
                CloseRestScreen();
                return;
            }
            if (saveMenuUp)
            {
                CloseSavePanel();
                return;
            }
            if (InventoryManager.instance.showInventory)
            {
                InventoryManager.instance.showInventory = false;
                return;
            }
            if (toggleStatsScreen.screenScript.statsScreenUp)
            {
                CloseStatsScreen();
                // Clearing isStatsUp here also releases the key-2 guard above.
                toggleStatsScreen.isStatsUp = false;
                return;
            }
            if (pauseMenuUp)
            {
                Unpause();
                return;
            }
            // No return follows this block. If ReturnToPauseMenu ran, pauseMenuUp is now true and
            // the check below does nothing. If changes are pending, settingsMenuUp stays true and
            // the settings stay open.
            if (settingsMenuUp)
            {
                ApplyChanges.instance.CheckSettings();
                if (!ApplyChanges.instance.hasAlteredSettings)
                {
                    ReturnToPauseMenu();
                }
            }
            // This runs only when nothing above was open, so Escape opens the pause menu.
            if (!pauseMenuUp && !settingsMenuUp)
            {
                Pause();
                return;
            }
            
        }
    }

    void Pause()
    {
        // Animal sounds are stopped by hand, because setting timeScale to 0 does not pause playing
        // audio.
        AnimalAudio[] audios = FindObjectsOfType<AnimalAudio>();
        foreach(AnimalAudio aud in audios)
        {
            aud.Stop();
        }
        playerMovement.enabled = false;
        pauseMenuPanel.SetActive(true);
        
        Time.timeScale = 0;
        // Flipping the flag works because Update reaches Pause only when pauseMenuUp is false.
        pauseMenuUp = !pauseMenuUp;
    }

    public void Unpause()
    {
        //Activating player here stops recurring pause bug
        GameObject go = playerMovement.gameObject;
        // Movement comes back only if the player's first child object is active; otherwise it
        // stays disabled from Pause.
        if (go.transform.GetChild(0).gameObject.activeSelf)
        {
            playerMovement.enabled = true;
        }
            
        //If NavMeshAgent is off, keep movement disabled
        if (go.GetComponent<NavMeshAgent>().enabled == false)
        {

            go.GetComponent<NavMeshMovement>().enabled = false;           
        }

        pauseMenuPanel.SetActive(false);
        Time.timeScale = 1;
        // This flips the flag instead of setting it, so it is correct only when the flag was true
        // on entry. CloseRestScreen forces the flag false afterwards.
        pauseMenuUp = !pauseMenuUp;
    }

    public void OpenSettingsMenu()
    {
        pauseMenuPanel.SetActive(false);
        settingsMenuPanel.SetActive(true);
        settingsMenuUp = true;
        pauseMenuUp = false;
    }

    public void ExitToMenu()
    {
        // timeScale is global and survives scene loads, so time is restored before leaving.
        Unpause();
        SceneManager.LoadScene(MainMenuName);  
    }

    public void CloseStatsScreen()
    {
        toggleStatsScreen.CloseStats();
    }

    public void CloseRestScreen()
    {
        restPanel.SetActive(false);
        Unpause();
        pauseMenuUp = false;
        restMenuUp = false;
        saveSuccessfulText.SetActive(false);
    }
    public void CloseSavePanel()
    {
        // Closing the save panel goes back to the rest panel, not to gameplay.
        savePanel.SetActive(false);
        restPanel.SetActive(true);
        restMenuUp = true;
        saveMenuUp = false;
    }

    public void ExitToDesktop()
    {
        Application.Quit();
    }

    public void ReturnToPauseMenu()
    {
        pauseMenuPanel.SetActive(true);
        settingsMenuPanel.SetActive(false);
        pauseMenuUp = true;
        settingsMenuUp = false;
    }
    public void OpenCombatMenu()
    {
    }
}
