/*
 * Loads the saved vertical camera inversion choice into a UI toggle on start. After that, it keeps
 * isInverted in step with the toggle and reports each flip to ApplyChanges.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraVerticalInversion : MonoBehaviour
{
    Toggle cameraToggle;
    [HideInInspector]
    public bool isInverted;

    // Use this for initialization
    void Start ()
    {
        cameraToggle = GetComponent<Toggle>();
        
        //Vertical setup
        if (PlayerPrefs.GetInt("vInverted") == 1)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so the toggle starts off unless 1
            // was saved.
            cameraToggle.isOn = true;
            isInverted = true;
        }
        else
        {
            cameraToggle.isOn = false;
            isInverted = false;
        }
        ApplyChanges.instance.SetFalse();
    }
	
    public void OnValueChanged()
    {
        if (cameraToggle.isOn)
        {
            isInverted = true;
        }
        else
        {
            isInverted = false;
        }
        ApplyChanges.instance.OptionChanged();
    }
}
