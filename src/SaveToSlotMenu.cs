/*
 * Swaps the rest panel for the save panel, updating PauseMenu's matching flags, then has
 * PreviewSaveFiles preload the save slots.
 */
using UnityEngine;

public class SaveToSlotMenu : MonoBehaviour {
    public PreviewSaveFiles saveFiles;
    public void OpenSaveSlotMenu()
    {
        PauseMenu.instance.restMenuUp = false;
        PauseMenu.instance.restPanel.SetActive(false);
        PauseMenu.instance.savePanel.SetActive(true);
        PauseMenu.instance.saveMenuUp = true;
        saveFiles.PreloadSaveFiles();
    }
}
