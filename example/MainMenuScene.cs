/*
 * Builds the main menu scene in code by creating each object, adding the game's components and
 * filling the fields and button listeners the scene would hold. Build is the entry point and calls
 * the helpers in order. Panel creates an inactive object, so the load screen, the pointer and
 * every menu panel start hidden. Child adds a named child carrying one component, and the two
 * panel builders use it to nest buttons, texts, sliders and toggles. The load screen is created
 * before either slot panel because both panels receive the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main Menu scene as the engine would load it: the game's own classes with the inspector
/// values and wiring that the scene holds. The camera looks along +z from (0, 0, -10), so with the
/// stand-in's projection on a 1024 x 576 screen the menu items sit at x 512 and y 438 (new game),
/// 338 (load), 238 (settings) and 138 (quit).
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// The camera, the managers and the music come first, then the menu, its four items and the
    /// three panels that the menu's fields point to.
    /// </summary>
    public static void Build()
    {
        // The camera sits at z -10 and looks along +z, so the menu items at z 0 are 10 units in
        // front of it.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        // These two objects are only created here; nothing in this method reads their components.
        new GameObject("LoadSettings").AddComponent<LoadSettings>();
        new GameObject("SaveManager").AddComponent<SaveManager>();
        // The returned MusicManager is not kept, because the object it sits on already stays in
        // the scene.
        Music();
        BuildMenuMusic();

        // There is one load screen, which the three new-game slots and the three load slots all
        // reference.
        GameObject loadScreen = Panel("LoadScreen", null);
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.pointer = Panel("Pointer", null);
        menu.menuButtons = new GameObject("MenuButtons");
        string[] items = { "New Game", "Load Game", "Settings", "Quit" };
        // The index of an item in this array is both its height step and its mainMenuIndex.
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = new GameObject(items[i]);
            item.tag = "CombatMenuItem";
            item.transform.parent = menu.menuButtons.transform;
            // The height is 3 - 2i, which gives y 3, 1, -1 and -3 from New Game down to Quit, two
            // units apart.
            item.transform.position = new Vector3(0, 3 - 2 * i, 0);
            // A collider 1.5 high on items 2 apart leaves a gap of 0.5 between neighbouring boxes,
            // so no two items overlap.
            item.AddComponent<BoxCollider>().size = new Vector3(4, 1.5f, 1);
            // The index is 0 for New Game, 1 for Load Game, 2 for Settings and 3 for Quit,
            // matching the items array.
            item.AddComponent<MainMenuItems>().mainMenuIndex = i;
        }

        // The panels are root objects and not children of MainMenu, so the menu reaches them only
        // through these fields.
        menu.newGamePanel = SlotPanel("NewGamePanel", true, loadScreen, menu);
        menu.loadPanel = SlotPanel("LoadPanel", false, loadScreen, menu);
        menu.settingsPanel = SettingsPanel();
    }

    /// <summary>"MusicManager" with its four playing sources, as the menu and the levels hold it.</summary>
    public static MusicManager Music()
    {
        GameObject manager = new GameObject("MusicManager");
        GameObject[] sources = new GameObject[4];
        string[] names = { "LevelMusic", "BattleMusic", "BattleMusic2", "BadgerPosseTheme" };
        // The order of names fixes the order of the field assignments below: sources[0] is level
        // music and sources[3] is the badger theme.
        for (int i = 0; i < 4; i++)
        {
            sources[i] = new GameObject(names[i]);
            sources[i].transform.parent = manager.transform;
            // Every source is started at once, so later code only changes volumes and never starts
            // playback.
            sources[i].AddComponent<AudioSource>().Play();
        }
        MusicManager music = manager.AddComponent<MusicManager>();
        music.levelMusic = sources[0];
        music.battleMusic = sources[1];
        music.battleMusic2 = sources[2];
        music.badgerPosseTheme = sources[3];
        // MusicManager.Start silences the others; the badger theme waits, silent, for its zone.
        sources[3].GetComponent<AudioSource>().volume = 0;
        // The same step of 0.005 is given to the menu music's AudioFade.
        music.volumeIncrease = 0.005f;
        return music;
    }

    static void BuildMenuMusic()
    {
        GameObject menuMusic = new GameObject("MenuMusic");
        // The menu music plays at half volume from the moment it is built.
        AudioSource source = menuMusic.AddComponent<AudioSource>();
        source.volume = 0.5f;
        source.Play();
        menuMusic.AddComponent<MenuMusic>();
        menuMusic.AddComponent<AudioFade>().volumeIncrease = 0.005f;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = new GameObject(name);
        // A null parent leaves the object at the root of the scene.
        if (parent != null) panel.transform.parent = parent.transform;
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Only the new child is named and parented; the child itself stays active, so it shows
    /// whenever its parent does.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    /// <summary>
    /// A save panel: its first three children are the slot buttons; each slot's children are its
    /// label, its play time and eleven preview marks (portraits, checkpoint, completion).
    /// </summary>
    static GameObject SlotPanel(string name, bool newGame, GameObject loadScreen, MainMenu menu)
    {
        // The slot panel starts inactive like every panel from Panel.
        GameObject panel = Panel(name, null);
        PreviewSaveFiles preview = panel.AddComponent<PreviewSaveFiles>();
        preview.saveTo = newGame;
        // Three entries, filled by the loop, one for each slot.
        preview.slots = new GameObject[3];
        string prefix = newGame ? "NewGameSlot" : "LoadSlot";
        for (int i = 0; i < 3; i++)
        {
            // Slot names run 1 to 3, for example NewGameSlot1 or LoadSlot3, while the array index
            // runs 0 to 2.
            Button button = Child<Button>(panel, prefix + (i + 1));
            GameObject slot = button.gameObject;
            preview.slots[i] = slot;
            Child<Text>(slot, "Label").text = "Save Slot " + (i + 1);
            Child<Text>(slot, "PlayTime");
            // Marks are numbered 2 through 12, which makes eleven images named Preview2 to
            // Preview12, and all of them start hidden.
            for (int mark = 2; mark < 13; mark++) Child<Image>(slot, "Preview" + mark).gameObject.SetActive(false);
            DeleteSave delete = slot.AddComponent<DeleteSave>();
            // The number is one-based, so slot index 0 gets file 1, the same file as its "1.fox"
            // extension.
            delete.fileNumber = i + 1;
            if (newGame)
            {
                SaveNewGame save = slot.AddComponent<SaveNewGame>();
                save.fileExtension = (i + 1) + ".fox";
                save.loadScreen = loadScreen;
                // A new-game slot also gets a DeleteSave, but its click only calls NewGame.
                button.onClick.AddListener(save.NewGame);
            }
            else
            {
                LoadGame load = slot.AddComponent<LoadGame>();
                load.slotExtension = (i + 1) + ".fox";
                load.loadScreen = loadScreen;
                // A load slot's click calls LoadFile and then DeleteThis, in the order the
                // listeners were added.
                button.onClick.AddListener(load.LoadFile);
                button.onClick.AddListener(delete.DeleteThis);
            }
        }
        // The new-game panel ends here with only a back button and no delete mode.
        if (newGame)
        {
            BackAMenu backAMenu = Child<BackAMenu>(panel, "NewGameBack");
            backAMenu.gameObject.AddComponent<Button>().onClick.AddListener(backAMenu.ButtonPressed);
            return panel;
        }
        DeleteFileMode mode = Child<DeleteFileMode>(panel, "DeleteButton");
        // The mode is given the same array object as the preview, so both see the same three
        // slots.
        mode.saveButtons = preview.slots;
        // There is one string per slot, and every entry starts null.
        mode.originalStrings = new string[3];
        mode.gameObject.AddComponent<Button>().onClick.AddListener(mode.DeleteAFile);
        // Every load slot's DeleteSave points back to this single mode, which closes the loop
        // between the delete button and the slots.
        foreach (GameObject slot in preview.slots) slot.GetComponent<DeleteSave>().deleteScript = mode;
        BackToMainMenu back = Child<BackToMainMenu>(panel, "LoadBack");
        // The back button is given the mode and the slots.
        back.mode = mode;
        back.slots = preview.slots;
        back.gameObject.AddComponent<Button>().onClick.AddListener(back.ButtonPressed);
        return panel;
    }

    static GameObject SettingsPanel()
    {
        GameObject panel = Panel("SettingsPanel", null);
        ApplyChanges apply = panel.AddComponent<ApplyChanges>();

        Slider music = Child<Slider>(panel, "MusicVolume");
        apply.musicVolumeSlider = music.gameObject.AddComponent<MusicVolumeSlider>();
        apply.musicVolumeSlider.musicVolumeText = Child<Text>(music.gameObject, "Value");
        // The slider value v is dropped because the script's OnValueChanged takes no argument; the
        // dropdown below passes its int straight to its handler.
        music.onValueChanged.AddListener(v => apply.musicVolumeSlider.OnValueChanged());

        Slider effects = Child<Slider>(panel, "SoundEffects");
        apply.soundEffectsSlider = effects.gameObject.AddComponent<SoundEffectsSlider>();
        apply.soundEffectsSlider.soundEffectsText = Child<Text>(effects.gameObject, "Value");
        effects.onValueChanged.AddListener(v => apply.soundEffectsSlider.OnValueChanged());

        Dropdown resolution = Child<Dropdown>(panel, "Resolution");
        apply.resolutionDropdown = resolution.gameObject.AddComponent<ResolutionDropdown>();
        resolution.onValueChanged.AddListener(apply.resolutionDropdown.OnValueChanged);

        Toggle fullscreen = Child<Toggle>(panel, "Fullscreen");
        apply.fullscreenToggle = fullscreen.gameObject.AddComponent<FullscreenToggle>();
        fullscreen.onValueChanged.AddListener(v => apply.fullscreenToggle.OnValueChanged());

        Toggle horizontal = Child<Toggle>(panel, "InvertHorizontal");
        apply.horizontalInversion = horizontal.gameObject.AddComponent<CameraHorizontalInversion>();
        horizontal.onValueChanged.AddListener(v => apply.horizontalInversion.OnValueChanged());

        Toggle vertical = Child<Toggle>(panel, "InvertVertical");
        apply.verticalInversion = vertical.gameObject.AddComponent<CameraVerticalInversion>();
        vertical.onValueChanged.AddListener(v => apply.verticalInversion.OnValueChanged());

        BackAMenu back = Child<BackAMenu>(panel, "SettingsBack");
        back.gameObject.AddComponent<Button>().onClick.AddListener(back.ButtonPressed);

        // The warning stands beside the panel: leaving the menu hides the panel before it is answered.
        apply.warningPanel = Panel("SettingsWarning", null);
        // The yes answer is built first, then no, and both sit under the same warning panel.
        foreach (bool yes in new[] { true, false })
        {
            Button answer = Child<Button>(apply.warningPanel, yes ? "WarningYes" : "WarningNo");
            SaveSettingsWarning warning = answer.gameObject.AddComponent<SaveSettingsWarning>();
            // Both answers reference the same warning panel object, the one ApplyChanges holds.
            warning.warningPanel = apply.warningPanel;
            warning.isButtonForYes = yes;
            answer.onClick.AddListener(warning.OnClick);
        }
        return panel;
    }
}
