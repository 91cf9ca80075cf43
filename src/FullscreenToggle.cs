/*
 * Loads the saved fullscreen choice into a UI toggle and mirrors later toggle changes into
 * isFullscreen, reporting each one to ApplyChanges. It only records the choice and never changes
 * the screen mode itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullscreenToggle : MonoBehaviour
{

    Toggle fullscreenToggle;
    public bool isFullscreen;

	// Use this for initialization
	void Start ()
    {
        fullscreenToggle = GetComponent<Toggle>();

        //Fullscreen setup
        if (PlayerPrefs.GetInt("isFullscreen") == 1)
        {
            // A missing key reads as 0, so windowed is the starting state unless 1 was saved.
            fullscreenToggle.isOn = true;
            isFullscreen = true;
        }
        else
        {
            fullscreenToggle.isOn = false;
            isFullscreen = false;
        }
        ApplyChanges.instance.SetFalse();
    }

    public void OnValueChanged()
    {
        if (fullscreenToggle.isOn)
        {
            isFullscreen = true;
        }
        else
        {
            isFullscreen = false;
        }
        ApplyChanges.instance.OptionChanged();
    }
}
