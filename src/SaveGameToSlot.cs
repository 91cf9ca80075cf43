/*
 * A save-slot button handler. Unless the attached DeleteSave is in delete mode, it saves under
 * this slot's extension through SaveManager, closes the save panel and shows the success
 * notification.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SaveGameToSlot : MonoBehaviour
{

    public string slotExtension;


    public void SaveGame() 
    {
        if (GetComponent<DeleteSave>().deleteMode == false)
        {
            SaveManager.instance.SaveGame(slotExtension);
            PauseMenu.instance.CloseSavePanel();
            PauseMenu.instance.saveSuccessfulText.SetActive(true);
            PauseMenu.instance.saveSuccessfulText.GetComponent<SaveNotification>().DisplayNotification();
        }                                                                             
    }
}
