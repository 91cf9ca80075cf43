/*
 * Shows the loading screen, then asks SaveManager to save a new game under fileExtension.
 */
using UnityEngine;

public class SaveNewGame : MonoBehaviour
{
    public void NewGame()
    {
        loadScreen.SetActive(true);
        SaveManager.instance.SaveNewGameToSlot(fileExtension);
    }

    public string fileExtension;
    public GameObject loadScreen;
}
