/*
 * Drives the settings panel from the main menu. It changes values, leaves, and answers the
 * unsaved-changes warning both ways. It then restarts the host to check that saved values come
 * back from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : MenuTest
{
    static Slider Music => ApplyChanges.instance.musicVolumeSlider.GetComponent<Slider>();

    /// <summary>Opens the settings panel, changes music, resolution and fullscreen, leaves: the warning shows.</summary>
    static void ChangeAndLeave()
    {
        ClickItem(2);
        Find("MusicVolume").GetComponent<Slider>().value = 0.4f;
        Find("Resolution").GetComponent<Dropdown>().value = 2;
        Find("Fullscreen").GetComponent<Toggle>().isOn = true;
        Host.Step();
        // The music volume takes effect straight away, before the user confirms anything.
        Assert.Equal(0.4f, Find("MusicManager").GetComponent<MusicManager>().volumeSet);
        Press("SettingsBack");
        Assert.True(ApplyChanges.instance.warningPanel.activeSelf);
    }

    [Fact]
    public void J09_LeavingWithChangesWarns_NoRevertsYesSaves_NextStartReadsThem()
    {
        StartMenu();
        ClickItem(2);
        // Leaving with Escape when nothing has changed raises no warning.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.False(ApplyChanges.instance.warningPanel.activeSelf);

        ChangeAndLeave();
        Press("WarningNo");
        // Answering No restores the 0.75 slider and the windowed state, and writes nothing to
        // PlayerPrefs.
        Assert.Equal(0.75f, Music.value);
        Assert.False(ApplyChanges.instance.fullscreenToggle.GetComponent<Toggle>().isOn);
        Assert.False(PlayerPrefs.HasKey("musicVolume") || PlayerPrefs.HasKey("isFullscreen"));
        Assert.Equal((1024, false), (PlayerPrefs.GetInt("resx"), Screen.fullScreen));

        ChangeAndLeave();
        Press("WarningYes");
        // The 0.4 slider is stored as the integer 40. Resolution index 2 is expected to give 1280
        // by 720.
        Assert.Equal((40, 1, 2), (PlayerPrefs.GetInt("musicVolume"), PlayerPrefs.GetInt("isFullscreen"), PlayerPrefs.GetInt("resIndex")));
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));

        // The reset keeps PlayerPrefs and the data path, so the next start must apply the saved
        // resolution and volume itself.
        Host.Reset();
        Host.SetDataPath(dataPath);
        StartMenu();
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
        ClickItem(2);
        Assert.InRange(Music.value, 0.4f, 0.4051f);
        Assert.Empty(Host.Errors);
    }
}
