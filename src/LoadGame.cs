/*
 * Shows the load screen and loads the save named by slotExtension, unless this slot is armed for
 * deletion.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour 
{
    public string slotExtension;
    public GameObject loadScreen;

    public void LoadFile()
    {
        if (!GetComponent<DeleteSave>().deleteMode)
        {
            loadScreen.SetActive(true);
            print("Loading File");
            SaveManager.instance.LoadGame(slotExtension);   
        }
    }


}
