using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps track of unsaved changes on the settings panel, saves them to PlayerPrefs or puts the
/// controls back to their stored values.
/// </summary>
public class ApplyChanges : MonoBehaviour
{
    public MusicVolumeSlider musicVolumeSlider;
    public SoundEffectsSlider soundEffectsSlider;
    public ResolutionDropdown resolutionDropdown;
    public FullscreenToggle fullscreenToggle;
    public CameraHorizontalInversion horizontalInversion;
    public CameraVerticalInversion verticalInversion;
    public GameObject warningPanel;

    [HideInInspector]
    public bool hasAlteredSettings;

    public static ApplyChanges instance;

    // Set in Awake because the controls call SetFalse from their own Start.
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void OptionChanged()
    {
        hasAlteredSettings = true;
    }

    public void SetFalse()
    {
        hasAlteredSettings = false;
    }

    /// <summary>
    /// With unsaved changes the warning panel asks whether to keep them.
    /// </summary>
    public void CheckSettings()
    {
        if (hasAlteredSettings)
        {
            warningPanel.SetActive(true);
        }
    }

    public void SaveSettings()
    {
        Slider musicSlider = musicVolumeSlider.GetComponent<Slider>();
        Slider effectsSlider = soundEffectsSlider.GetComponent<Slider>();

        // Whole percents, truncated as the labels show them.
        PlayerPrefs.SetInt("musicVolume", (int)(musicSlider.value * 100));
        PlayerPrefs.SetInt("soundEffects", (int)(effectsSlider.value * 100));

        // A dropdown left at the index it loaded with raised no change, so it has no size of its
        // own and the saved resolution stays.
        if (resolutionDropdown.storedxres != 0)
        {
            PlayerPrefs.SetInt("resx", resolutionDropdown.storedxres);
            PlayerPrefs.SetInt("resy", resolutionDropdown.storedyres);
            PlayerPrefs.SetInt("resIndex", resolutionDropdown.storedIndex);
        }

        PlayerPrefs.SetInt("isFullscreen", fullscreenToggle.isFullscreen ? 1 : 0);
        PlayerPrefs.SetInt("hInverted", horizontalInversion.isInverted ? 1 : 0);
        PlayerPrefs.SetInt("vInverted", verticalInversion.isInverted ? 1 : 0);

        Screen.SetResolution(PlayerPrefs.GetInt("resx"), PlayerPrefs.GetInt("resy"), fullscreenToggle.isFullscreen);

        // The saved volumes become the ones a later revert returns to.
        musicVolumeSlider.storedVolume = musicSlider.value;
        soundEffectsSlider.storedEffects = effectsSlider.value;
    }

    /// <summary>
    /// Puts every control back to what was last saved. Each change raises the control's
    /// OnValueChanged, so the flag is cleared at the end.
    /// </summary>
    public void ReturnOriginalSettings()
    {
        musicVolumeSlider.GetComponent<Slider>().value = musicVolumeSlider.storedVolume;
        soundEffectsSlider.GetComponent<Slider>().value = soundEffectsSlider.storedEffects;

        // The dropdown and the toggles keep their current choice in their own fields, so the
        // saved values are read back from PlayerPrefs.
        resolutionDropdown.GetComponent<Dropdown>().value = PlayerPrefs.GetInt("resIndex");
        fullscreenToggle.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("isFullscreen") == 1;
        horizontalInversion.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("hInverted") == 1;
        verticalInversion.GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("vInverted") == 1;

        hasAlteredSettings = false;
    }
}
