/*
 * Fills three save-slot entries with previews. It first hides children 2 to 12 of every slot.
 * Then, for each slot file that exists, it deserializes a PlayerData and shows the checkpoint
 * name, the play time, and icons for the checkpoint, the collected party members and game
 * completion. On the main menu, when not choosing a slot to save to, a missing file makes that
 * slot's button unclickable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;


public class PreviewSaveFiles : MonoBehaviour {

    public bool saveTo;

    public GameObject[] slots;



    public void PreloadSaveFiles() 
    {
        print("Previewing Save Files");

        // The bound x < 13 hides children 2 through 12, so an earlier preview cannot leave old
        // icons showing when the panel is opened again.
        for (int i = 0; i < 3; i++)
        {
            for (int x = 2; x < 13; x++)
            {
                slots[i].transform.GetChild(x).gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < 3; i++)
        {
            // Slot files are numbered from 1, so slot index 0 reads saveSlotDirectory + "1" +
            // ".fox".
            int n = i + 1;
            if (File.Exists(SaveManager.instance.saveSlotDirectory + n.ToString() + ".fox"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder from SaveManager decides which type each serialized type name
                // resolves to during Deserialize.
                bf.Binder = new SaveManager.SaveDataBinder();
                using FileStream file = File.Open(SaveManager.instance.saveSlotDirectory + n.ToString() + ".fox", FileMode.Open);
                PlayerData data = (PlayerData)bf.Deserialize(file);

                slots[i].transform.GetChild(0).GetComponent<Text>().text = data.checkPointName;
                // For example, gameHours 2 and gameMinutes 5 produce "2h : 5m".
                slots[i].transform.GetChild(1).GetComponent<Text>().text = data.gameHours + "h : " + data.gameMinutes + "m";
                file.Close();

                print("Loading Party Portraits");
                //portraits
                slots[i].transform.GetChild(2).gameObject.SetActive(true);

                // Child 3 is shown only for a non-zero checkpoint id.
                if (data.checkPointID != 0)
                {
                    slots[i].transform.GetChild(3).gameObject.SetActive(true);
                }

                // Files without this list show no member icons and also no completion badge,
                // because that check sits inside this block. Indices 1 to 8 each turn on one fixed
                // child between 4 and 11, not in order, so the list needs at least 9 entries.
                if (data.partyMembersCollected != null)
                {
                    if (data.partyMembersCollected[1] == true)
                    {
                        slots[i].transform.GetChild(8).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[2] == true)
                    {
                        slots[i].transform.GetChild(11).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[3] == true)
                    {
                        slots[i].transform.GetChild(4).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[4] == true)
                    {
                        slots[i].transform.GetChild(6).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[5] == true)
                    {
                        slots[i].transform.GetChild(5).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[6] == true)
                    {
                        slots[i].transform.GetChild(7).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[7] == true)
                    {
                        slots[i].transform.GetChild(9).gameObject.SetActive(true);
                    }
                    if (data.partyMembersCollected[8] == true)
                    {
                        slots[i].transform.GetChild(10).gameObject.SetActive(true);
                    }
                    if (data.isGameComplete)
                    {
                        slots[i].transform.GetChild(12).gameObject.SetActive(true);
                    }
                }
            }
            else if (SceneManager.GetActiveScene().name == "Main Menu" && saveTo == false)
            {
                // This uses this object's own i-th child button, not slots[i].
                transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
        }
    }
}
