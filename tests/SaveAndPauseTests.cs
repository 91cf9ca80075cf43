using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveAndPauseTests : GameTest
{
    [Fact]
    public void J05_LoadSlot_PlacesPlayerAtCheckpointAndRestoresProgress()
    {
        Directory.CreateDirectory(Path.Combine(dataPath, "saves"));
        PlayerData saved = new PlayerData
        {
            loadedLevelName = "Level One", gameMinutes = 12, gameHours = 1, checkPointID = 2, checkPointName = "- Riverbank -",
            dialogueDone = new List<bool> { false, true }, fightsDone = new List<bool> { true, false },
            partyMembersCollected = new List<bool> { true, true, false, true, false, false, false, false, false },
            inventoryIds = new List<int> { 1, 0 }, berriesCollected = new List<bool> { true, false }, followerIds = new List<int> { 0 },
        };
        using (FileStream file = File.Create(SavePath("Slot2.fox"))) new BinaryFormatter().Serialize(file, saved);
        World.FollowerPrefabs();
        World.OnLoad("Level One", () =>
        {
            World.Level(Vector3.zero);
            World.RespawnPoint(1, new Vector3(5, 0, 5));
            World.RespawnPoint(2, new Vector3(20, 0, 10));
            World.DialogueTrigger(10);
            World.DialogueTrigger(11);
            World.CombatTrigger(0, new Vector3(0, 0, 40));
            World.CombatTrigger(1, new Vector3(0, 0, 50));
            World.Berry(0, 1, new Vector3(-20, 0, 0));
            World.Berry(1, 1, new Vector3(-30, 0, 0));
        });
        Host.LoadScene("Main Menu");
        World.SaveManager();
        LoadGame slot = World.Add<LoadGame>("LoadSlot2");
        slot.gameObject.AddComponent<DeleteSave>();
        slot.slotExtension = "2.fox";
        slot.loadScreen = World.Obj("LoadScreen", active: false);
        Host.Step();

        slot.LoadFile();
        Host.Run(0.1f);

        Assert.Equal("Level One", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(new Vector3(20, 0, 10), player.transform.position);
        Assert.Equal(2, player.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited);
        Assert.Equal((1f, 12f), (SaveManager.instance.localGameHours, SaveManager.instance.localGameMinutes));
        GameObject follower = Assert.Single(player.GetComponent<OverworldFollowers>().followers);
        Assert.Equal("OverworldWolfCub(Clone)", follower.name);
        Assert.Equal(new Vector3(20, 0, 9), follower.transform.position);
        Assert.True(GameObject.Find("Dialogue11").GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        Assert.False(GameObject.Find("Dialogue10").GetComponent<DialogueCheck>().hasDialogueBeenPlayed);
        Assert.True(GameObject.Find("Fight0").GetComponent<EnterCombatTrigger>().combatTriggered);
        Assert.True(PartyDatabase.instance.members[3].inParty);
        Assert.False(PartyDatabase.instance.members[2].inParty);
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
        Host.Run(0.05f);
        return menu;
    }

    [Fact]
    public void J15_RestPoint_SetsCheckpointHealsPartyAndOpensRestPanel()
    {
        PauseMenu menu = AtRestPoint();
        Assert.NotNull(GameObject.Find("RestPrompt"));
        List<Partymember> members = PartyDatabase.instance.members;
        members[0].memberCurrentHealth = 2;
        members[1].inParty = true;
        members[1].memberCurrentHealth = 0;
        members[2].memberCurrentHealth = 1;

        Host.Press(KeyCode.E);
        Host.Step();

        LastCheckpointEncountered checkpoint = GameObject.Find("Player").GetComponent<LastCheckpointEncountered>();
        Assert.Equal((3, "- Old Oak -"), (checkpoint.lastCheckpointVisited, checkpoint.lastCheckpointName));
        Assert.Equal(new[] { 10, 11, 1 }, members.GetRange(0, 3).ConvertAll(m => m.memberCurrentHealth));
        Assert.True(menu.restPanel.activeSelf && menu.restMenuUp);
        Assert.Equal("- Old Oak -", GameObject.Find("Location").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameObject.Find("Player").GetComponent<NavMeshMovement>().enabled);
    }

    [Fact]
    public void J07_SaveAtRestPoint_WritesSlotShowsNoticeThatHidesItself()
    {
        PauseMenu menu = AtRestPoint();
        Host.Press(KeyCode.E);
        Host.Step();

        World.Click("Save Game");
        Assert.True(menu.savePanel.activeSelf && menu.saveMenuUp && !menu.restPanel.activeSelf);
        World.Click("SaveSlot2");

        PlayerData data;
        using (FileStream file = File.OpenRead(SavePath("Slot2.fox"))) data = (PlayerData)new BinaryFormatter().Deserialize(file);
        Assert.Equal(("Level One", 3, "- Old Oak -"), (data.loadedLevelName, data.checkPointID, data.checkPointName));
        Assert.Equal(9, data.partyMembersCollected.Count);
        Assert.True(menu.restPanel.activeSelf && !menu.savePanel.activeSelf);
        Assert.True(menu.saveSuccessfulText.activeSelf);
        Host.Run(3.5f);
        Assert.False(menu.saveSuccessfulText.activeSelf);

        World.Click("Save Game");
        World.Click("Back");
        Assert.True(menu.restPanel.activeSelf && menu.restMenuUp && !menu.saveMenuUp);
        World.Click("Continue Without Saving");
        Assert.False(menu.restPanel.activeSelf || menu.restMenuUp || menu.pauseMenuUp);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameObject.Find("Player").GetComponent<NavMeshMovement>().enabled);
        Assert.Empty(Host.Errors);
    }
}
