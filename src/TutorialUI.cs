/*
 * Opens a tutorial text once. It opens when the player enters this trigger, and it closes for good
 * on exit or on a right click.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour
{
    public GameObject UIText;
    Animator anim;
    bool played;

    // Start is called before the first frame update
    void Start()
    {
        anim = UIText.GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && played == false)
        {
            anim.SetBool("Open", true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && played == false)
        {
            anim.SetBool("Open", false);
            played = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // This check does not test the tag, so a right click closes the text while any collider is
        // inside the trigger.
        if (Input.GetMouseButtonDown(1))
        {
            anim.SetBool("Open", false);
            played = true;
        }
    }
}
