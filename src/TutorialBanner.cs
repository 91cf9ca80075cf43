/*
 * Shows tutorial lines in order, one per call to OpenTutorialBanner. A right click, or
 * ForceTutorialClose, closes the banner and moves to the next line, but only while the Show bool
 * is set, so each line advances once. Once every line has been closed, the banner can no longer be
 * opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBanner : MonoBehaviour
{
    public Animator anim;
    public string[] tutorials;
    bool playedAll;
    int lineCounter = 0;
    public GameObject textObject;
    Text tutorialText;

    // Start is called before the first frame update
    void Start()
    {
        tutorialText = textObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(1) && playedAll == false && anim.GetBool("Show") == true)
        {
            anim.SetBool("Close", true);
            anim.SetBool("Show", false);
            lineCounter++;
        }

        // For example, with three lines playedAll is set after the third close. An empty array
        // sets it on the first Update.
        if(lineCounter == tutorials.Length)
        {
            playedAll = true;
        }
    }

    public void OpenTutorialBanner()
    {
        if(playedAll == false)
        {
            tutorialText.text = tutorials[lineCounter];
            anim.SetBool("Show", true);
            anim.SetBool("Close", false);
        }
    }

    public void ForceTutorialClose()
    {
        if(playedAll == false && anim.GetBool("Show") == true)
        {
            anim.SetBool("Close", true);
            anim.SetBool("Show", false);
            lineCounter++;
        }
    }
}
