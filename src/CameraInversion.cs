/*
 * Serves either camera axis. isHorizontal picks whether Start reads the saved horizontal or the
 * vertical inversion value into the toggle, and which flag the toggle drives afterwards. The flag
 * for the other axis is never written by this instance. Unlike the per-axis toggle scripts, this
 * one does not report changes to ApplyChanges.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraInversion : MonoBehaviour

{
    Toggle cameraToggle;
    [HideInInspector]
    public bool horizontalInverted;
    /// <summary>
    /// HideInInspector applies only to horizontalInverted, so this field and isHorizontal stay
    /// visible in the Inspector.
    /// </summary>
    public bool verticalInverted;
    public bool isHorizontal;

    // Use this for initialization
    void Start ()
    {
        cameraToggle = GetComponent<Toggle>();
        
        if (isHorizontal)
        {
            //horziontal setup
            if (PlayerPrefs.GetInt("hInverted") == 1)
            {
                // A missing key reads as 0, so the axis starts uninverted unless 1 was saved.
                cameraToggle.isOn = true;
                horizontalInverted = true;
            }
            else
            {
                cameraToggle.isOn = false;
                horizontalInverted = false;
            }
        }
        else
        {
            //vertical setup
            if (PlayerPrefs.GetInt("vInverted") == 1)
            {
                cameraToggle.isOn = true;
                verticalInverted = true;
            }
            else
            {
                cameraToggle.isOn = false;
                verticalInverted = false;
            }
        }
	}


    /// <summary>
    /// Each instance's flag follows the toggle for its own axis.
    /// </summary>
    public void OnValueChanged()
    {
        if (isHorizontal)
        {
            if (cameraToggle.isOn)
            {
                horizontalInverted = true;
            }
            else
            {
                horizontalInverted = false;
            }
        }
        else
        {
            verticalInverted = cameraToggle.isOn;
        }
    }
}
