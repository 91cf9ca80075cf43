/*
 * One focus point on a health bar. TurnOff and TurnOn hide or show both the back image and the
 * first child's image. Activate and Deactivate only recolour the back image.
 */
using UnityEngine;
using UnityEngine.UI;

//these are the activated ones
public class FocusPoint : MonoBehaviour
{
    public Color activatedColor;
    public Color deactivatedColor;
    public Image backImage;

    public void TurnOff()
    {
        backImage.enabled = false;
        transform.GetChild(0).GetComponent<Image>().enabled = false;
    }

    public void TurnOn()
    {
        backImage.enabled = true;
        transform.GetChild(0).GetComponent<Image>().enabled = true;
    }

    public void Activate()
    {
        backImage.color = activatedColor;
    }

    public void Deactivate()
    {
        backImage.color = deactivatedColor;
    }

}
