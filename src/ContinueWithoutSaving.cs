/*
 * Resumes play from the save menu by unpausing, clearing PauseMenu's menu flags and hiding the
 * save-success message and the save menu.
 */
using UnityEngine;
using TMPro;

public class ContinueWithoutSaving : MonoBehaviour
{
    public GameObject saveMenu;
    public void Resume()
    {
        PauseMenu.instance.Unpause();
        PauseMenu.instance.pauseMenuUp = false;
        PauseMenu.instance.restMenuUp = false;
        PauseMenu.instance.saveSuccessfulText.SetActive(false);
        saveMenu.SetActive(false);
    }

}
