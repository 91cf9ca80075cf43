/*
 * Tests that drive the Main Menu scene through the test host the way a player would. MenuTest
 * starts the scene and builds the menu once the scene has loaded. Its helpers then hover and click
 * menu items by screen position, press UI buttons by object name, and read the child objects and
 * text lines of save slots. MainMenuTests write saves into numbered slots with WriteSave before
 * the menu starts, and read the results back with ReadSave or from the scene. They cover first-run
 * settings, leftover quicksave removal, opening and closing panels, starting a new game,
 * load-panel previews and deleting saves.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts the example's Main Menu scene as its host does and drives it as a player would.</summary>
public abstract class MenuTest : GameTest
{
    protected static void StartMenu()
    {
        // The handler is attached before LoadScene so that Build runs on this very load. The name
        // check keeps any other scene loaded later in the test from building the menu.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Main Menu") MainMenuScene.Build(); };
        Host.LoadScene("Main Menu");
        // One frame lets the load and the build complete before any test moves the mouse.
        Host.Step();
    }

    /// <summary>Hovers menu item 0-3 (x 512, y 438 down in steps of 100), clicks it and waits out the panel's delay.</summary>
    protected static void ClickItem(int index)
    {
        // Item 0 sits at y 438 and each later item 100 lower, so index 2 gives y 238 and index 3
        // gives y 138.
        Host.MouseAt(512, 438 - 100 * index);
        Host.Step();
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.2f);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>A press on an active, interactable UI button, then one frame.</summary>
    protected static void Press(string name)
    {
        Button button = Find(name).GetComponent<Button>();
        // onClick.Invoke fires the listeners whether or not the button is interactable, so this
        // check is what makes a press on a disabled slot fail the test.
        Assert.True(button.interactable);
        button.onClick.Invoke();
        Host.Step();
    }

    /// <summary>
    /// Slot children are addressed by position: in the load slots, child 0 holds the title line and
    /// child 1 the play time, as the label checks below read them.
    /// </summary>
    protected static GameObject Child(string slot, int index) => Find(slot).transform.GetChild(index).gameObject;

    protected static string Label(string slot, int index) => Child(slot, index).GetComponent<Text>().text;
}

public class MainMenuTests : MenuTest
{
    [Fact]
    public void J01_Start_WritesFirstRunSettingsAndRemovesLeftOverQuickSaves()
    {
        // The saves folder must exist before the leftover temporary slot files can be written into
        // it.
        Directory.CreateDirectory(Path.Combine(dataPath, "saves"));
        File.WriteAllText(SavePath("Slot1.foxtemp"), "left over");
        File.WriteAllText(SavePath("Slot3.foxtemp"), "left over");
        // The scene is loaded without StartMenu, and the settings and save manager are added by
        // hand, so only their own start-up runs.
        Host.LoadScene("Main Menu");
        new GameObject("Settings").AddComponent<LoadSettings>();
        new GameObject("SaveManager").AddComponent<SaveManager>();

        Host.Run(0.1f);

        // With no earlier settings, the first run stores 1024 by 576 and resolution index 0.
        Assert.Equal(1024, PlayerPrefs.GetInt("resx"));
        Assert.Equal(576, PlayerPrefs.GetInt("resy"));
        Assert.Equal(0, PlayerPrefs.GetInt("resIndex"));
        Assert.True(Directory.Exists(Path.Combine(dataPath, "saves")));
        Assert.False(File.Exists(SavePath("Slot1.foxtemp")));
        Assert.False(File.Exists(SavePath("Slot3.foxtemp")));
    }

    [Fact]
    public void J02_J03_NewGameItemOpensPreviewedPanel_Slot1NewGameSavesAndStartsPrologue()
    {
        WriteSave(2, new PlayerData { checkPointName = "- Den -" });
        StartMenu();

        ClickItem(0);

        // Hovering item 0 puts the pointer at (2, 3, 0).
        Assert.Equal(new Vector3(2, 3, 0), Find("Pointer").transform.position);
        Assert.Equal("- Den -", Label("NewGameSlot2", 0));
        // The last game played in this sitting: a new game starts its own clock, not complete.
        SaveManager.instance.localGameHours = 5;
        SaveManager.instance.localGameComplete = true;
        Press("NewGameSlot1");
        Assert.Equal((0f, false), (SaveManager.instance.localGameHours, SaveManager.instance.localGameComplete));
        PlayerData data = ReadSave(1);
        // A new game in slot 1 saves the first checkpoint and level before the prologue scene
        // opens.
        Assert.Equal(("- Tutorial Grove -", "Level One"), (data.checkPointName, data.loadedLevelName));
        Assert.Equal("PrologueScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J02_ItemsOpenPanels_BackButtonsAndEscapeCloseThem_QuitItemQuits()
    {
        StartMenu();
        // The mouse at the screen corner is over no item, so no pointer exists yet.
        Host.MouseAt(0, 0);
        Host.Step();
        Assert.Null(Find("Pointer"));

        ClickItem(1);
        ClickItem(2); // items under an open panel do not react
        Assert.Null(Find("SettingsPanel"));
        Press("LoadBack");
        Assert.Null(Find("LoadPanel"));
        ClickItem(2);
        Press("SettingsBack");
        Assert.Null(Find("SettingsPanel"));
        ClickItem(0);
        // Escape closes an open panel just as its Back button does, and it does not request a
        // quit.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.Null(Find("NewGamePanel"));
        Assert.False(Host.QuitRequested);
        ClickItem(3);

        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J04_LoadPanelPreviewsSavedSlot_EmptySlotsCannotBeClicked()
    {
        // Nine party flags, with only the first two collected.
        List<bool> party = Enumerable.Repeat(false, 9).ToList();
        party[0] = party[1] = true;
        WriteSave(2, new PlayerData { checkPointName = "- Den -", checkPointID = 2, gameHours = 1, gameMinutes = 5, partyMembersCollected = party, isGameComplete = true });
        StartMenu();

        ClickItem(1);

        Assert.Equal(("- Den -", "1h : 5m"), (Label("LoadSlot2", 0), Label("LoadSlot2", 1)));
        // Child 2 the fox, 3 past the first checkpoint, 8 party member 1, 12 game complete.
        Assert.Equal(new[] { 2, 3, 8, 12 }, Enumerable.Range(2, 11).Where(c => Child("LoadSlot2", c).activeSelf));
        // Only slot 2 has a save, so slots 1 and 3 stay non-interactable.
        Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(n => Find("LoadSlot" + n).GetComponent<Button>().interactable));
    }

    [Fact]
    public void J06_DeleteModeClickRemovesSaveAndEmptiesSlot_NoLoadScreen()
    {
        WriteSave(1, new PlayerData { checkPointName = "- Den -", gameHours = 1 });
        StartMenu();
        ClickItem(1);

        Press("DeleteButton");
        // Delete mode marks each filled slot's title; empty slots keep their plain name.
        Assert.EndsWith("(Delete?) </color>", Label("LoadSlot1", 0));
        Assert.Equal("Save Slot 2", Label("LoadSlot2", 0)); // an empty slot is left alone
        Press("LoadSlot1");

        Assert.False(File.Exists(SavePath("Slot1.fox")));
        // After a delete the slot returns to its empty form: plain title, blank time, hidden
        // markers and no click.
        Assert.Equal(("Save Slot 1", ""), (Label("LoadSlot1", 0), Label("LoadSlot1", 1)));
        Assert.False(Child("LoadSlot1", 2).activeSelf);
        Assert.False(Find("LoadSlot1").GetComponent<Button>().interactable);
        // A click in delete mode never shows the load screen, and the scene stays Main Menu.
        Assert.False(Find("LoadSlot1").GetComponent<LoadGame>().loadScreen.activeSelf);
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Errors);
    }
}
