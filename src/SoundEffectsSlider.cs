/*
 * Drives the sound effects slider: it loads the saved percentage, pushes the slider value to
 * MusicManager's effectsVolume every frame and shows it as a whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SoundEffectsSlider : MonoBehaviour
{
    public Text soundEffectsText;
    Slider effectsSlider;
    public float storedEffects;

    void Start()
    {
        effectsSlider = GetComponent<Slider>();
        if(PlayerPrefs.HasKey("soundEffects"))
        {
            // Stored as a whole percentage; adding 0.005 keeps the label from truncating down,
            // e.g. 40 becomes 0.405 and displays 40.
            effectsSlider.value = PlayerPrefs.GetInt("soundEffects") * 0.01f + 0.005f;
        }
        else
        {
            effectsSlider.value = 0.75f;
        }

        // A saved 0 becomes 0.005 above, so this snaps it back to silence.
        if(effectsSlider.value < 0.01f)
        {
            effectsSlider.value = 0.00f;
        }

        storedEffects = effectsSlider.value;
        ApplyChanges.instance.SetFalse();
    }

    void Update()
    {
        // Outside Main Menu the MusicManager singleton is used; in Main Menu it is found by object
        // name.
        if(SceneManager.GetActiveScene().name != "Main Menu")
        {
            MusicManager.instance.effectsVolume = effectsSlider.value;
        }
        else
        {
            GameObject.Find("MusicManager").GetComponent<MusicManager>().effectsVolume = effectsSlider.value;
        }

        soundEffectsText.text = ((int)(effectsSlider.value * 100)).ToString();
    }

    public void OnValueChanged()
    {
        ApplyChanges.instance.OptionChanged();
    }
}
