/*
 * Lets the player search a bush once. While the player stays in its trigger, a warning prompt
 * shows. Pressing E plays a sound, hides the prompt and latches pressedE, so later presses and
 * visits do nothing. StartSearch and EndSearch only set the Search animator bool.
 */
using UnityEngine;

public class SearchBush : MonoBehaviour
{
    Animator anim;
    PlaySoundEffectOnEvent soundScript;

    public GameObject searchWarning;

    bool pressedE =false;
    bool withinRadius = false;

    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        soundScript = gameObject.GetComponent<PlaySoundEffectOnEvent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && withinRadius && pressedE == false)
        {
            print("Searched bush");
            pressedE = true;
            soundScript.PlayOne();
            searchWarning.SetActive(false);
        }
    }

    public void StartSearch()
    {
        anim.SetBool("Search", true);
    }

    public void EndSearch()
    {
        anim.SetBool("Search", false);
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            withinRadius = true;
        }

        // Once searched, the prompt is no longer shown, but leaving the trigger still hides it.
        if (other.tag == "Player" && pressedE == false)
        {
            searchWarning.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            withinRadius = false;
            searchWarning.SetActive(false);
        }
    }
}
