using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The objects a level scene holds, as the scene holds them: names, tags, inspector values and the
/// prefabs the scripts load. Each builder makes one part; Level() makes the usual set. Scripts that
/// read their inspector values in Awake are built on an inactive object and then woken.
/// </summary>
public static class World
{
    public static readonly string[] Animals = { "Fox", "Wolf", "Hawk", "Badger", "Owl", "Viper", "Mole", "Hedgehog", "Roe" };
    public static readonly string[] Followers = { "OverworldWolfCub", "OverworldGreyWolf", "OverworldHawk", "OverworldBadger",
        "OverworldOwl", "OverworldViper", "OverworldMole", "OverworldHedgehog", "OverworldRoe" };
    public static readonly string[] Abilities = { "Stealth", "Alpha Howl", "Deadly Swoop", "Burrow", "Clear Mind", "Poison", "Tunnel", "Quill Shield", "Shrill Bark" };

    /// <summary>An object at local position at (under parent if given).</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", Vector3 at = default)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localRotation = Quaternion.identity;
        }
        go.transform.localPosition = at;
        go.SetActive(active);
        return go;
    }

    /// <summary>A trigger box of that size on go.</summary>
    public static void Trigger(GameObject go, float size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = true;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    /// <summary>Makes go a UI button whose click calls action, as its On Click list would.</summary>
    public static Button Button(GameObject go, Action action)
    {
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (action != null) button.onClick.AddListener(() => action());
        return button;
    }

    /// <summary>Clicks the active button of that name.</summary>
    public static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    /// <summary>Builds the scene's objects whenever that scene loads, as the engine would.</summary>
    public static void OnLoad(string scene, Action build) =>
        SceneManager.sceneLoaded += (s, mode) => { if (s.name == scene) build(); };

    /// <summary>The Main Menu's SaveManager, which keeps itself across scene loads.</summary>
    public static SaveManager SaveManager() => Add<SaveManager>("SaveManager");

    /// <summary>A level's usual objects: database, player, camera, music, notices and the pause menu.</summary>
    public static PauseMenu Level(Vector3 playerAt)
    {
        Database();
        Player(playerAt);
        Camera();
        Music();
        Notices();
        return PauseMenu();
    }

    /// <summary>
    /// "Party & Inventory Database": member i is Animals[i] with health 10 + i, attack 3, defence 2,
    /// focus 3, speed 9 - i (only the fox in the party); items, an empty inventory, abilities.
    /// </summary>
    public static GameObject Database()
    {
        GameObject db = Obj("Party & Inventory Database", active: false);
        PartyDatabase party = db.AddComponent<PartyDatabase>();
        for (int i = 0; i < Animals.Length; i++)
            party.members.Add(new Partymember(Animals[i], i, 10 + i, 3, 2, 3, 9 - i, i == 0, (Partymember.AnimalType)(i % 3)));
        db.AddComponent<ItemDatabase>();
        CurrentInventory inventory = db.AddComponent<CurrentInventory>();
        inventory.berrySprites = new Sprite[5];
        for (int i = 0; i < 5; i++) inventory.berrySprites[i] = new Sprite { name = "Berry" + i };
        AbilityManager abilities = db.AddComponent<AbilityManager>();
        abilities.abilityDescriptions = Array.ConvertAll(Abilities, a => new TextAsset { text = a + " description" });
        db.AddComponent<PartyManager>();
        db.AddComponent<InventoryManager>();
        db.SetActive(true);
        return db;
    }

    /// <summary>The fox: tagged and named Player, child 0 its model, with the camera's tracking point and the Rigidbody that makes its triggers fire.</summary>
    public static GameObject Player(Vector3 at)
    {
        GameObject player = Obj("Player", tag: "Player", at: at);
        Obj("FoxModel", player).AddComponent<Animator>();
        Obj("CameraTrackingPoint", player);
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<NavMeshMovement>().layerMask = 1 << Ground;
        player.AddComponent<LastCheckpointEncountered>();
        player.AddComponent<OverworldFollowers>();
        return player;
    }

    public const int Ground = 8;

    /// <summary>The camera rig: CameraMovement, its camera (tagged MainCamera) 10 back and looking down 30 degrees.</summary>
    public static CameraMovement Camera()
    {
        GameObject rig = Obj("CameraHolder");
        rig.transform.rotation = Quaternion.Euler(30, 0, 0);
        Obj("Main Camera", rig, tag: "MainCamera", at: new Vector3(0, 0, -10)).AddComponent<Camera>();
        CameraMovement movement = rig.AddComponent<CameraMovement>();
        movement.scrollSpeed = 10;
        return movement;
    }

    /// <summary>The same "MusicManager" the Main Menu scene holds.</summary>
    public static MusicManager Music() => MainMenuScene.Music();

    /// <summary>The HUD's ActionNotification text and PartyNotification panel.</summary>
    public static void Notices()
    {
        GameObject hud = Obj("HUD");
        Obj("ActionNotification", hud).AddComponent<Text>().gameObject.AddComponent<ActionNotification>();
        GameObject party = Obj("PartyNotification", hud, active: false);
        party.AddComponent<Animator>();
        party.AddComponent<Image>();
        Add<Text>("Text", party);
        party.AddComponent<PartyNotification>();
        party.SetActive(true);
    }

    /// <summary>
    /// "PauseMenu" with ToggleStatsScreen: child 0 the pause panel (items 0-3), child 1 the settings
    /// panel, then the rest panel (child 0 its location text; Save and Continue buttons), the save
    /// panel with three slots, the save notice and the combat panel; the "UI Button Canvas" with the
    /// guide; and the stats screen.
    /// </summary>
    public static PauseMenu PauseMenu()
    {
        GameObject root = Obj("PauseMenu");
        PauseMenu menu = root.AddComponent<PauseMenu>();
        menu.MainMenuName = "Main Menu";
        GameObject pausePanel = Obj("PausePanel", root, false);
        string[] items = { "Continue", "Settings", "Main Menu", "Quit" };
        for (int i = 0; i < items.Length; i++)
        {
            PauseMenuItems item = Obj(items[i], pausePanel).AddComponent<PauseMenuItems>();
            item.pauseMenuIndex = i;
            Button(item.gameObject, item.OnClick);
        }
        Obj("SettingsPanel", root, false).AddComponent<ApplyChanges>();

        menu.restPanel = Obj("RestPanel", root, false);
        Add<Text>("Location", menu.restPanel);
        menu.savePanel = SavePanel(root);
        SaveToSlotMenu toSlots = Obj("Save Game", menu.restPanel).AddComponent<SaveToSlotMenu>();
        toSlots.saveFiles = menu.savePanel.GetComponent<PreviewSaveFiles>();
        Button(toSlots.gameObject, toSlots.OpenSaveSlotMenu);
        ContinueWithoutSaving resume = Obj("Continue Without Saving", menu.restPanel).AddComponent<ContinueWithoutSaving>();
        resume.saveMenu = menu.restPanel;
        Button(resume.gameObject, resume.Resume);

        menu.saveSuccessfulText = Obj("SaveSuccessful", root, false);
        menu.saveSuccessfulText.AddComponent<Text>().text = "Game Saved!";
        menu.saveSuccessfulText.AddComponent<SaveNotification>();
        menu.enterCombatPanel = Obj("EnterCombatPanel", root, false);

        GameObject stats = StatsScreen();
        root.AddComponent<ToggleStatsScreen>().screenScript = stats.GetComponent<UpdateStatsScreen>();
        GameObject canvas = Obj("UI Button Canvas");
        ButtonManager buttons = canvas.AddComponent<ButtonManager>();
        buttons.statsScreen = stats;
        buttons.buttons = new[] { Button(Obj("InventoryButton", canvas), buttons.OpenInventory).gameObject, Button(Obj("GuideButton", canvas), buttons.OpenGuide).gameObject };
        buttons.guide = Obj("Guide", canvas, false);
        GuideButtons pages = buttons.guide.AddComponent<GuideButtons>();
        pages.guideButtons = new GameObject[9];
        for (int i = 0; i < 9; i++) pages.guideButtons[i] = Obj("Page" + i, buttons.guide);
        Button(Obj("CloseGuide", buttons.guide), buttons.CloseGuide);
        menu.guideCanvas = canvas;
        return menu;
    }

    /// <summary>
    /// The save panel: PreviewSaveFiles over its first three children, the slots (child 0 the
    /// label, child 1 the play time, children 2-12 the preview marks), then delete and back.
    /// </summary>
    static GameObject SavePanel(GameObject root)
    {
        GameObject panel = Obj("SavePanel", root, false);
        PreviewSaveFiles preview = panel.AddComponent<PreviewSaveFiles>();
        preview.saveTo = true;
        preview.slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = preview.slots[i] = Obj("SaveSlot" + (i + 1), panel);
            Add<Text>("Label", slot).text = "Save Slot " + (i + 1);
            Add<Text>("PlayTime", slot);
            for (int mark = 2; mark < 13; mark++) Add<Image>("Preview" + mark, slot, false);
            slot.AddComponent<DeleteSave>().fileNumber = i + 1;
            SaveGameToSlot save = slot.AddComponent<SaveGameToSlot>();
            save.slotExtension = (i + 1) + ".fox";
            Button(slot, save.SaveGame).onClick.AddListener(slot.GetComponent<DeleteSave>().DeleteThis);
        }
        DeleteFileMode mode = Obj("Delete", panel).AddComponent<DeleteFileMode>();
        mode.saveButtons = preview.slots;
        mode.originalStrings = new string[3];
        Button(mode.gameObject, mode.DeleteAFile);
        foreach (GameObject slot in preview.slots) slot.GetComponent<DeleteSave>().deleteScript = mode;
        CloseSaveMenu back = Obj("Back", panel).AddComponent<CloseSaveMenu>();
        back.mode = mode;
        back.slots = preview.slots;
        Button(back.gameObject, back.BackToRestMenu);
        return panel;
    }

    /// <summary>
    /// "StatsMenu" (hidden): UpdateStatsScreen and StatsBanner, the nine party icons at y 450 and the
    /// inventory's twelve slots (CurrentInventory.inventoryUI) from (600, 300), both 60 px apart
    /// with 50 px square colliders in screen pixels.
    /// </summary>
    public static GameObject StatsScreen()
    {
        GameObject stats = Obj("StatsMenu", active: false);
        UpdateStatsScreen screen = stats.AddComponent<UpdateStatsScreen>();
        StatsBanner banner = stats.AddComponent<StatsBanner>();
        banner.textValues = new Text[6];
        for (int i = 0; i < 6; i++) banner.textValues[i] = Add<Text>("Stat" + i, stats);
        banner.portraitIcon = Add<Image>("Portrait", stats);
        screen.abilityPanel = Obj("AbilityPanel", stats);
        banner.abilityDescText = Add<Text>("Text", screen.abilityPanel);
        screen.itemDescriptionPanel = Obj("ItemDescription", stats, false);
        Add<Text>("Text", screen.itemDescriptionPanel);
        screen.useItemPanel = Obj("UseItemPanel", stats, false);
        Button(Obj("UseButton", screen.useItemPanel), null);
        screen.selectedItemSprite = Add<Image>("SelectedItem", stats, false).gameObject;
        screen.highLightedSlotSprite = Obj("HighlightedSlot", stats, false);
        for (int i = 0; i < Animals.Length; i++) UiSquare(Obj(Animals[i] + "Icon", stats, at: new Vector3(100 + 60 * i, 450))).AddComponent<HoverIcon>().id = i;
        GameObject inventory = Obj("Inventory", stats);
        for (int i = 0; i < 12; i++)
        {
            GameObject slot = UiSquare(Obj("Slot" + i, inventory, at: new Vector3(600 + 60 * (i % 4), 300 - 60 * (i / 4))));
            slot.AddComponent<InventorySlot>().slotId = i;
            slot.AddComponent<HoverItem>();
        }
        CurrentInventory current = UnityEngine.Object.FindObjectOfType<CurrentInventory>();
        if (current != null) current.inventoryUI = inventory;
        return stats;
    }

    /// <summary>A UI image with a 50 px square collider in screen pixels.</summary>
    public static GameObject UiSquare(GameObject go)
    {
        go.AddComponent<Image>();
        go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-25, -25), new Vector2(25, -25), new Vector2(25, 25), new Vector2(-25, 25) };
        return go;
    }

    /// <summary>A rest point: a trigger box 4 wide with OpenSavePostMenu and its "Press E" prompt.</summary>
    public static OpenSavePostMenu RestPoint(PauseMenu menu, int id, string name, Vector3 at)
    {
        GameObject rest = Obj("RestPoint" + id, at: at);
        Trigger(rest, 4);
        rest.AddComponent<AudioSource>();
        OpenSavePostMenu point = rest.AddComponent<OpenSavePostMenu>();
        point.checkPointId = id;
        point.checkPointName = name;
        point.saveNotication = Obj("RestPrompt", rest, false);
        point.restingPanel = menu.restPanel;
        point.menuLocationText = menu.restPanel.transform.GetChild(0).GetComponent<Text>();
        return point;
    }

    /// <summary>A RespawnPosition for checkpoint id, its children the followers' places 1 apart behind it.</summary>
    public static GameObject RespawnPoint(int id, Vector3 at, int places = 3)
    {
        GameObject point = Obj("Respawn" + id, tag: "RespawnPosition", at: at);
        point.AddComponent<RespawnID>().id = id;
        for (int i = 1; i <= places; i++) Obj("Place" + i, point, at: new Vector3(0, 0, -i));
        return point;
    }

    /// <summary>An overworld animal tagged Follower (model, speech point); as a prefab it is what LoadFollowerData loads.</summary>
    public static GameObject Follower(int id, bool prefab = false)
    {
        GameObject animal = prefab ? Host.Prefab(Followers[id]) : Obj(Followers[id]);
        animal.tag = "Follower";
        Obj("Model", animal).AddComponent<Animator>();
        Obj("SpeechPoint", animal).AddComponent<SpeechPoint>().loadString = Followers[id].Substring(9);
        animal.AddComponent<AudioSource>();
        animal.AddComponent<AnimalAudio>();
        animal.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        animal.AddComponent<OverworldPartyMovement>().followerId = id;
        animal.AddComponent<ReplaceInDialogue>();
        return animal;
    }

    /// <summary>Registers the nine Resources/OverworldPartyAnimals prefabs.</summary>
    public static void FollowerPrefabs()
    {
        for (int i = 0; i < Followers.Length; i++) Host.RegisterResource("OverworldPartyAnimals/" + Followers[i], Follower(i, true));
    }

    /// <summary>A dialogue trigger whose played state the save keeps (DialogueManager index, DialogueCheck).</summary>
    public static DialogueCheck DialogueTrigger(int index)
    {
        GameObject trigger = Obj("Dialogue" + index, tag: "DialogueTrigger");
        trigger.AddComponent<DialogueManager>().index = index;
        return trigger.AddComponent<DialogueCheck>();
    }

    /// <summary>A fight's trigger, not yet wired to a CombatManager.</summary>
    public static EnterCombatTrigger CombatTrigger(int fightIndex, Vector3 at)
    {
        GameObject trigger = Obj("Fight" + fightIndex, tag: "CombatTrigger", at: at);
        Trigger(trigger, 1);
        EnterCombatTrigger enter = trigger.AddComponent<EnterCombatTrigger>();
        enter.fightIndex = fightIndex;
        return enter;
    }

    /// <summary>A bush (SearchBush, trigger 3 wide) holding a berry tagged Berry (PickupClass, mesh, prompt canvas).</summary>
    public static PickupClass Berry(int sceneId, int itemId, Vector3 at)
    {
        GameObject bush = Obj("Bush" + sceneId, at: at);
        Trigger(bush, 3);
        bush.AddComponent<Animator>();
        bush.AddComponent<AudioSource>();
        bush.AddComponent<PlaySoundEffectOnEvent>();
        bush.AddComponent<SearchBush>().searchWarning = Obj("SearchPrompt", bush, false);
        GameObject berry = Obj("Berry" + sceneId, bush, tag: "Berry");
        Obj("Mesh", berry).AddComponent<MeshRenderer>();
        PickupClass pickup = berry.AddComponent<PickupClass>();
        pickup.parentBush = bush;
        pickup.pickupUI = Add<Canvas>("PickupPrompt", berry);
        pickup.pickupID = itemId;
        pickup.sceneID = sceneId;
        return pickup;
    }
}
