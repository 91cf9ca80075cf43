using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Level exit: once the player touches it and the fade finishes, stores the checkpoint, saves, and
/// loads the next scene.
/// </summary>
public class LoadNextLevel : MonoBehaviour
{
    public string levelToLoad;
    public string checkpointName;
    public int checkpointID;
    private GameObject blackScreen;
    private FadeScript fadeScript;
    // Start is called before the first frame update
    void Start()
    {
        blackScreen = GameObject.Find("Black Screen");
        fadeScript = blackScreen.GetComponent<FadeScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if(fadeScript.screenFaded)
        {
            // Leaving Level Three marks the game complete with a fixed checkpoint and goes to the
            // credits instead of the overworld.
            if(SceneManager.GetActiveScene().name == "Level Three")
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = 9;
                GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointName = "- Wolf Den Center -";
                SaveManager.instance.localGameComplete = true;
                SaveManager.instance.SaveGame(SaveManager.instance.currentSlotExtension);
                SceneManager.LoadScene("Credits");

            }
            else
            {
            GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointName = checkpointName;
            GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = checkpointID;
            
            SceneManager.LoadScene("Overworld");
            SaveManager.instance.levelToLoad = levelToLoad;
            SaveManager.instance.LevelEndSave(checkpointName, checkpointID);
            }


        }
    }

    /// <summary>
    /// Only the player starts the exit fade; the scene change waits for the fade to report the
    /// screen as black.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //though we might have multiple things that can toggle the door, we want to only utilize the player so thats why we use the tag system.
        if(other.gameObject.tag =="Player")
        {
            if(fadeScript.exitLevel == false)
            fadeScript.exitLevel = true;
        }
    }

}
