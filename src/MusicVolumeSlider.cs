/*
 * Loads the saved music volume into a slider and reports user edits to ApplyChanges. Every frame
 * it pushes the slider value to the MusicManager and shows the value as a whole percentage.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class MusicVolumeSlider : MonoBehaviour
{
    public Text musicVolumeText;
    Slider volumeSlider;
    public float storedVolume;

    // Use this for initialization
    void Start ()
    {
        volumeSlider = GetComponent<Slider>();
        if (PlayerPrefs.HasKey("musicVolume"))
        {
            // The saved value is a whole percent. The half-percent offset keeps the int truncation
            // in Update from showing one less: 75 becomes about 0.755, which displays as 75.
            volumeSlider.value = PlayerPrefs.GetInt("musicVolume") * .01f + .005f;
        }
        else
        {
            volumeSlider.value = 0.75f;
        }
       
        // The offset would leave a saved 0 at 0.005, so anything under 1% snaps back to exactly
        // zero.
        if(volumeSlider.value < .01f)
        {
            volumeSlider.value = 0f;
        }

        storedVolume = volumeSlider.value;
        ApplyChanges.instance.SetFalse();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SceneManager.GetActiveScene().name != "Main Menu")
        {
            MusicManager.instance.volumeSet = volumeSlider.value;
        }
        else
        {
            // In the main menu the manager is found by object name instead of through its static
            // instance.
            GameObject.Find("MusicManager").GetComponent<MusicManager>().volumeSet = volumeSlider.value;
        }

        musicVolumeText.text = ((int)(volumeSlider.value * 100)).ToString();
	}

    public void OnValueChanged()
    {
        ApplyChanges.instance.OptionChanged();
    }
}
