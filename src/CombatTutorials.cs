using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows textTutorials in order, one per OpenBanner call. After the last one, hasBeenPlayed stays
/// true and further calls do nothing.
/// </summary>
public class CombatTutorials : MonoBehaviour
{
    public GameObject tutorialBox;
    public string[] textTutorials;

    Animator anim;
    Text boxText;
    int i; //index over
    bool hasBeenPlayed;

    // Start is called before the first frame update
    void Start()
    {
        i = 0;
        boxText = tutorialBox.transform.GetChild(0).GetComponent<Text>();
        anim = tutorialBox.GetComponent<Animator>();
    }

    public void OpenBanner()
    {
        if (i == textTutorials.Length)
        {
            hasBeenPlayed = true;
        }

        if (!hasBeenPlayed)
        {
            print("ccccccccccccccccool");
            boxText.text = textTutorials[i];
            anim.SetBool("Open", true);
            i++;
            // Time stops one scaled second after opening, so the banner animates before the game
            // pauses.
            StartCoroutine(DelayedPause());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (anim.GetBool("Open"))
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                CloseBanner();
                // Enter drops a DelayedPause still waiting and restores the time scale it set to zero.
                StopAllCoroutines();
                Time.timeScale = 1.0f;
                anim.SetBool("Open", false);
            }
        }
    }

    IEnumerator DelayedPause()
    {
        yield return new WaitForSeconds(1.0f);

        Time.timeScale = 0.0f;
        StopCoroutine(DelayedPause());
    }

    void CloseBanner()
    {
        if (!hasBeenPlayed)
        {
            anim.SetBool("Open", false);
        }

    }

}
