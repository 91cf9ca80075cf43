/*
 * Keeps one persistent component that counts play time and writes and reads a binary PlayerData
 * record per save slot, in files under the persistent data path named "Slot" plus a slot extension
 * such as "1.fox". To save, it walks tagged scene objects and two singletons (the party database
 * and the current inventory), flattens their state into bool and int lists, and serializes the
 * record with BinaryFormatter. Quick saves go to a sibling file ending in "temp". To load, it
 * deserializes through SaveDataBinder and loads the stored scene. A coroutine then waits briefly
 * so the new scene's objects exist, moves the player to the matching respawn point, and pushes the
 * lists back into the scene in the same sorted order used when saving. currentSlotExtension is
 * shared state that picks the slot for most save and load calls once a new game or a load has set
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Acts as a singleton: the first instance to run Start is kept across scene loads and stored in
/// instance, and any later copy is destroyed. Because it survives scene loads, the load coroutines
/// it starts before LoadScene keep running in the new scene.
/// </summary>
public class SaveManager : MonoBehaviour {

	/// <summary>
	/// Path prefix that every slot file name is appended to, e.g. persistentDataPath +
	/// "/saves/Slot" + "2.fox" gives ".../saves/Slot2.fox". Start overwrites any value set in the
	/// inspector.
	/// </summary>
	public string saveSlotDirectory;
	public string saveBaseDirectory;
	/// <summary>
	/// Slot suffix such as "1.fox"; adding "temp" gives the quick-save name, so slot 1's quick save
	/// is ".../saves/Slot1.foxtemp".
	/// </summary>
	public string currentSlotExtension;

	//game time
	public float localGameSeconds;
	/// <summary>
	/// Minutes and hours hold whole units carried over by Update, while seconds hold the running
	/// fraction of the current minute.
	/// </summary>
	public float localGameMinutes;
	public float localGameHours;

	//Triggers associated in LevelScripts
	//Dialogue Triggers
	List<bool> localDialogue;
	//Fight/Combat Triggers
	List<bool> localFights;

	//Party Member Triggers associated in 2 different LevelScripts
	//Party Member Triggers
	List<bool> localPartyMembers;
	//Berry Collection
	List<bool> localBerriesCollected;

	/// <summary>
	/// Holds item IDs of filled inventory slots only, so its length is the number of filled slots,
	/// not the number of slots.
	/// </summary>
	List<int> localInventoryIds;

	//Followers
	List<int> localFollowerIds;

	/// <summary>
	/// Only SaveGame writes this flag into a save, and only LoadLevelData reads it back; quick
	/// saves and level-end saves do not store it.
	/// </summary>
	public bool localGameComplete;

	//Level Loading stuff
	[HideInInspector]
	public bool changingLevel;
	/// <summary>
	/// levelToLoad is the scene name that LevelEndSave stores, so it has to be set before that
	/// call.
	/// </summary>
	[HideInInspector]
	public string levelToLoad;
	/// <summary>
	/// Set by the first instance's Start; other code reaches the manager through this field.
	/// </summary>
	public static SaveManager instance;
	private void Start() {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else {
			Destroy(gameObject);
		}
		// The six lists are created here, so every save or load method depends on Start having run
		// first; calling one earlier meets null lists.
		InitializeLists();
		// Both paths hang off Application.persistentDataPath, so saves live in the platform's
		// per-user data folder rather than the build folder.
		saveBaseDirectory = Application.persistentDataPath + "/saves";
		saveSlotDirectory = Application.persistentDataPath + "/saves/Slot";
		
		// Creates only the base folder; the slot files themselves are made later by the File.Open
		// calls with FileMode.Create.
		if (!Directory.Exists(saveBaseDirectory)) {
			print("Save Folder does not exist, creating a new Save Folder");
			Directory.CreateDirectory(saveBaseDirectory);
		}
		//prevents null errors
		if (currentSlotExtension == string.Empty) {
			// Falls back to slot 1 so the path concatenations below never use an empty slot
			// suffix.
			currentSlotExtension = "1.fox";
		}
		
		
		// Checks slots 1 to 3 and deletes any ".foxtemp" quick save left from an earlier run, so a
		// game over in this session does not reload an old quick save.
		for(int i = 1; i <= 3; i++) {
			if (File.Exists(saveSlotDirectory + i + ".foxtemp")) {
				print("Deleting left over Quick-Save, " + saveSlotDirectory + i + ".foxtemp");
				File.Delete(saveSlotDirectory + i + ".foxtemp");
			}
		}
	}

	void InitializeLists() {
		localFollowerIds = new List<int>();
		localBerriesCollected = new List<bool>();
		localInventoryIds = new List<int>();
		localDialogue = new List<bool>();
		localFights = new List<bool>();
		localPartyMembers = new List<bool>();
	}
	
	/// <summary>
	/// Counts play time in every scene except the one named "Main Menu". Example: seconds at 59.99
	/// plus a 0.02 frame gives 60.01, so minutes go up by one and seconds reset to 0, dropping the
	/// 0.01 excess.
	/// </summary>
	void Update() {
		if (SceneManager.GetActiveScene().name != "Main Menu") {
			localGameSeconds += Time.deltaTime;
			if (localGameSeconds >= 60) {
				localGameMinutes += 1;
				localGameSeconds = 0;
			}
			// Same carry one level up: when minutes reach 60 they reset and hours go up by one.
			if (localGameMinutes >= 60) {
				localGameHours += 1;
				localGameMinutes = 0;
			}
		}
	}

	/// <summary>
	/// Removes the full saves Slot1.fox to Slot3.fox if the base folder exists; quick-save
	/// ".foxtemp" files are not touched here.
	/// </summary>
	void DeleteSaveFiles() {
		if (Directory.Exists(saveBaseDirectory)) {
			for (int i = 0; i < 3; i++) {
				if (File.Exists(saveSlotDirectory + (i + 1) + ".fox")) {
					print("Deleting " + saveSlotDirectory + (i + 1) + ".fox");
					File.Delete(saveSlotDirectory + (i + 1) + ".fox");
				}
			}
		}
		else {
			print("No Save Files exist!");
		}
	}

	/// <summary>
	/// Shows the autosave message through a coroutine instead of directly.
	/// </summary>
	public void AutosaveNotification() {
		StartCoroutine(SendNotification());
	}

	IEnumerator SendNotification() {
		// WaitForSeconds uses scaled time, so this wait does not finish while Time.timeScale is 0.
		yield return new WaitForSeconds(0.01f);
		ActionNotification.instance.SendNotification("Autosave complete!");
	}

	/// <summary>
	/// Creates a save file and sets it to the unitialized values that follow the fox struct
	/// </summary>
	public void SaveNewGameToSlot(string fileExtension) {
		// The existence check only logs; FileMode.Create below creates the file or truncates an
		// existing one either way.
		if (!File.Exists(saveSlotDirectory + fileExtension)) {
			print("File does not exist, creating a new Save File");
		}
		// Switching the current slot here makes later QuickSave, LevelEndSave, NextLevelName and
		// LevelEndLoad calls target the new game's slot.
		currentSlotExtension = fileExtension;
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(saveSlotDirectory + fileExtension, FileMode.Create);
		PlayerData data = new PlayerData();

		// Serialize the object into the file
		data.loadedLevelName = "Level One";	/*NOT DYNAMIC BECAUSE CUTSCENE*/
		// Times and checkpoint ID start at 0. LoadLevelData treats checkpoint 0 as a fresh file
		// and skips restoring the lists, which is why no list fields are filled here.
		data.gameSeconds = 0;
		data.gameMinutes = 0;
		data.gameHours = 0;
		data.checkPointID = 0;
		data.checkPointName = "- Tutorial Grove -";	/*NOT DYNAMIC BECAUSE CUTSCENE*/
		// The new game reaches Level One without reading this file, so the last game's clock and completion go here.
		localGameSeconds = localGameMinutes = localGameHours = 0;
		localGameComplete = false;
		bf.Serialize(file, data);
		file.Close();
		print("Saving to: " + saveSlotDirectory + fileExtension);
		print("Finished Saving!");
		// Starts the game in PrologueScene rather than the scene name written to the file.
		SceneManager.LoadScene("PrologueScene");
	}
	/// <summary>
	/// Updates the save and outputs it to an extra save file, does not
	/// affect pre-existing save instantly, allowing reload of save if quit
	/// </summary>
	public void QuickSave() {
		print("Quick Saving!");
		// Falls back to slot 1 if no slot has been chosen, matching the default set in Start.
		if (currentSlotExtension == string.Empty) {
			Debug.LogWarning("Current Slot Extension is null, saving to Slot1");
			currentSlotExtension = "1.fox";
		}
		BinaryFormatter bf = new BinaryFormatter();
		// Writing to the "temp" sibling leaves the slot's full save unchanged, so quitting without
		// another full save keeps the last one.
		FileStream file = File.Open(saveSlotDirectory + currentSlotExtension + "temp", FileMode.Create);
		PlayerData data = new PlayerData();

		// Serialize the object into the file
		data.loadedLevelName = SceneManager.GetActiveScene().name;
		// Needs an object tagged "Player" with LastCheckpointEncountered; FindGameObjectWithTag
		// returns null when none exists, and the GetComponent call then throws. Unlike SaveGame,
		// checkPointName and isGameComplete keep their defaults, and LoadQuickData reads neither.
		data.checkPointID = GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointVisited;
		data.gameSeconds = localGameSeconds;
		data.gameMinutes = localGameMinutes;
		data.gameHours = localGameHours;

		// Each Convert call clears and refills its field, and data then refers to that same list
		// object, so the lists must stay unchanged until Serialize has run.
		ConvertDialogueData();
		data.dialogueDone = localDialogue;
		ConvertFightData();
		data.fightsDone = localFights;
		ConvertPartyData();
		data.partyMembersCollected = localPartyMembers;
		ConvertInventoryData();
		data.inventoryIds = localInventoryIds;
		ConvertBerryData();
		data.berriesCollected = localBerriesCollected;
		ConvertFollowerData();
		data.followerIds = localFollowerIds;

		bf.Serialize(file, data);
		file.Close();
		print("Finished Saving!");
	}

	/// <summary>
	/// File.Delete does not throw when the file is missing, so this is harmless when no quick save
	/// exists.
	/// </summary>
	public void DeleteTempSave() {
		print("Deleting Temp Quick Save...");
		File.Delete(saveSlotDirectory + currentSlotExtension + "temp");
	}

	/// <summary>
	/// Reads the current slot's quick save; File.Open with FileMode.Open throws
	/// FileNotFoundException if no quick save was made or it was already deleted.
	/// </summary>
	public void LoadFromGameOver() {
		print("Loading from Quick Save");
		BinaryFormatter bf = new BinaryFormatter();
		// The binder limits what Deserialize may create to PlayerData and the simple types it
		// holds.
		bf.Binder = new SaveDataBinder();
		FileStream file = File.Open(saveSlotDirectory + currentSlotExtension + "temp", FileMode.Open);
		PlayerData data = (PlayerData)bf.Deserialize(file);
		file.Close();
		
		// LoadScene finishes on a later frame, so the scene objects the restore needs are found
		// inside the coroutine rather than here.
		SceneManager.LoadScene(data.loadedLevelName);
		StartCoroutine(LoadQuickData(data));
	}

	IEnumerator LoadQuickData(PlayerData loadData) {
		// The short wait lets the newly loaded scene's objects exist before they are searched for
		// by tag.
		yield return new WaitForSeconds(0.01f);
		//clear out lists
		localFollowerIds.Clear();
		localBerriesCollected.Clear();
		localInventoryIds.Clear();
		localPartyMembers.Clear();
		localFights.Clear();
		localDialogue.Clear();
		//teleport player to new position
		GameObject[] respawnPositions = GameObject.FindGameObjectsWithTag("RespawnPosition");
		GameObject playerOb = GameObject.FindGameObjectWithTag("Player");
		
		// The movement script and NavMeshAgent are turned off while the transform is moved and
		// turned on again after, so the agent does not steer the player during the jump.
		playerOb.GetComponent<NavMeshMovement>().enabled = false;
		playerOb.GetComponent<NavMeshAgent>().enabled = false;
		Transform[] partyPositions = new Transform[localFollowerIds.Count];

		// Every respawn point is checked; if several share the saved ID, the last one found
		// decides the position.
		foreach (GameObject g in respawnPositions) {
			if (g.GetComponent<RespawnID>().id == loadData.checkPointID) {
				playerOb.transform.position = g.transform.position;
				playerOb.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = loadData.checkPointID;
				// GetComponentsInChildren includes the respawn point's own Transform as well as
				// its children's, which is why LoadFollowerData places follower i at entry i + 1.
				partyPositions = g.GetComponentsInChildren<Transform>();
			}
		}
		playerOb.GetComponent<NavMeshMovement>().enabled = true;
		playerOb.GetComponent<NavMeshAgent>().enabled = true;
		//set values back to the save data
		localGameSeconds = loadData.gameSeconds;
		localGameMinutes = loadData.gameMinutes;
		localGameHours = loadData.gameHours;
		// Each saved list is assigned to its field before its Load method runs, because those
		// methods read the fields and not the PlayerData.
		localDialogue = loadData.dialogueDone;
		LoadDialogueData();
		localFights = loadData.fightsDone;
		LoadFightData();
		localPartyMembers = loadData.partyMembersCollected;
		LoadPartyData();
		localInventoryIds = loadData.inventoryIds;
		LoadInventoryData();
		localBerriesCollected = loadData.berriesCollected;
		LoadBerryData();
		localFollowerIds = loadData.followerIds;
		LoadFollowerData(partyPositions);
		print("Finished Loading!");
		// The quick save is used once: it is deleted after restoring, so the next game over needs
		// a new QuickSave first.
		DeleteTempSave();
	}

	/// <summary>
	/// Creates a save at the end of the level, saving the name of the level to load
	/// and checkpoint to spawn at.
	/// </summary>
	public void LevelEndSave(string checkName, int checkId) {
		// Writes a reduced record for the next level: scene name, time, checkpoint, party,
		// inventory and followers. The dialogue, fight and berry lists are not written, and
		// LoadNextLevelData never reads them.
		if (!File.Exists(saveSlotDirectory + currentSlotExtension)) {
			print("File does not exist, creating a new Save File");
		}
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(saveSlotDirectory + currentSlotExtension, FileMode.Create);
		PlayerData data = new PlayerData();

		// The next scene comes from levelToLoad, not from the active scene as in SaveGame.
		data.loadedLevelName = levelToLoad;
		data.gameSeconds = localGameSeconds;
		data.gameMinutes = localGameMinutes;
		data.gameHours = localGameHours;
		data.checkPointName = checkName;
		data.checkPointID = checkId;
		ConvertPartyData();
		data.partyMembersCollected = localPartyMembers;
		ConvertInventoryData();
		data.inventoryIds = localInventoryIds;
		ConvertFollowerData();
		data.followerIds = localFollowerIds;
		print("Save Complete!");
		// Serialize the object into the file
		bf.Serialize(file, data);
		file.Close();
	}

	/// <summary>
	/// Gets the next scene name to load from the save.
	/// </summary>
	/// <returns>The level name.</returns>
	public string NextLevelName() {
		// Reads only the stored scene name, without loading anything, and falls back to "Level
		// One" when the current slot has no file.
		if (File.Exists(saveSlotDirectory + currentSlotExtension)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open(saveSlotDirectory + currentSlotExtension, FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();
			return data.loadedLevelName;
		}
		else {
			Debug.LogWarning("Save File does not exist, defaulting to 'Level One' transition.");
			return "Level One";
		}
	}

	/// <summary>
	/// Loads the next scene based upon the save file
	/// </summary>
	public void LevelEndLoad() {
		// Loads the scene stored by LevelEndSave, then restores state through LoadNextLevelData;
		// with no slot file it goes to "Level One" without restoring anything.
		if (File.Exists(saveSlotDirectory + currentSlotExtension)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open(saveSlotDirectory + currentSlotExtension, FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			SceneManager.LoadScene(data.loadedLevelName);
			StartCoroutine(LoadNextLevelData(data));
			file.Close();
		}
		else {
			Debug.LogWarning("Loading first level as file does not exist");
			SceneManager.LoadScene("Level One");
		}
	}

	/// <summary>
	/// Coroutine for loading the next level, goes to the new scene and moves the player over
	/// to the starting position, keeps track of checkpoint use and sets all relevant data.
	/// </summary>
	/// <returns>The next level loading delay.</returns>
	/// <param name="loadData">Load data.</param>
	IEnumerator LoadNextLevelData(PlayerData loadData) {
		// Same short wait as the other load coroutines, so the new scene's objects can be found.
		yield return new WaitForSeconds(0.01f);
		//set values back to the save data, reset game time

		localFollowerIds.Clear();
		localBerriesCollected.Clear();
		localInventoryIds.Clear();
		localPartyMembers.Clear();
		localFights.Clear();
		localDialogue.Clear();

		localGameSeconds = loadData.gameSeconds;
		localGameMinutes = loadData.gameMinutes;
		localGameHours = loadData.gameHours;
		GameObject[] respawnPositions = GameObject.FindGameObjectsWithTag("RespawnPosition");
		GameObject playerOb = GameObject.FindGameObjectWithTag("Player");
		// The checkpoint name and ID are written to the player before the respawn search, so the
		// later SaveGame stores this checkpoint even if no respawn point matches.
		playerOb.GetComponent<LastCheckpointEncountered>().lastCheckpointName = loadData.checkPointName;
		playerOb.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = loadData.checkPointID;
		playerOb.GetComponent<NavMeshMovement>().enabled = false;
		playerOb.GetComponent<NavMeshAgent>().enabled = false;
		Transform[] partyPositions = new Transform[localFollowerIds.Count];
		
		foreach (GameObject g in respawnPositions) {
			if (g.GetComponent<RespawnID>().id == loadData.checkPointID) {
				playerOb.transform.position = g.transform.position;
				playerOb.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = loadData.checkPointID;
				partyPositions = g.GetComponentsInChildren<Transform>();
			}
		}
		playerOb.GetComponent<NavMeshMovement>().enabled = true;
		playerOb.GetComponent<NavMeshAgent>().enabled = true;
		// Only inventory, party and followers are restored; dialogue, fights and berries keep the
		// new scene's own state.
		localInventoryIds = loadData.inventoryIds;
		LoadInventoryData();
		localPartyMembers = loadData.partyMembersCollected;
		LoadPartyData();
		localFollowerIds = loadData.followerIds;
		LoadFollowerData(partyPositions);
		// The closing SaveGame rewrites the slot as a full record, picking up the new scene's name
		// and its dialogue, fight and berry lists, so the reduced level-end record does not stay
		// on disk.
		AutosaveNotification();
		print("Loading Complete!");
		SaveGame(currentSlotExtension);
	}

	/// <summary>
	/// Main function for saving the game, saves to the current slot number.
	/// Gathers all conditions in the game that are relevant to game progression and saves
	/// it in the file.
	/// </summary>
	public void SaveGame(string fileExtension) {

		// The main full save, used both by callers and at the end of LoadNextLevelData; it
		// captures every list plus the completion flag.
		if (!File.Exists(saveSlotDirectory + fileExtension)) {
			print("File does not exist, creating a new Save File");
		}
		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create truncates, so the previous contents of this slot are fully replaced.
		FileStream file = File.Open(saveSlotDirectory + fileExtension, FileMode.Create);
		PlayerData data = new PlayerData();

		// Serialize the object into the file
		data.loadedLevelName = SceneManager.GetActiveScene().name;
		data.gameSeconds = localGameSeconds;
		data.gameMinutes = localGameMinutes;
		data.gameHours = localGameHours;
		// The Player tag is looked up twice, once per checkpoint field; both lookups need the
		// tagged player and its LastCheckpointEncountered.
		data.checkPointID = GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointVisited;
		data.checkPointName = GameObject.FindGameObjectWithTag("Player").GetComponent<LastCheckpointEncountered>().lastCheckpointName;
		data.isGameComplete = localGameComplete;

		// Conversions run in the same order as in QuickSave, and each one's list is attached to
		// data right after it is filled.
		ConvertDialogueData();
		data.dialogueDone = localDialogue;
		ConvertFightData();
		data.fightsDone = localFights;
		ConvertPartyData();
		data.partyMembersCollected = localPartyMembers;
		ConvertInventoryData();
		data.inventoryIds = localInventoryIds;
		ConvertBerryData();
		data.berriesCollected = localBerriesCollected;
		ConvertFollowerData();
		data.followerIds = localFollowerIds;

		bf.Serialize(file, data);
		file.Close();
		print("Saving to: " + saveSlotDirectory + fileExtension);
		print("Scene Name: " + data.loadedLevelName);
		print("Game Time: " + data.gameHours + "h :" + data.gameMinutes + "m");
		print("Checkpoint ID: " + data.checkPointID);
		print("Checkpoint Name: " + data.checkPointName);
		print("Finished Saving!");
		
	}

	/// <summary>
	/// Stores one bool per "DialogueTrigger" object, sorted by DialogueManager.index, so the saved
	/// list is positional. Example: triggers with index 5, 2 and 9, where only 5 has played, sort
	/// to 2, 5, 9 and save [false, true, false]. Each trigger needs both DialogueManager for the
	/// sort and DialogueCheck for the flag.
	/// </summary>
	void ConvertDialogueData() {
		localDialogue.Clear();
		List<GameObject> dialogueTrigs = new List<GameObject>();
		dialogueTrigs.AddRange(GameObject.FindGameObjectsWithTag("DialogueTrigger"));
		dialogueTrigs.Sort(new sortDialogue());
		print("Converting Dialogue Data");
		foreach (GameObject trig in dialogueTrigs) {
			if (trig.GetComponent<DialogueCheck>().hasDialogueBeenPlayed) {
					localDialogue.Add(true);
			}
			else {
				localDialogue.Add(false);
			}
		}
	}

	/// <summary>
	/// Same positional scheme for "CombatTrigger" objects, sorted by fightIndex, with one bool per
	/// trigger for combatTriggered.
	/// </summary>
	void ConvertFightData() {
		localFights.Clear();
		List<GameObject> fightTriggers = new List<GameObject>();
		fightTriggers.AddRange(GameObject.FindGameObjectsWithTag("CombatTrigger"));
		fightTriggers.Sort(new sortFights());
		print("Converting Fight Data");
		foreach (GameObject trig in fightTriggers) {
			if (trig.GetComponent<EnterCombatTrigger>().combatTriggered) {
				localFights.Add(true);
			}
			else {
				localFights.Add(false);
			}
		}
	}

	/// <summary>
	/// Stores one bool per PartyDatabase member in the database's own list order, so LoadPartyData
	/// maps entry i back to member i.
	/// </summary>
	void ConvertPartyData() {
		localPartyMembers.Clear();
		print("Converting Party Data");
		foreach (Partymember p in PartyDatabase.instance.members) {
			if (p.inParty) {
				localPartyMembers.Add(true);
			}
			else {
				localPartyMembers.Add(false);
			}
		}
	}

	/// <summary>
	/// Keeps IDs of filled slots only and drops their positions. Example: slotFilled [true, false,
	/// true] with items 4 and 7 in slots 0 and 2 saves [4, 7].
	/// </summary>
	void ConvertInventoryData() {
		print("Converting Inventory Data");
		localInventoryIds.Clear();
		for (int i = 0; i < CurrentInventory.instance.slotFilled.Count; i++) {
			if (CurrentInventory.instance.slotFilled[i] == true) {
				localInventoryIds.Add(CurrentInventory.instance.currentItems[i].itemID);
			}
		}
	}

	/// <summary>
	/// A berry counts as collected when its PickupClass is disabled, so an enabled pickup saves
	/// false. Berries are sorted by sceneID to keep positions stable between save and load.
	/// </summary>
	void ConvertBerryData() {
		localBerriesCollected.Clear();
		List<GameObject> berryList = new List<GameObject>();
		berryList.AddRange(GameObject.FindGameObjectsWithTag("Berry"));
		berryList.Sort(new sortBerries());
		print("Converting Berry Data");
		foreach (GameObject berry in berryList) {
			if (berry.GetComponent<PickupClass>().enabled) {
				localBerriesCollected.Add(false);
			}
			else {
				localBerriesCollected.Add(true);
			}
		}
	}

	/// <summary>
	/// Converts the follower data into an int to save space.
	/// </summary>
	void ConvertFollowerData() {
		// Keeps the followerId of each "Follower" object whose OverworldPartyMovement is enabled.
		// The list follows FindGameObjectsWithTag order and is not sorted; on load, entry i is
		// placed at respawn child i + 1.
		localFollowerIds.Clear();
		List<GameObject> overworldFollowers = new List<GameObject>();
		overworldFollowers.AddRange(GameObject.FindGameObjectsWithTag("Follower"));
		print("Converting Follower Data");
		foreach (GameObject follower in overworldFollowers) {
			if (follower.GetComponent<OverworldPartyMovement>().enabled) {
				localFollowerIds.Add(follower.GetComponent<OverworldPartyMovement>().followerId);
			}
		}
	}


	/// <summary>
	/// Loads all relevant save data and converts it from a condition to found prefab
	/// </summary>
	public void LoadGame(string fileExtension) {
		// Loading a slot also makes it the current slot for the saves that follow.
		print("Loading From: " + saveSlotDirectory + fileExtension);
		currentSlotExtension = fileExtension;
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new SaveDataBinder();
		using FileStream file = File.Open(saveSlotDirectory + fileExtension, FileMode.Open);
		// Deserialize goes through SaveDataBinder and throws if the file holds any type the binder
		// rejects.
		PlayerData data = (PlayerData)bf.Deserialize(file);

		SceneManager.LoadScene(data.loadedLevelName);
		// The coroutine survives the scene change because this object is kept with
		// DontDestroyOnLoad.
		StartCoroutine(LoadLevelData(data));

		print("Loaded Scene Name: " + data.loadedLevelName);
		print("Loaded Game Time: " + data.gameMinutes);
		print("Loaded CheckpointID: " + data.checkPointID);
		print("Loaded Checkpoint Name: " + data.checkPointName);
		file.Close();
	}
	
	IEnumerator LoadLevelData(PlayerData loadData) {
		// The short wait lets the loaded scene's triggers, berries and respawn points be found.
		yield return new WaitForSeconds(0.01f);
		//clear out the lists
		localFollowerIds.Clear();
		localBerriesCollected.Clear();
		localInventoryIds.Clear();
		localPartyMembers.Clear();
		localFights.Clear();
		localDialogue.Clear();
		localGameSeconds = loadData.gameSeconds;
		localGameMinutes = loadData.gameMinutes;
		localGameHours = loadData.gameHours;
		// Restored before the checkpoint test below, so even a fresh file sets the completion
		// flag.
		localGameComplete = loadData.isGameComplete;
		GameObject[] respawnPositions = GameObject.FindGameObjectsWithTag("RespawnPosition");
		GameObject playerOb = GameObject.FindGameObjectWithTag("Player");
		playerOb.GetComponent<NavMeshMovement>().enabled = false;
		playerOb.GetComponent<NavMeshAgent>().enabled = false;
		Transform[] partyPositions = new Transform[localFollowerIds.Count];
		
		foreach (GameObject g in respawnPositions) {
			if (g.GetComponent<RespawnID>().id == loadData.checkPointID) {
				playerOb.transform.position = g.transform.position;
				//aligns player with respawn point orientation
				playerOb.transform.rotation = g.transform.rotation;
				playerOb.GetComponent<LastCheckpointEncountered>().lastCheckpointVisited = loadData.checkPointID;
				partyPositions = g.GetComponentsInChildren<Transform>();
			}
		}
		playerOb.GetComponent<NavMeshMovement>().enabled = true;
		playerOb.GetComponent<NavMeshAgent>().enabled = true;
		//if the checkpoint ID = 0, don't load in any relevant data as it's fresh game
		
		if (loadData.checkPointID != 0) {			
			// Only this load path restores all six lists; followers come first because they use
			// partyPositions from the respawn search above.
			localFollowerIds = loadData.followerIds;
			LoadFollowerData(partyPositions);
			localDialogue = loadData.dialogueDone;
			LoadDialogueData();
			localFights = loadData.fightsDone;
			LoadFightData();
			localPartyMembers = loadData.partyMembersCollected;
			LoadPartyData();
			localInventoryIds = loadData.inventoryIds;
			LoadInventoryData();
			localBerriesCollected = loadData.berriesCollected;
			LoadBerryData();
		}
		else {
			// For checkpoint 0 the scene keeps the trigger, berry, party and inventory state it
			// was built with.
			print("Skipped loading level data because of fresh save file.");
		}

		
		print("Finished Loading!");
	}

	/// <summary>
	/// For each saved ID from 0 to 8 it spawns the matching prefab from Resources
	/// "OverworldPartyAnimals" at _partyPositions[i + 1], facing the player's rotation, and adds it
	/// to the player's OverworldFollowers list; other IDs are skipped. Example: followers [2, 0]
	/// put the hawk at entry 1 and the wolf cub at entry 2. _partyPositions therefore needs at
	/// least one more entry than there are followers.
	/// </summary>
	void LoadFollowerData(Transform[] _partyPositions) {
		print("Loading Follower Data");
		// 0 = wolf, 1 = grey wolf, 2 = hawk
		for (int i = 0; i < localFollowerIds.Count; i++) {
			//Wolf
			if (localFollowerIds[i] == 0) {
				// Unity names the spawned copy with a "(Clone)" suffix, so the GameObject.Find
				// below matches the copy already placed in the scene, not the one just made.
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldWolfCub", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				//if in tutorial replace hologram with new follower
				if (GameObject.Find("OverworldWolfCub")) {
					GameObject oldFollower = GameObject.Find("OverworldWolfCub");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
						// Only in "Level One" is the spawned wolf cub also given to the "Final
						// Cutscene" object's AnimalCutSceneMovement as its pup.
						if (SceneManager.GetActiveScene().name == "Level One") {
							print("Replaced wolf pup in taken cutscene");
							GameObject.Find("Final Cutscene").GetComponent<AnimalCutSceneMovement>().pup = newFollower;
						}
					}
				}
			}
			//Grey Wolf
			if (localFollowerIds[i] == 1) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldGreyWolf", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldGreyWolf")) {
					GameObject oldFollower = GameObject.Find("OverworldGreyWolf");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Hawk
			if (localFollowerIds[i] == 2) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldHawk", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldHawk")) {
					GameObject oldFollower = GameObject.Find("OverworldHawk");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Badger
			if (localFollowerIds[i] == 3) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldBadger", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldBadger")) {
					GameObject oldFollower = GameObject.Find("OverworldBadger");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Owl
			if (localFollowerIds[i] == 4) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldOwl", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldOwl")) {
					GameObject oldFollower = GameObject.Find("OverworldOwl");
					// The owl branch alone calls ForOwlTurnOffPlease on the scene copy before
					// moving its dialogue point.
					oldFollower.GetComponent<OverworldPartyMovement>().ForOwlTurnOffPlease();
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Viper
			if (localFollowerIds[i] == 5) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldViper", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldViper")) {
					GameObject oldFollower = GameObject.Find("OverworldViper");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Mole
			if (localFollowerIds[i] == 6) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldMole", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldMole")) {
					GameObject oldFollower = GameObject.Find("OverworldMole");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Hedgehog
			if (localFollowerIds[i] == 7) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldHedgehog", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldHedgehog")) {
					GameObject oldFollower = GameObject.Find("OverworldHedgehog");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
			//Roe
			if (localFollowerIds[i] == 8) {
				GameObject newFollower = Instantiate(Resources.Load("OverworldPartyAnimals/OverworldRoe", typeof(GameObject)), _partyPositions[i + 1].position, GameObject.FindGameObjectWithTag("Player").transform.rotation) as GameObject;
				GameObject.FindGameObjectWithTag("Player").GetComponent<OverworldFollowers>().followers.Add(newFollower);
				if (GameObject.Find("OverworldRoe")) {
					GameObject oldFollower = GameObject.Find("OverworldRoe");
					oldFollower.GetComponent<ReplaceInDialogue>().ReplaceWith(newFollower.GetComponentInChildren<SpeechPoint>().transform);
					//if cutscene not already played then play, else delete Hologram
					if (oldFollower.GetComponent<OverworldPartyMovement>().markedForTesting) {
						oldFollower.SetActive(false);
					}
				}
			}
		}
		// Runs even with no followers: the camera is turned to the player's rotation, which
		// LoadLevelData has just copied from the respawn point, and SetRotation is then called.
		FindObjectOfType<CameraMovement>().transform.rotation = GameObject.FindGameObjectWithTag("Player").transform.rotation;
		FindObjectOfType<CameraMovement>().SetRotation();
	}

	/// <summary>
	/// Uses the same tag and sort as ConvertDialogueData so entry i lands on the same trigger. The
	/// loop runs over the scene's triggers, so the saved list must have at least that many entries;
	/// played triggers also get DialogueLoaded.
	/// </summary>
	void LoadDialogueData() {
		print("Loading Dialogue Data");
		List<GameObject> dialogueTrigs = new List<GameObject>();
		dialogueTrigs.AddRange(GameObject.FindGameObjectsWithTag("DialogueTrigger"));
		dialogueTrigs.Sort(new sortDialogue());
		for (int i = 0; i < dialogueTrigs.Count; i++) {
			if (localDialogue[i] != true) {
				dialogueTrigs[i].GetComponent<DialogueCheck>().hasDialogueBeenPlayed = false;
			}
			else {
				print("triggered: " + dialogueTrigs[i].name);
				dialogueTrigs[i].GetComponent<DialogueCheck>().hasDialogueBeenPlayed = true;
				dialogueTrigs[i].GetComponent<DialogueCheck>().DialogueLoaded();
			}
		}
	}

	/// <summary>
	/// Mirrors ConvertFightData: same tag, same fightIndex sort, and one saved bool per trigger
	/// copied into combatTriggered.
	/// </summary>
	void LoadFightData() {
		print("Loading Dialogue Data");		
		List<GameObject> fightTriggers = new List<GameObject>();
		fightTriggers.AddRange(GameObject.FindGameObjectsWithTag("CombatTrigger"));
		fightTriggers.Sort(new sortFights());
		for (int i = 0; i < fightTriggers.Count; i++) {
			if (localFights[i] != true) {
				fightTriggers[i].GetComponent<EnterCombatTrigger>().combatTriggered = false;
			}
			else {
				fightTriggers[i].GetComponent<EnterCombatTrigger>().combatTriggered = true;
			}
		}
	}

	/// <summary>
	/// Runs over the saved list, so database members beyond its length keep their current inParty
	/// value.
	/// </summary>
	void LoadPartyData() {
		print("Loading Party Data");
		//Set party members active
		for (int i = 0; i < localPartyMembers.Count; i++) {
			if (localPartyMembers[i]) {
				PartyDatabase.instance.members[i].inParty = true;
			}
			else {
				PartyDatabase.instance.members[i].inParty = false;
			}
		}
	}

	/// <summary>
	/// Adds each saved ID in saved order through LoadItemToInventory; nothing here empties the
	/// inventory first.
	/// </summary>
	void LoadInventoryData() {
		print("Loading Inventory Data");
		for (int i = 0; i < localInventoryIds.Count; i++) {
			CurrentInventory.instance.LoadItemToInventory(localInventoryIds[i]);
		}
	}

	/// <summary>
	/// Runs over the saved list length and switches the PickupClass and the first MeshRenderer
	/// found on the berry or its children together, so a collected berry is neither pickable nor
	/// visible.
	/// </summary>
	void LoadBerryData() {
		print("Loading Berry Data");
		List<GameObject> berryList = new List<GameObject>();
		berryList.AddRange(GameObject.FindGameObjectsWithTag("Berry"));
		berryList.Sort(new sortBerries());
		for (int i = 0; i < localBerriesCollected.Count; i++) {
			if (localBerriesCollected[i] != true) {
				berryList[i].GetComponent<PickupClass>().enabled = true;
				berryList[i].GetComponentInChildren<MeshRenderer>().enabled = true;
			}
			else {
				berryList[i].GetComponent<PickupClass>().enabled = false;
				berryList[i].GetComponentInChildren<MeshRenderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Orders fight triggers by ascending fightIndex. List.Sort is not stable, so triggers sharing
	/// an index can swap places and their saved flags with them.
	/// </summary>
	class sortFights : IComparer<GameObject> {
		public int Compare(GameObject _obA, GameObject _obB) {
			int lhs = _obA.GetComponent<EnterCombatTrigger>().fightIndex;
			int rhs = _obB.GetComponent<EnterCombatTrigger>().fightIndex;
			return lhs.CompareTo(rhs);
		}
	}

	/// <summary>
	/// Orders dialogue triggers by DialogueManager.index; unique indexes keep saved positions
	/// matched to the same triggers.
	/// </summary>
	class sortDialogue : IComparer<GameObject> {
		public int Compare(GameObject _obA, GameObject _obB) {
			int lhs = _obA.GetComponent<DialogueManager>().index;
			int rhs = _obB.GetComponent<DialogueManager>().index;
			return lhs.CompareTo(rhs);
		}
	}

	/// <summary>
	/// Orders berries by PickupClass.sceneID, with the same need for unique values.
	/// </summary>
	class sortBerries : IComparer<GameObject> {
		public int Compare(GameObject _obA, GameObject _obB) {
			int lhs = _obA.GetComponent<PickupClass>().sceneID;
			int rhs = _obB.GetComponent<PickupClass>().sceneID;
			return lhs.CompareTo(rhs);
		}
	}

	//Only lets the save data and plain values through when reading a save file
	public class SaveDataBinder : SerializationBinder {
		/// <summary>
		/// Resolves the named type and throws SerializationException when it cannot be found or is
		/// not allowed, so Deserialize stops rather than building any other type.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type != null && IsAllowed(type)) {
				return type;
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}

		/// <summary>
		/// Checks recursively. Example: List&lt;bool&gt; passes through the List&lt;&gt; branch to
		/// bool, which is primitive; List&lt;string&gt;[] goes array, then list, then string;
		/// Dictionary&lt;int, int&gt; returns false. BinaryFormatter stores a List&lt;T&gt; with an
		/// inner T[] of its items, which the array branch admits.
		/// </summary>
		static bool IsAllowed(Type type) {
			if (type == typeof(PlayerData) || type == typeof(string) || type.IsPrimitive) {
				return true;
			}
			if (type.IsArray) {
				return IsAllowed(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				return IsAllowed(type.GetGenericArguments()[0]);
			}
			return false;
		}
	}


}
