/*
 * Shows a timed notice panel with a portrait and a message, driven by the Animator bool showPanel.
 * Either preset join text or custom text raises the panel, and a coroutine lowers it after four
 * seconds. The first instance becomes the shared static instance; any later one removes this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyNotification : MonoBehaviour
{
    public static PartyNotification instance;

    private Animator anim;
    private Text notification;
    private Image basePortrait;

    /// <summary>
    /// Seconds the panel stays raised before showPanel is cleared.
    /// </summary>
    float duration = 4f;

    void Awake()
    {
        anim = GetComponent<Animator>();
        notification = GetComponentInChildren<Text>();
        basePortrait = GetComponent<Image>();

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void JoinedTheParty(string animalName, Sprite portrait)
    {
        anim.SetBool("showPanel", true);
        basePortrait.sprite = portrait;
        notification.text = animalName + " joined the party!";
        
        // A new notice stops the earlier hide timer, so it stays up its full four seconds.
        StopAllCoroutines();
        StartCoroutine(DelayedHide());
    }

    public void SendCustomNotification(string customNote, Sprite portrait)
    {
        anim.SetBool("showPanel", true);
        basePortrait.sprite = portrait;
        notification.text = customNote;
        
        // Restarts the hide timer for the same reason as join notices, so the newest message
        // always gets the full duration.
        StopAllCoroutines();
        StartCoroutine(DelayedHide());
    }

    IEnumerator DelayedHide()
    {
        yield return new WaitForSeconds(duration);
        anim.SetBool("showPanel", false);
        // This last wait only delays the end of the coroutine; nothing runs after it.
        yield return new WaitForSeconds(2f);
    }
}
