/*
 * Maps the resolution dropdown to a stored width and height and tells ApplyChanges that an option
 * changed; the starting choice comes from the saved resIndex preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionDropdown : MonoBehaviour
{
    Dropdown resolutionDropdown;
    public int storedxres;
    public int storedyres;
    public int storedIndex;

    void Start()
    {
        resolutionDropdown = GetComponent<Dropdown>();
        // PlayerPrefs.GetInt returns 0 when resIndex was never saved, so the first entry, 1024 by
        // 576, is selected.
        resolutionDropdown.value = PlayerPrefs.GetInt("resIndex");
        ApplyChanges.instance.SetFalse();
    }

    public void OnValueChanged(int index)
    {
        // Entries 0 to 5 are 16:9 sizes from 1024x576 up to 1920x1080.
        if (index == 0)
        {
            storedxres = 1024;
            storedyres = 576;
        }
        if (index == 1)
        {
            storedxres = 1152;
            storedyres = 648;
        }
        if (index == 2)
        {
            storedxres = 1280;
            storedyres = 720;
        }
        if (index == 3)
        {
            storedxres = 1366;
            storedyres = 768;
        }
        if (index == 4)
        {
            storedxres = 1600;
            storedyres = 900;
        }
        if (index == 5)
        {
            storedxres = 1920;
            storedyres = 1080;
        }
        // Index 6 keeps whatever width and height were stored before, while storedIndex still
        // becomes 6.
        if (index == 6)
        {
        }

        storedIndex = index;

        ApplyChanges.instance.OptionChanged();
    }
}
