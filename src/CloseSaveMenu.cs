/*
 * Leaves the save panel: clears the shared delete-mode flag on DeleteFileMode and disarms each
 * slot's DeleteSave before PauseMenu closes the panel.
 */
using UnityEngine;
using TMPro;

public class CloseSaveMenu : MonoBehaviour
{
    public DeleteFileMode mode;
    public GameObject[] slots;
    public void BackToRestMenu()
    {
        mode.baseDeleteMode = false;
        
        foreach (GameObject savePanel in slots)
        {
            if (savePanel.GetComponent<DeleteSave>().deleteMode)
            {
                savePanel.GetComponent<DeleteSave>().deleteMode = false;
            }
        }
        PauseMenu.instance.CloseSavePanel();
    }
}
