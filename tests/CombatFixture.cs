using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static World;

/// <summary>
/// A level with one fight, as its scene holds it: the level's usual objects (World) and a follower;
/// the nine party combat prefabs (Resources "CombatPrefabs/NAME": model child 0 with Body/Mesh and
/// focus particles, position highlighter, camera point, the member's ability); enemies standing on
/// cells; a 5 by 4 GridManager at the origin; the "PartyMenu" (child 0 the hex menu with buttons
/// 0-5, child 1 the focus hex with 7-9, child 2 the back hex with button 6 at child 2); the object
/// tagged "TurnManager" (TurnManager off, VictoryScreen, MushroomEffect); FocusColours; MouseInput; CombatInterface
/// with six health bars; the enter-combat panel; a CombatManager and its trigger (fight 1).
/// UI in screen pixels: hex button i at (40 + 70i, 540), health bar i at (980, 40 + 60i), party
/// icon i at (100 + 60i, 400), selection slot i at (300 + 150i, 200). Every party member has
/// speed 2 and enemies speed 1, so the party moves first.
/// </summary>
public class CombatFixture
{
    public const int Width = 5, Height = 4;
    public static readonly Vector3 PlayerAt = new Vector3(0, 0, -20);
    static readonly Func<GameObject, BaseAbility>[] AddAbility = { g => g.AddComponent<FoxAbility>(), g => g.AddComponent<WolfAbility>(),
        g => g.AddComponent<HawkAbility>(), g => g.AddComponent<BadgerAbility>(), g => g.AddComponent<OwlAbility>(), g => g.AddComponent<SnakeAbility>(),
        g => g.AddComponent<MoleAbility>(), g => g.AddComponent<HedgehogAbility>(), g => g.AddComponent<RoeAbility>() };
    static readonly string[] HexNames = { "Move", "Attack", "Ability", "EndTurn", "Focus", "Item", "Back", "FocusAttack", "FocusDefence", "FocusSpeed" };

    public readonly PauseMenu pause;
    public readonly GameObject player, follower, partyMenu;
    public readonly GridManager grid;
    public readonly CombatManager manager;
    public readonly EnterCombatTrigger trigger;
    public readonly TurnManager turns;
    public readonly CombatInterface bars;
    public readonly MouseInput mouse;
    public readonly HexCombatMenu hexMenu;
    public readonly TriangleButton[] hex = new TriangleButton[10];
    public readonly EnterCombatMenu selection;
    public readonly DragIcon[] icons;
    readonly GameObject popup = Host.Prefab("DamagePopup"), walkRange = Host.Prefab("WalkRange");

    public CombatFixture()
    {
        Host.LoadScene("Level One");
        popup.AddComponent<TextMesh>();
        for (int i = 0; i < Animals.Length; i++) Host.RegisterResource("CombatPrefabs/" + Animals[i], MemberPrefab(i));
        World.SaveManager();
        pause = Level(PlayerAt);
        player = GameObject.FindWithTag("Player");
        foreach (Partymember member in PartyDatabase.instance.members) member.memberSpeed = 2;
        follower = Follower(0);
        player.GetComponent<OverworldFollowers>().followers.Add(follower);
        partyMenu = Menus(out hexMenu);
        mouse = Mouse();
        bars = Interface();
        GameObject tm = Obj("TurnManager", tag: "TurnManager");
        turns = tm.AddComponent<TurnManager>();
        turns.enabled = false;
        turns.combatInterface = bars;
        Victory(tm.AddComponent<VictoryScreen>());
        tm.AddComponent<MushroomEffect>();
        Add<FocusColours>("FocusColours").focusMaterials = new Material[7];
        selection = SelectionPanel(out icons);
        grid = Grid();
        manager = Add<CombatManager>("CombatManager");
        trigger = CombatTrigger(1, PlayerAt + new Vector3(0, 0, 4));
        trigger.combatManager = manager;
        manager.combatTrigger = trigger.gameObject;
        manager.cameraPoint = Obj("CombatCameraPoint", at: new Vector3(6, 0, 4));
        manager.startingPoints = new[] { 1, 2, 3 }.Select(i => Obj("Start" + i, at: CellPos(i) + new Vector3(0, 0, -4))).ToArray();
        manager.currentGridGenerator = grid;
        manager.walkRangeBorder = walkRange;
    }

    /// <summary>Where GridManager puts cell i (row-major, odd rows half a cell right), for placing things on it.</summary>
    public static Vector3 CellPos(int i) => new Vector3((i % Width + i / Width * 0.5f - i / Width / 2) * (HexData.innerRadius * 2f), 0, i / Width * (HexData.outerRadius * 1.5f));

    public SingleCell Cell(int i) => grid.cellArray[i];

    public GameObject Member(int id) => UnityEngine.Object.FindObjectsOfType<PartyMemberClass>().First(m => m.animalID == id).gameObject;

    /// <summary>The cells that hold a clone of that prefab, as the range and attack borders mark them.</summary>
    public int[] At(string prefab) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == prefab + "(Clone)")
        .Select(t => grid.cellArray.First(c => Vector3.Distance(c.transform.position, t.position) < 0.01f).cellIndex).OrderBy(i => i).ToArray();

    /// <summary>A tagged thing on a cell (CombatGrass, CombatMushroom, CombatTunnel, obstacles), found by the rays cast up from it.</summary>
    public GameObject Marker(int cell, string tag)
    {
        GameObject marker = Obj(tag, tag: tag, at: CellPos(cell) + Vector3.up);
        marker.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        return marker;
    }

    public static void Party(params int[] ids)
    {
        foreach (int id in ids) PartyDatabase.instance.members[id].inParty = true;
    }

    /// <summary>Lets the scene start, then the player steps into the fight's trigger.</summary>
    public void Begin()
    {
        Host.Step();
        player.transform.position = trigger.transform.position;
        Host.Run(0.5f);
    }

    /// <summary>Drags party icon id with the mouse and lets go at (x, y).</summary>
    public void Drag(int id, float x, float y)
    {
        Vector3 from = icons[id].transform.position;
        Host.MouseAt(from.x, from.y);
        Host.Hold(KeyCode.Mouse0, true);
        Host.Step();
        Host.MouseAt(x, y);
        Host.Step();
        Host.Hold(KeyCode.Mouse0, false);
        Host.Step();
    }

    /// <summary>Drags the icons into the slots in order and enters combat; the camera settles on the grid.</summary>
    public void Choose(params int[] ids)
    {
        for (int i = 0; i < ids.Length; i++) Drag(ids[i], 300 + 150 * i, 200);
        selection.enterCombatButton.onClick.Invoke();
        Host.Run(1.5f);
    }

    /// <summary>Clicks each start cell in turn and waits for the member to walk there.</summary>
    public void Place(params int[] cells)
    {
        foreach (int cell in cells)
        {
            ClickCell(cell);
            Host.Run(1f);
        }
    }

    /// <summary>The party ids in the party, in the fight, placed on those start cells: the first one's turn.</summary>
    public void Fight(int[] ids, params int[] cells)
    {
        Party(ids);
        Begin();
        Choose(ids);
        Place(cells);
    }

    public void Hex(int id) => Click(hex[id].transform.position);

    /// <summary>A left click on the top of cell i where the camera shows it.</summary>
    public void ClickCell(int i) => Click(UnityEngine.Camera.main.WorldToScreenPoint(CellPos(i) + Vector3.up * 1.5f));

    static void Click(Vector3 screen)
    {
        Host.MouseAt(screen.x, screen.y);
        Host.Press(KeyCode.Mouse0);
        Host.Step();
    }

    static T[] Many<T>(string name, GameObject parent, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();

    GameObject MemberPrefab(int id)
    {
        GameObject prefab = Host.Prefab(Animals[id]);
        prefab.tag = "Player";
        GameObject model = Obj("Model", prefab);
        model.AddComponent<Animator>();
        Obj("Mesh", Obj("Body", model)).AddComponent<MeshRenderer>();
        Particles(model);
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<PartyMemberClass>().animalID = id;
        PlayerMovement move = prefab.AddComponent<PlayerMovement>();
        move.walkBorder = Host.Prefab("WalkBorder");
        move.positionHighlighter = Obj("PositionHighlighter", prefab);
        move.animalModel = model.transform;
        PlayerAttacks attacks = prefab.AddComponent<PlayerAttacks>();
        attacks.damagePopup = attacks.critPopup = popup;
        attacks.attackRangePrefab = Host.Prefab("AttackBorder");
        prefab.AddComponent<CombatMenu>().cameraPoint = Obj("CameraPoint", prefab).transform;
        prefab.AddComponent<StatusEffects>();
        prefab.AddComponent<FocusCounter>();
        AddAbility[id](prefab).abilityName = Abilities[id];
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<AnimalAudio>();
        return prefab;
    }

    /// <summary>A model's focus particles (FocusParticles), the debuff ones at child 0.</summary>
    static void Particles(GameObject model)
    {
        GameObject particles = Obj("FocusParticles", model);
        foreach (GameObject p in new[] { Obj("Debuff", particles), particles })
        {
            p.AddComponent<ParticleSystem>();
            p.AddComponent<MeshRenderer>();
        }
        particles.AddComponent<FocusParticles>();
    }

    /// <summary>A "Lesser Wolf" (default stats, speed 1) standing on cell i, shown when the fight begins.</summary>
    public EnemyClass Enemy(int cell, string name = "Lesser Wolf")
    {
        GameObject enemy = Obj(name + cell, active: false, tag: "Enemy", at: CellPos(cell));
        GameObject model = Obj("Model", enemy);
        model.AddComponent<Animator>();
        Particles(model);
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<Rigidbody>();
        EnemyClass stats = enemy.AddComponent<EnemyClass>();
        stats.animalName = name;
        stats.speed = 1;
        EnemyMovement move = enemy.AddComponent<EnemyMovement>();
        move.currentIndex = cell;
        move.animalModel = model;
        move.positionHighlighter = Obj("PositionHighlighter", enemy);
        move.valueLabel = popup;
        EnemyAttacks attacks = enemy.AddComponent<EnemyAttacks>();
        attacks.damagePopup = attacks.critPopup = attacks.poisonPopup = popup;
        enemy.AddComponent<StatusEffects>();
        enemy.AddComponent<FocusCounter>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<AnimalAudio>();
        manager.enemies.Add(enemy);
        return stats;
    }

    GridManager Grid()
    {
        GameObject cell = Host.Prefab("Cell");
        cell.AddComponent<MeshRenderer>();
        BoxCollider box = cell.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(2, 2, 2);
        cell.AddComponent<SingleCell>();
        Obj("Border", cell).AddComponent<SpriteRenderer>().enabled = false;
        GridManager g = Add<GridManager>("Grid");
        g.gridWidth = Width;
        g.gridHeight = Height;
        g.cellPrefab = cell;
        g.cellBorder = Host.Prefab("CellBorder");
        g.walkRangeBorder = walkRange;
        return g;
    }

    GameObject Menus(out HexCombatMenu menu)
    {
        GameObject root = Obj("PartyMenu", tag: "PartyMenu");
        GameObject main = Obj("HexMenu", root, false), focus = Obj("FocusHex", root, false), back = Obj("BackHex", root, false);
        Obj("BackLeft", back);
        Obj("BackRight", back);
        for (int id = 0; id < 10; id++)
        {
            GameObject button = UiSquare(Obj(HexNames[id], id < 6 ? main : id == 6 ? back : focus, at: new Vector3(40 + 70 * id, 540)));
            if (id == 0) button.AddComponent<MovePlayerButton>();
            if (id == 1) button.AddComponent<AttackButton>();
            if (id == 2)
            {
                Obj("Icon", button);
                Add<Text>("AbilityName", button);
                button.AddComponent<UseAbilityButton>();
            }
            if (id == 3) button.AddComponent<EndTurnButton>();
            if (id == 4) button.AddComponent<FocusHexButton>().focusHex = focus;
            if (id == 5) button.AddComponent<UseItemButton>();
            if (id == 6) button.AddComponent<CombatBackButton>();
            if (id > 6)
            {
                FocusBoost boost = button.AddComponent<FocusBoost>();
                boost.focusSegment = hex[4].gameObject;
                boost.focusHex = focus;
            }
            hex[id] = button.AddComponent<TriangleButton>();
            hex[id].buttonID = id;
        }
        menu = main.AddComponent<HexCombatMenu>();
        menu.backHex = back;
        menu.tileDescriptionPanel = Obj("TileDescription", root, false);
        menu.tileDescriptionText = Add<Text>("Text", menu.tileDescriptionPanel);
        menu.specialTileButton = Obj("SpecialTile", root, false, at: new Vector3(760, 540));
        Add<Text>("Text", menu.specialTileButton);
        Button(menu.specialTileButton, menu.specialTileButton.AddComponent<SpecialTileButton>().ButtonPushed);
        menu.cooldownIndicator = Obj("Cooldown", root, false);
        Add<Text>("Text", menu.cooldownIndicator);
        return root;
    }

    MouseInput Mouse()
    {
        MouseInput input = Add<MouseInput>("MouseInput");
        input.attackParticle = Host.Prefab("AttackParticle");
        input.attackParticle.AddComponent<ParticleSystem>();
        input.partyHighlighter = Host.Prefab("PartyHighlighter");
        input.playerHighlightPrefab = Host.Prefab("PlayerHighlight");
        input.abilityHighlighter = Host.Prefab("AbilityHighlighter");
        input.flankPrefab = Host.Prefab("Flank");
        input.portraits = Array.ConvertAll(Animals, a => new Sprite { name = a });
        input.wolfCubPortrait = new Sprite { name = "WolfCub" };
        return input;
    }

    /// <summary>Health bar children: 0 turn marker, 1 portrait, 2 frame, 3 fill, 4 name, 5 health, then four focus points.</summary>
    static CombatInterface Interface()
    {
        CombatInterface ui = Add<CombatInterface>("CombatInterface");
        ui.portraits = Enumerable.Range(0, 19).Select(i => new Sprite { name = "Portrait" + i }).ToArray();
        ui.healthbars = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject bar = ui.healthbars[i] = UiSquare(Obj("HealthBar" + i, ui.gameObject, false, at: new Vector3(980, 40 + 60 * i)));
            Obj("TurnMarker", bar);
            Add<Image>("Portrait", bar);
            Add<Image>("Frame", bar);
            Add<Image>("Fill", bar);
            Add<Text>("Name", bar);
            Add<Text>("Health", bar);
            foreach (Image light in Many<Image>("Focus", bar, 4))
            {
                FocusPoint point = light.gameObject.AddComponent<FocusPoint>();
                point.backImage = light;
                Add<Image>("Light", light.gameObject);
            }
            bar.AddComponent<ShowCombatUI>();
        }
        return ui;
    }

    /// <summary>The victory panel (PauseMenu.victoryScreen): three member portraits and rings, texts, and its close button.</summary>
    void Victory(VictoryScreen victory)
    {
        GameObject panel = pause.victoryScreen = Obj("VictoryPanel", pause.gameObject, false);
        victory.panelOb = panel;
        victory.portraitReference = bars;
        victory.healthbars = Many<Image>("Member", panel, 3).Select(member => { Add<Image>("Portrait", member.gameObject); return member.gameObject; }).ToArray();
        victory.healthRings = Many<Image>("Ring", panel, 3);
        victory.diedImage = Many<Image>("Died", panel, 3);
        victory.nameHealthText = Many<Text>("NameHealth", panel, 6);
        victory.combatStats = Many<Text>("CombatStat", panel, 3);
        Button(Obj("CloseVictory", panel), victory.ClearVictoryScreen);
    }

    /// <summary>PauseMenu's enter-combat panel (EnterCombatMenu, StatsBanner, slots, icons, enter button) and its view-battlefield button.</summary>
    EnterCombatMenu SelectionPanel(out DragIcon[] dragIcons)
    {
        GameObject panel = pause.enterCombatPanel;
        StatsBanner banner = panel.AddComponent<StatsBanner>();
        banner.textValues = Many<Text>("Stat", panel, 6);
        banner.portraitIcon = Add<Image>("Portrait", panel);
        banner.abilityDescText = Add<Text>("Ability", panel);
        EnterCombatMenu menu = panel.AddComponent<EnterCombatMenu>();
        menu.snapDistance = 50;
        menu.slots = Enumerable.Range(0, 3).Select(i => Obj("Slot" + i, panel, at: new Vector3(300 + 150 * i, 200))).ToArray();
        foreach (GameObject slot in menu.slots) slot.AddComponent<PartySelectionSlot>();
        dragIcons = new DragIcon[Animals.Length];
        for (int i = 0; i < Animals.Length; i++)
        {
            dragIcons[i] = UiSquare(Obj(Animals[i] + "Icon", panel, at: new Vector3(100 + 60 * i, 400))).AddComponent<DragIcon>();
            dragIcons[i].id = i;
        }
        EnterCombatButton enter = Obj("EnterCombat", panel).AddComponent<EnterCombatButton>();
        enter.enterCombatSelectionCanvas = panel;
        menu.enterCombatButton = Button(enter.gameObject, enter.EnterCombat);
        GameObject view = pause.viewBattlefieldButton = Obj("ViewBattlefield", pause.gameObject, false);
        Add<Text>("Text", view);
        ViewBattlefieldButton switcher = view.AddComponent<ViewBattlefieldButton>();
        switcher.enterCombatUi = panel;
        Button(view, switcher.SwitchView);
        return menu;
    }
}
