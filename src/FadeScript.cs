using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full screen Image fades out on load, and fades to black again once exitLevel is set.
/// </summary>
public class FadeScript : MonoBehaviour
{
    Image image;
    bool ranOnce;
    [HideInInspector]
    public bool exitLevel, screenFaded;
    
    public float fadeTime;
    Color imageColor;

    // Start is called before the first frame update
    void Start()
    {
        image = gameObject.GetComponent<Image>();
        imageColor = image.color;
        image.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        // Escape or P hides the overlay straight away, though alpha keeps changing underneath.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            image.enabled = false;
        }

        if (!ranOnce)
        {
            // fadeTime is taken off each frame, not per second, so 0.02 clears the overlay in 50
            // frames whatever the frame rate.
            imageColor.a = Mathf.Clamp01(imageColor.a - fadeTime);
            image.color = imageColor;
        }

        // A match with Color.clear needs RGB of zero; alpha is clamped, so it lands on 0.
        if (image.color == Color.clear && ranOnce == false)
        { 
            ranOnce = true;
            image.enabled = false;
        }


        if(exitLevel == true)
        {
            image.enabled = true;
            imageColor.a = Mathf.Clamp01(imageColor.a + fadeTime);
            image.color = imageColor;
        }

        // screenFaded is only raised after the fade in has finished and alpha has reached 1.
        if (image.color == Color.black && ranOnce == true)
        {
            screenFaded = true;
        }
        
        
    }
}
