/*
 * A serializable save record holding the level name, play time, checkpoint, progress flags,
 * inventory and follower ids, and completion state. PreviewSaveFiles reads it back through
 * BinaryFormatter to fill in the slot previews.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary; // using BinaryFormatter;
using System.IO; // using file
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


[System.Serializable]
public class PlayerData
{
    public string loadedLevelName;

    public float gameSeconds;
    public float gameMinutes;
    public float gameHours;

    public int checkPointID;
    public string checkPointName;

    public List<bool> fightsDone;
    public List<bool> dialogueDone;
    public List<bool> partyMembersCollected;
    public List<bool> berriesCollected;
    public List<int> inventoryIds;
    public List<int> followerIds;

    public bool isGameComplete;

}
