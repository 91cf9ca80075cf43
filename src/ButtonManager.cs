using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    public GameObject[] buttons;
    public Color unavailableColour;

    public GameObject guide;
    public GameObject statsScreen;

    // Start is called before the first frame update
    void Start()
    {
        guide.SetActive(false);
    }

    /// <summary>
    /// Acts on the first Button and first Image found under this object, so child order decides
    /// which ones change.
    /// </summary>
    public void CannotOpenInventory() // Done before inventory opening cutscene (so player can't open inventory during)
    {
        GetComponentInChildren<Button>().interactable = false;
        GetComponentInChildren<Image>().color = unavailableColour;
    }
    public void CanOpenInventory() // Done after inventory opening cutscene (so player can again open inventory afterwards)
    {
        GetComponentInChildren<Button>().interactable = true;
        GetComponentInChildren<Image>().color = Color.white;
    }

    public void OpenGuide()
    {
        guide.SetActive(true);
        // Time scale 0 pauses anything driven by Time.deltaTime, including movement and fades;
        // closing sets it back to 1.
        Time.timeScale = 0;
        PauseMenu.instance.guideUp = true;
    }

    public void CloseGuide()
    {
        guide.SetActive(false);
        Time.timeScale = 1;
        PauseMenu.instance.guideUp = false;
    }

    public void OpenInventory()
    {
        PauseMenu.instance.GetComponent<ToggleStatsScreen>().isStatsUp = true;
        statsScreen.GetComponent<UpdateStatsScreen>().OpenStatsScreen();
        Time.timeScale = 0;
    }

    public void CloseInventory()
    {
        PauseMenu.instance.GetComponent<ToggleStatsScreen>().isStatsUp = false;
        statsScreen.GetComponent<UpdateStatsScreen>().CloseStatsScreen();
        Time.timeScale = 1;
    }
}
