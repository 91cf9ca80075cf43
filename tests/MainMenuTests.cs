using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void J01_Start_WritesFirstRunSettingsAndRemovesLeftOverQuickSave()
    {
        Directory.CreateDirectory(Path.Combine(dataPath, "saves"));
        File.WriteAllText(SavePath("Slot1.foxtemp"), "left over");
        Host.LoadScene("Main Menu");
        new GameObject("Settings").AddComponent<LoadSettings>();
        new GameObject("SaveManager").AddComponent<SaveManager>();

        Host.Run(0.1f);

        Assert.Equal(1024, PlayerPrefs.GetInt("resx"));
        Assert.Equal(576, PlayerPrefs.GetInt("resy"));
        Assert.Equal(0, PlayerPrefs.GetInt("resIndex"));
        Assert.True(Directory.Exists(Path.Combine(dataPath, "saves")));
        Assert.False(File.Exists(SavePath("Slot1.foxtemp")));
    }
}
