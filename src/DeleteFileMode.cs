/*
 * Toggles delete mode over three save slots whose files are named by saveSlotDirectory plus the
 * slot number and ".fox". Arming a slot stores its label in originalStrings, appends a red
 * "(Delete?)" marker and hands its DeleteSave the file path. Toggling off restores the stored
 * labels. OtherMode is the reset path DeleteSave calls after a deletion: it reloads the previews
 * and disarms the slots.
 */
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DeleteFileMode : MonoBehaviour
{
    public GameObject[] saveButtons;
    public string[] originalStrings;
    public bool baseDeleteMode;

    /// <summary>
    /// baseDeleteMode becomes true only if at least one existing, unarmed slot is found. For
    /// example, with only slot 2 saved, i=1 checks saveSlotDirectory + "2.fox" and arms
    /// saveButtons[1] alone.
    /// </summary>
    public void DeleteAFile()
    {
        if (!baseDeleteMode)
        {
            for (int i = 0; i < 3; i++)
            {
                if (File.Exists(SaveManager.instance.saveSlotDirectory + (i+1) + ".fox") && !saveButtons[i].GetComponent<DeleteSave>().deleteMode)
                {
                PreviewSaveFiles saveFiles = GetComponentInParent<PreviewSaveFiles>();
                originalStrings[i] = saveFiles.slots[i].transform.GetChild(0).GetComponent<Text>().text;
                saveFiles.slots[i].transform.GetChild(0).GetComponent<Text>().text = saveFiles.slots[i].transform.GetChild(0).GetComponent<Text>().text + "<color=#D34A4AFF>  (Delete?) </color>";

                saveButtons[i].GetComponent<DeleteSave>().directory = SaveManager.instance.saveSlotDirectory + (i + 1) + ".fox";
                saveButtons[i].GetComponent<DeleteSave>().deleteMode = true;
                baseDeleteMode = true;
                }
            }
        } else {
            NotDeleteMode();
            baseDeleteMode = false;
        }
    }

    void NotDeleteMode()
    {
        int i = 0;
        foreach (GameObject save in saveButtons)
        {
            if (save.GetComponent<DeleteSave>().deleteMode)
            {
                PreviewSaveFiles saveFiles = GetComponentInParent<PreviewSaveFiles>();
                saveFiles.slots[i].transform.GetChild(0).GetComponent<Text>().text = originalStrings[i];
                saveButtons[i].GetComponent<DeleteSave>().deleteMode = true;
                save.GetComponent<DeleteSave>().deleteMode = false;
            }
            i++;
        }
    }

    public void OtherMode()
    {
        GetComponentInParent<PreviewSaveFiles>().PreloadSaveFiles();
        baseDeleteMode = false;
        
        for (int i = 0; i < 3; i++)
        {
            // Only slots whose file still exists are disarmed here; the slot just deleted is
            // disarmed by DeleteSave itself right after this call.
            if (File.Exists(SaveManager.instance.saveSlotDirectory + (i+1) + ".fox"))
            {
            saveButtons[i].GetComponent<DeleteSave>().deleteMode = false;
            }
        }
    }
}
