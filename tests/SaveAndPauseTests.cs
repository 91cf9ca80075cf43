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
}
