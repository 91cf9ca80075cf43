/*
 * Drives the level-select map. On Start it asks SaveManager which level is next and stores that as
 * levelNumber 1 to 3. It then shows the matching completion stars and labels, and moves the
 * pawprint to the last completed star. Trigger volumes animate each level's label. A click is
 * accepted only inside the trigger of the next level, and it shows the loading screen and starts a
 * countdown. When the timer runs out, one load is made: level 1 loads "Level One" by name, and
 * later levels go through SaveManager.LevelEndLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PawprintSpawn : MonoBehaviour
{
    /// <summary>
    /// Set after the first load request so that Update doesn't ask for it again on later frames.
    /// </summary>
    bool loadBuffer;
    bool pressButton;
    bool levelCountdown;
    //Level 1, Level 2, Level 3
    public int levelNumber;
    /// <summary>
    /// Counted down only after a click. It must start above 0, or Update loads on the first frame.
    /// </summary>
    public float timer;

    //UI
    public GameObject levelOneText, levelTwoText, levelThreeText;
    public GameObject loadingScreen, levelOneTrigger, levelTwoTrigger, levelThreeTrigger, completedStar, completedStar2;
    public GameObject oneText, oneComplete, twoText, twoComplete, threeText;

    //Animators
    Animator levelOneAnim, levelTwoAnim, levelThreeAnim, anim;

    // Start is called before the first frame update
    void Start()
    {
        levelOneAnim = levelOneText.GetComponent<Animator>();
        levelTwoAnim = levelTwoText.GetComponent<Animator>();
        levelThreeAnim = levelThreeText.GetComponent<Animator>();
        anim = gameObject.GetComponent<Animator>();

        FindCorrectTransition();
        LevelStuff();

    }

    void FindCorrectTransition()
    {
        // A name other than the three level names leaves levelNumber at its inspector value.
        string currentLevel = SaveManager.instance.NextLevelName();
        if (currentLevel == "Level One")
        {
            print(" Starting Level One Transition");
            levelNumber = 1;
        }
        if (currentLevel == "Level Two")
        {
            print("Starting Level Two Transition");
            levelNumber = 2;
        }
        if (currentLevel == "Level Three")
        {
            print("Starting Level Three Transition");
            levelNumber = 3;
        }
    }

    void LevelStuff()
    {
        // Level 1: no stars. Level 2: first star, with the pawprint on it. Level 3: both stars,
        // with the pawprint on the second. In each case the matching labels are turned on and off.
        if (levelNumber == 1)
        {
            completedStar.SetActive(false);
            completedStar2.SetActive(false);

            oneText.SetActive(true);
            oneComplete.SetActive(false);

            twoText.SetActive(false);
            twoComplete.SetActive(false);

            threeText.SetActive(false);

        }
        if (levelNumber == 2)
        {
            completedStar.SetActive(true);
            completedStar2.SetActive(false);

            gameObject.transform.position = completedStar.transform.position;

            oneText.SetActive(false);
            oneComplete.SetActive(true);

            twoText.SetActive(true);
            twoComplete.SetActive(false);

            threeText.SetActive(false);
        }
        if (levelNumber == 3)
        {
            completedStar.SetActive(true);
            completedStar2.SetActive(true);

            gameObject.transform.position = completedStar2.transform.position;

            oneText.SetActive(false);
            oneComplete.SetActive(true);

            twoText.SetActive(false);
            twoComplete.SetActive(true);

            threeText.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Level Trigger 1")
        {
            // Every label animates when the pawprint enters its trigger, but only the next level's
            // trigger lets a click start the load.
            if (levelNumber == 1)
            {
                pressButton = true;
            }

            levelOneAnim.SetBool("Played", true);
            levelOneAnim.SetBool("Played2", false);
        }
        if (other.tag == "Level Trigger 2")
        {
            if (levelNumber == 2)
            {
                pressButton = true;
            }

            levelTwoAnim.SetBool("Played", true);
            levelTwoAnim.SetBool("Played2", false);
        }
        if (other.tag == "Level Trigger 3")
        {
            if (levelNumber == 3)
            {
                pressButton = true;
            }

            levelThreeAnim.SetBool("Played", true);
            levelThreeAnim.SetBool("Played2", false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level Trigger 1")
        {
            if (levelNumber == 1)
            {
                pressButton = false;
            }
            
            levelOneAnim.SetBool("Played", false);
            levelOneAnim.SetBool("Played2", true);

        }
        if (other.tag == "Level Trigger 2")
        {
            if (levelNumber == 2)
            {
                pressButton = false;
            }
            
            levelTwoAnim.SetBool("Played", false);
            levelTwoAnim.SetBool("Played2", true);
        }
        if (other.tag == "Level Trigger 3")
        {
            if (levelNumber == 3)
            {
                pressButton = false;
            }

            levelThreeAnim.SetBool("Played", false);
            levelThreeAnim.SetBool("Played2", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (levelNumber == 1)
        {
            // Sets the map animator's bool for the current level every frame.
            anim.SetBool("Played", true);
        }
        if (levelNumber == 2)
        {
            anim.SetBool("Played 2", true);
        }
        if (levelNumber == 3)
        {
            anim.SetBool("Played 3", true);
        }

        if (levelCountdown)
        {
            timer -= Time.deltaTime;
        }

        // Also fires on the first frame if timer is not above 0, since countdown alone doesn't
        // decide when the load happens.
        if (timer <= 0 && !loadBuffer)
        {
            if (levelNumber == 1)
            {
                SceneManager.LoadScene("Level One");
            }
            else
            {
                SaveManager.instance.LevelEndLoad();
            }
            loadBuffer = true;
        }

        // && binds tighter than ||, so this reads as pressButton and either mouse button clicked
        // this frame.
        if ((pressButton) && Input.GetMouseButtonDown(1) || (pressButton) && Input.GetMouseButtonDown(0))
        {
            levelCountdown = true;
            loadingScreen.SetActive(true);
        }
    }
}
