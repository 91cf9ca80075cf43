using UnityEngine;

public class LoadGame : MonoBehaviour 
{
    public string slotExtension;
    public GameObject loadScreen;

    /// <summary>
    /// In delete mode a click is meant for deletion, so no save is loaded.
    /// </summary>
    public void LoadFile()
    {
        loadScreen.SetActive(true);   

        if (!GetComponent<DeleteSave>().deleteMode)
        {
            print("Loading File");
            SaveManager.instance.LoadGame(slotExtension);   
        }
    }


}
