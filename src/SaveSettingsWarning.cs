/*
 * Handles the yes and no buttons of the unsaved settings warning, closing the panel and clearing
 * hasAlteredSettings in both cases.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SaveSettingsWarning : MonoBehaviour
{
    public GameObject warningPanel;
    public bool isButtonForYes;

    public void OnClick()
    {
        if (isButtonForYes)
        {
            warningPanel.SetActive(false);

            ApplyChanges.instance.hasAlteredSettings = false;
            // Yes saves the settings, then returns to the pause menu unless the active scene is
            // Main Menu.
            ApplyChanges.instance.SaveSettings();
            
            if(SceneManager.GetActiveScene().name != "Main Menu")
            {
                PauseMenu.instance.ReturnToPauseMenu();
            }
            
        }
        else
        {
            warningPanel.SetActive(false);

            ApplyChanges.instance.hasAlteredSettings = false;
            // No restores the settings held before the change instead of saving.
            ApplyChanges.instance.ReturnOriginalSettings();
        }
    }
}
