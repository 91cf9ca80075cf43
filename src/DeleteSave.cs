/*
 * Deletes the armed slot's file when its button is pressed and resets the slot's labels, then lets
 * DeleteFileMode reset the other slots.
 */
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DeleteSave : MonoBehaviour
{
    public int fileNumber;
    [HideInInspector] public string directory;
    public bool deleteMode;
    public DeleteFileMode deleteScript;

    public void DeleteThis()
    {
        if (deleteMode)
        {
            print("Deleting File: " + directory);
            File.Delete(directory);
            transform.GetChild(0).GetComponent<Text>().text = "Save Slot " + fileNumber;
            transform.GetChild(1).GetComponent<Text>().text = string.Empty;

            // Hides children 2 through 11, so the slot needs at least twelve children.
            for (int i = 0; i < 10; i++)
            {
                transform.GetChild(i+2).gameObject.SetActive(false);
            }

            deleteScript.OtherMode();
            deleteMode = false;
        }
    }


}
