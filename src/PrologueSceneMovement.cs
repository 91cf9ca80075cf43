/*
 * Plays a slide-by-slide prologue and then loads the Overworld scene. Start types the first
 * slide's line. Each click advances counter; the slide at index counter then fades out frame by
 * frame, and half a second later the next slide's PrologueText starts typing. The sixth click
 * brings counter to 6 and changes the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class PrologueSceneMovement : MonoBehaviour
{
    public GameObject Slides;
    public GameObject[] slideHinges;
    public GameObject[] comicImages;
    public GameObject[] text;
    public float fadeSpeed;
    /// <summary>
    /// -1 means no click yet, so no slide fades.
    /// </summary>
    int counter = -1;
    float delayTimer;

    void Start()
    {
        slideHinges[0].GetComponent<PrologueText>().BeginText();   
    }
    void Update()
    {
        // && binds tighter than ||, so either mouse button counts, but only once delayTimer has
        // run down; each click sets a two-second wait.
        if(Input.GetKeyDown(KeyCode.Mouse1) && delayTimer <= 0 || Input.GetKeyDown(KeyCode.Mouse0) && delayTimer <= 0)
        {
            counter++;
            delayTimer = 2;
            StartCoroutine(BeginText());
        }    

        // Lerp with a fixed fadeSpeed moves the colour a fixed fraction toward clear each frame.
        // With fadeSpeed 0.1, alpha goes from 1 to 0.9 and then to 0.81, so the fade speed depends
        // on frame rate.
        if(counter == 0)
        {
            Image image = comicImages[0].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[0].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        } 
        else if(counter == 1)
        {
            Image image = comicImages[1].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[1].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        }
        else if(counter == 2)
        {
            Image image = comicImages[2].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[2].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        }

        if(counter == 3)
        {
            Image image = comicImages[3].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[3].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        } 
        else if(counter == 4)
        {
            Image image = comicImages[4].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[4].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        }
        else if(counter == 5)
        {
            Image image = comicImages[5].GetComponent<Image>();
            image.color = Color.Lerp(image.color, Color.clear, fadeSpeed);
            
            Text txt = text[5].GetComponent<Text>();
            txt.color = Color.Lerp(txt.color, Color.clear, fadeSpeed);
        }
        else if(counter == 6)
        {
            SceneManager.LoadScene("Overworld");
        }

        if(delayTimer >=0)
        {
            delayTimer -= 1 * Time.deltaTime;
        }
    }

    IEnumerator BeginText()
    {
        yield return new WaitForSeconds (.5f);
        // counter has already been incremented, so the slide after the one fading out starts
        // typing.
        slideHinges[counter+1].GetComponent<PrologueText>().BeginText();
        StopCoroutine(BeginText());
    }
}
