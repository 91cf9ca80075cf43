/*
 * Runs save loading, rest points, save slots, play time, the pause menu and the guide through a
 * scripted host. Each test builds its scene with World helpers, advances frames with Host.Step or
 * Host.Run, and then asserts on singletons such as SaveManager.instance and
 * PartyDatabase.instance, or on components found by name. AtRestPoint and InLevel build the shared
 * Level One setups. Press presses a key and then runs long enough for a panel it opens to have
 * started. Most tests end by requiring that Host.Errors stayed empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveAndPauseTests : GameTest
{
    [Fact]
    public void J05_LoadSlot_PlacesPlayerAtCheckpointAndRestoresProgress()
    {
        // Slot contents are chosen so that each restored item can be told apart. The data holds
        // checkpoint 2, dialogue entry 1 done, fight 0 done, party members 0, 1 and 3 collected,
        // inventory ids 1 then 0, berry 0 collected and follower id 0.
        PlayerData saved = new PlayerData
        {
            loadedLevelName = "Level One", gameMinutes = 12, gameHours = 1, checkPointID = 2, checkPointName = "- Riverbank -", isGameComplete = true,
            dialogueDone = new List<bool> { false, true }, fightsDone = new List<bool> { true, false },
            partyMembersCollected = new List<bool> { true, true, false, true, false, false, false, false, false },
            inventoryIds = new List<int> { 1, 0 }, berriesCollected = new List<bool> { true, false }, followerIds = new List<int> { 0 },
        };
        WriteSave(2, saved);
        World.FollowerPrefabs();
        // The scene is built inside a callback rather than directly, because the callback runs
        // only once loading the slot has switched to Level One.
        World.OnLoad("Level One", () =>
        {
            World.Level(Vector3.zero);
            World.RespawnPoint(1, new Vector3(5, 0, 5));
            // Respawn point 2 matches the saved checkPointID, so the player is expected at (20, 0,
            // 10). Point 1 is there to show the wrong point is not picked.
            World.RespawnPoint(2, new Vector3(20, 0, 10));
            World.DialogueTrigger(10);
            World.DialogueTrigger(11);
            World.CombatTrigger(0, new Vector3(0, 0, 40));
            World.CombatTrigger(1, new Vector3(0, 0, 50));
            World.Berry(0, 1, new Vector3(-20, 0, 0));
            World.Berry(1, 1, new Vector3(-30, 0, 0));
        });
        // The run starts in the Main Menu scene, so LoadFile has to change scenes for the
        // scene-name assert to pass.
        Host.LoadScene("Main Menu");
        World.SaveManager();
        LoadGame slot = World.Add<LoadGame>("LoadSlot2");
        slot.gameObject.AddComponent<DeleteSave>();
        // The extension starts with 2, which matches the slot number given to WriteSave above.
        slot.slotExtension = "2.fox";
        slot.loadScreen = World.Obj("LoadScreen", active: false);
        Host.Step();

        slot.LoadFile();
        // A tenth of a second is enough for the scene switch and the OnLoad callback to finish
        // before anything is checked.
        Host.Run(0.1f);

        Assert.Equal("Level One", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(new Vector3(20, 0, 10), player.transform.position);
        Assert.Equal(2, player.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited);
        Assert.Equal((1f, 12f), (SaveManager.instance.localGameHours, SaveManager.instance.localGameMinutes));
        Assert.True(SaveManager.instance.localGameComplete);
        GameObject follower = Assert.Single(player.GetComponent<OverworldFollowers>().followers);
        Assert.Equal("OverworldWolfCub(Clone)", follower.name);
        // The follower is expected one unit behind the player on z: (20, 0, 9) against the
        // player's (20, 0, 10).
        Assert.Equal(new Vector3(20, 0, 9), follower.transform.position);
        // dialogueDone entry 1 is true and entry 0 is false, so the second trigger (Dialogue11)
        // must read as played and the first must not.
        Assert.True(GameObject.Find("Dialogue11").GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        Assert.False(GameObject.Find("Dialogue10").GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        Assert.True(GameObject.Find("Fight0").GetComponent<EnterCombatTrigger>().combatTriggered);
        Assert.True(PartyDatabase.instance.members[3].inParty);
        Assert.False(PartyDatabase.instance.members[2].inParty);
        // Only the first two slots are compared, in order, against the saved ids 1 and 0.
        Assert.Equal(new[] { 1, 0 }, CurrentInventory.instance.currentItems.GetRange(0, 2).ConvertAll(i => i.itemID));
        Assert.False(GameObject.Find("Berry0").GetComponent<PickupClass>().enabled);
        Assert.True(GameObject.Find("Berry1").GetComponent<PickupClass>().enabled);
        Assert.Empty(Host.Errors);
    }

    /// <summary>Level One, as reached from the menu, with the player standing in rest point 3.</summary>
    static PauseMenu AtRestPoint()
    {
        Host.LoadScene("Level One");
        World.SaveManager();
        PauseMenu menu = World.Level(Vector3.zero);
        World.RestPoint(menu, 3, "- Old Oak -", new Vector3(1, 0, 0));
        // The short run lets the player register inside rest point 3 before the caller presses
        // anything.
        Host.Run(0.05f);
        return menu;
    }

    [Fact]
    public void J15_RestPoint_SetsCheckpointHealsPartyAndOpensRestPanel()
    {
        PauseMenu menu = AtRestPoint();
        Assert.NotNull(GameObject.Find("RestPrompt"));
        List<Partymember> members = PartyDatabase.instance.members;
        // Member 1 is put into the party with 0 health, while member 2 is left as it is. The
        // assert below expects members 0 and 1 to rise to 10 and 11 and member 2 to stay at 1.
        members[0].memberCurrentHealth = 2;
        members[1].inParty = true;
        members[1].memberCurrentHealth = 0;
        members[2].memberCurrentHealth = 1;

        Press(KeyCode.E);

        LastCheckpointEncountered checkpoint = GameObject.Find("Player").GetComponent<LastCheckpointEncountered>();
        Assert.Equal((3, "- Old Oak -"), (checkpoint.lastCheckpointVisited, checkpoint.lastCheckpointName));
        Assert.Equal(new[] { 10, 11, 1 }, members.GetRange(0, 3).ConvertAll(m => m.memberCurrentHealth));
        Assert.True(menu.restPanel.activeSelf && menu.restMenuUp);
        Assert.Equal("- Old Oak -", GameObject.Find("Location").GetComponent<UnityEngine.UI.Text>().text);
        // A time scale of zero means the rest panel pauses the game, and player movement is
        // switched off as well.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameObject.Find("Player").GetComponent<NavMeshMovement>().enabled);
    }

    [Fact]
    public void J07_SaveAtRestPoint_WritesSlotShowsNoticeThatHidesItself()
    {
        PauseMenu menu = AtRestPoint();
        Press(KeyCode.E);

        // Save Game swaps the rest panel for the save panel and does not stack the two.
        World.Click("Save Game");
        Assert.True(menu.savePanel.activeSelf && menu.saveMenuUp && !menu.restPanel.activeSelf);
        // The game is paused: no trigger reads E, so the rest panel stays shut.
        Press(KeyCode.E);
        Assert.False(menu.restPanel.activeSelf);
        World.Click("SaveSlot2");

        PlayerData data = ReadSave(2);
        Assert.Equal(("Level One", 3, "- Old Oak -"), (data.loadedLevelName, data.checkPointID, data.checkPointName));
        // The saved party list has nine entries, one per member in the database.
        Assert.Equal(9, data.partyMembersCollected.Count);
        // After a save the rest panel returns and the save panel closes.
        Assert.True(menu.restPanel.activeSelf && !menu.savePanel.activeSelf);
        Assert.True(menu.saveSuccessfulText.activeSelf);
        // 3.5 seconds is longer than the success notice stays up, so it must have hidden itself by
        // then.
        Host.Run(3.5f);
        Assert.False(menu.saveSuccessfulText.activeSelf);

        World.Click("Save Game");
        // Back leaves the save menu and returns to the rest menu rather than to the game.
        World.Click("Back");
        Assert.True(menu.restPanel.activeSelf && menu.restMenuUp && !menu.saveMenuUp);
        // Continue Without Saving clears every menu flag, restores time scale 1 and gives movement
        // back to the player.
        World.Click("Continue Without Saving");
        Assert.False(menu.restPanel.activeSelf || menu.restMenuUp || menu.pauseMenuUp);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameObject.Find("Player").GetComponent<NavMeshMovement>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J08_PlayTime_RunsOutsideTheMainMenuOnly()
    {
        Host.LoadScene("Main Menu");
        SaveManager save = World.SaveManager();
        Host.Run(1f);
        // No time at all accrues while the Main Menu scene is active.
        Assert.Equal(0f, save.localGameSeconds);

        Host.LoadScene("Level One");
        // Worked case: 61 seconds from 59 minutes adds 1 minute and 1 second. The minutes reach 60
        // and carry into 1 hour 0 minutes, leaving about one second. The range allows for
        // frame-step drift.
        save.localGameMinutes = 59;
        Host.Run(61f);

        Assert.Equal((1f, 0f), (save.localGameHours, save.localGameMinutes));
        Assert.InRange(save.localGameSeconds, 0.9f, 1.1f);
    }

    static PauseMenu InLevel()
    {
        Host.LoadScene("Level One");
        PauseMenu menu = World.Level(Vector3.zero);
        Host.Step();
        return menu;
    }

    /// <summary>The key's frame and the next, so a panel it opened has started.</summary>
    static void Press(KeyCode key)
    {
        Host.Press(key);
        // Two sixtieths of a second covers the key's own frame and the one after it.
        Host.Run(2 / 60f);
    }

    [Fact]
    public void J10_PauseMenu_EscapeClosesTopLayerThenPausesResumesSettingsQuitAndMainMenu()
    {
        PauseMenu menu = InLevel();
        // The pause panel is child 0 of the menu and settings is child 1.
        GameObject pausePanel = menu.transform.GetChild(0).gameObject, settings = menu.transform.GetChild(1).gameObject;
        NavMeshMovement movement = GameObject.Find("Player").GetComponent<NavMeshMovement>();
        Press(KeyCode.Alpha1);
        Assert.True(InventoryManager.instance.showInventory);

        // The first Escape only closes the open inventory and does not open the pause panel. The
        // second Escape pauses.
        Press(KeyCode.Escape);
        Assert.False(InventoryManager.instance.showInventory || pausePanel.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(pausePanel.activeSelf && menu.pauseMenuUp && !movement.enabled);
        Assert.Equal(0f, Time.timeScale);
        World.Click("Continue");
        Assert.False(pausePanel.activeSelf || menu.pauseMenuUp);
        Assert.True(movement.enabled && Time.timeScale == 1f);

        Press(KeyCode.Escape);
        World.Click("Settings");
        Assert.True(settings.activeSelf && !pausePanel.activeSelf);
        // Escape from settings goes back to the pause panel and does not resume play.
        Press(KeyCode.Escape);
        Assert.True(pausePanel.activeSelf && !settings.activeSelf && menu.pauseMenuUp);
        World.Click("Quit");
        Assert.True(Host.QuitRequested);
        // Returning to the main menu must reset the time scale to 1, even though the game was
        // paused.
        World.Click("Main Menu");
        Host.Step();
        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J11_Guide_OpensOnKey2ShowsPagesAndClosesBeforeThePauseMenu()
    {
        PauseMenu menu = InLevel();
        ButtonManager canvas = GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>();
        GameObject[] pages = canvas.guide.GetComponent<GuideButtons>().guideButtons;
        // Returns which of the nine guide pages are active, so each check pins exactly one visible
        // page.
        int[] Shown() => System.Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, i => pages[i].activeSelf);

        Press(KeyCode.Alpha2);
        Assert.True(canvas.guide.activeSelf && menu.guideUp && Time.timeScale == 0f);
        // Key 2 opens the guide on page 5 and pauses time. Flanking then switches the view to page
        // 6 alone.
        Assert.Equal(new[] { 5 }, Shown());
        canvas.guide.GetComponent<GuideButtons>().Flanking();
        Assert.Equal(new[] { 6 }, Shown());
        Press(KeyCode.Alpha2);
        Assert.False(canvas.guide.activeSelf || menu.guideUp);
        Assert.Equal(1f, Time.timeScale);

        World.Click("GuideButton");
        // With the guide open, Escape closes it rather than opening the pause menu.
        Press(KeyCode.Escape);
        Assert.False(canvas.guide.activeSelf || menu.pauseMenuUp);
        Press(KeyCode.Escape);
        // Once the pause menu is up, key 2 no longer opens the guide.
        Press(KeyCode.Alpha2);
        Assert.False(canvas.guide.activeSelf);
        Assert.True(menu.pauseMenuUp);
        Assert.Empty(Host.Errors);
    }
}
