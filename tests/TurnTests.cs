using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnTests : GameTest
{
    /// <summary>The fox alone on cell 2 against a "Lesser Wolf" on cell 7 that stands still (speed 0): the fox's turn.</summary>
    static EnemyClass Duel(CombatFixture f, int foxHealth, int enemyHealth)
    {
        EnemyClass enemy = f.Enemy(7);
        enemy.speed = 0;
        enemy.maxHealth = enemyHealth;
        PartyDatabase.instance.members[0].memberCurrentHealth = foxHealth;
        f.Fight(new[] { 0 }, 2);
        return enemy;
    }

    static T Ui<T>(string name, GameObject parent, float x, float y) where T : Component =>
        World.UiSquare(World.Obj(name, parent, at: new Vector3(x, y))).AddComponent<T>();

    /// <summary>
    /// The combat inventory (CurrentInventory.combatInventoryUI: twelve slots from (600, 300), 60 px
    /// apart) and the revive screen (PauseMenu.ressberryScreen: three portraits at (300 + 150i, 300),
    /// their rings and texts, and its back button).
    /// </summary>
    static void CombatItems(CombatFixture f, params int[] items)
    {
        CurrentInventory inventory = Object.FindObjectOfType<CurrentInventory>();
        GameObject ui = inventory.combatInventoryUI = World.Obj("CombatInventory", active: false);
        inventory.combatDescPanel = World.Obj("CombatDescription", active: false);
        for (int i = 0; i < 12; i++)
        {
            Ui<InventorySlot>("CombatSlot" + i, ui, 600 + 60 * (i % 4), 300 - 60 * (i / 4)).slotId = i;
            ui.transform.GetChild(i).gameObject.AddComponent<CombatItem>();
        }
        GameObject revive = f.pause.ressberryScreen = World.Obj("RessberryScreen", f.pause.gameObject, false);
        RessberryScreen screen = revive.AddComponent<RessberryScreen>();
        screen.healthbars = new GameObject[3];
        screen.portraitTemplates = new UnityEngine.UI.Image[3];
        for (int i = 0; i < 3; i++)
        {
            RevivePortrait portrait = Ui<RevivePortrait>("Revive" + i, revive, 300 + 150 * i, 300);
            portrait.id = i;
            screen.healthbars[i] = portrait.gameObject;
            screen.portraitTemplates[i] = portrait.GetComponent<UnityEngine.UI.Image>();
        }
        screen.healthRings = Enumerable.Range(0, 3).Select(i => World.Add<UnityEngine.UI.Image>("Ring" + i, revive)).ToArray();
        screen.nameHealthText = Enumerable.Range(0, 6).Select(i => World.Add<UnityEngine.UI.Text>("NameHealth" + i, revive)).ToArray();
        World.Button(World.Obj("ReviveBack", revive), World.Obj("ReviveBackButton", revive).AddComponent<ReviveBackButton>().BackButton);
        Host.Step();
        foreach (int item in items) CurrentInventory.instance.LoadItemToInventory(item);
    }

    static void ClickAt(GameObject go)
    {
        Host.MouseAt(go.transform.position.x, go.transform.position.y);
        Host.Press(KeyCode.Mouse0);
        Host.Step();
    }

    static void UseSlot(CombatFixture f, int slot)
    {
        f.Hex(5);
        ClickAt(CurrentInventory.instance.combatInventoryUI.transform.GetChild(slot).gameObject);
    }

    [Fact]
    public void J35_Berries_StrawberryElderberryOverThreeTurnsBlackberry()
    {
        CombatFixture f = new CombatFixture();
        PartyDatabase.instance.members[0].memberHealth = 20;
        CombatItems(f, 1, 2, 3, 3);
        EnemyClass far = f.Enemy(19);
        far.speed = 0;
        PartyDatabase.instance.members[0].memberCurrentHealth = 1;
        f.Fight(new[] { 0 }, 2);
        GameObject fox = f.Member(0);
        PartyMemberClass stats = fox.GetComponent<PartyMemberClass>();
        // A focus boost spends a point of focus.
        f.Hex(4);
        f.Hex(7);
        Assert.Equal(2, fox.GetComponent<FocusCounter>().currentFocus);

        UseSlot(f, 0);
        Assert.Equal(6, stats.currentHealth);
        Assert.False(CurrentInventory.instance.combatInventoryUI.activeSelf);
        Assert.True(f.hexMenu.gameObject.activeSelf);
        UseSlot(f, 1);
        Assert.Equal(8, stats.currentHealth);
        UseSlot(f, 2);
        Assert.Equal(3, fox.GetComponent<FocusCounter>().currentFocus);
        Assert.Equal(new[] { false, false, false, true }, CurrentInventory.instance.slotFilled.Take(4));
        // With full focus the second blackberry can't be used: the click leaves it and the panel.
        UseSlot(f, 3);
        Assert.True(CurrentInventory.instance.slotFilled[3] && CurrentInventory.instance.combatInventoryUI.activeSelf);
        f.Hex(6);
        Assert.False(CurrentInventory.instance.combatInventoryUI.activeSelf);

        // The elderberry heals 2 more at each of the fox's next two turns, then is gone.
        f.Hex(3);
        Host.Run(1.5f);
        Assert.Equal(10, stats.currentHealth);
        Assert.Contains("Elderberry: Healing 2hp for 1 turn", fox.GetComponent<StatusEffects>().currentEffects);
        f.Hex(3);
        Host.Run(2.5f);
        Assert.Equal(12, stats.currentHealth);
        Assert.Null(fox.GetComponent<Elderberry>());
        Assert.DoesNotContain(fox.GetComponent<StatusEffects>().currentEffects, e => e.StartsWith("Elderberry"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J35_Ressberry_RevivesFallenMemberWhoJoinsTheOrder()
    {
        CombatFixture f = new CombatFixture();
        CombatItems(f, 0);
        f.Enemy(7).speed = 0;
        PartyDatabase.instance.members[1].memberCurrentHealth = 1;
        f.Fight(new[] { 0, 1 }, 3, 2);
        GameObject fox = f.Member(0);
        // Both end their turns; the enemy kills the wolf next to it.
        f.Hex(3);
        f.Hex(3);
        Host.Run(3f);
        Assert.Equal(fox, f.turns.currentPlayer);
        Assert.Single(f.turns.partyMembersInBattle);

        UseSlot(f, 0);
        GameObject screen = f.pause.ressberryScreen;
        Assert.True(screen.activeSelf && f.pause.ressberryScreenUp);
        RessberryScreen revive = screen.GetComponent<RessberryScreen>();
        string[] shown = revive.nameHealthText.Take(4).Select(t => t.text).ToArray();
        int wolfAt = System.Array.IndexOf(shown, "Wolf") / 2, foxAt = 1 - wolfAt;
        Assert.Equal("0/11", shown[wolfAt * 2 + 1]);
        // The living fox's portrait can't be picked; Back closes the screen and keeps the berry.
        ClickAt(revive.healthbars[foxAt]);
        Assert.True(screen.activeSelf);
        World.Click("ReviveBack");
        Assert.False(screen.activeSelf || f.pause.ressberryScreenUp);
        Assert.True(CurrentInventory.instance.slotFilled[0]);

        ClickAt(CurrentInventory.instance.combatInventoryUI.transform.GetChild(0).gameObject);
        ClickAt(revive.healthbars[wolfAt]);
        Assert.False(screen.activeSelf || CurrentInventory.instance.slotFilled[0]);
        Assert.True(f.turns.hasRessed);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, f.At("WalkRange"));
        f.ClickCell(2);
        Host.Run(1f);
        GameObject wolf = f.Member(1);
        Assert.False(f.turns.hasRessed);
        Assert.Empty(f.At("WalkRange"));
        Assert.Equal(wolf.GetComponent<PlayerMovement>(), f.Cell(2).partySlot);
        Assert.Equal(11, wolf.GetComponent<PartyMemberClass>().currentHealth);
        Assert.Equal(11, PartyDatabase.instance.members[1].memberCurrentHealth);
        Assert.Equal(new[] { false, false }, VictoryScreen.instance.partyMemberDied);
        Assert.Equal(3, wolf.GetComponent<PlayerMovement>().turnIndex);
        Assert.Equal(fox, f.turns.currentPlayer);
        Assert.True(f.hexMenu.gameObject.activeSelf);

        // The fox ends its turn, the enemy hits the wolf, and the wolf's turn comes.
        f.Hex(3);
        Host.Run(3f);
        Assert.Equal(wolf, f.turns.currentPlayer);
        Assert.Equal(6, wolf.GetComponent<PartyMemberClass>().currentHealth);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J37_BackAndEndTurn_UndoMoveAndAttackThenNextMember()
    {
        CombatFixture f = new CombatFixture();
        CombatItems(f);
        f.Enemy(6).speed = 0;
        f.Fight(new[] { 0, 1 }, 2, 3);
        GameObject fox = f.Member(0), wolf = f.Member(1);

        // Attack on the enemy beside it, then Back before moving: later clicks are moves again.
        f.Hex(1);
        f.Hex(6);
        Host.Step();
        Assert.False(fox.GetComponent<PlayerAttacks>().waitingForAttackInput);
        f.Hex(0);
        Assert.NotEmpty(f.At("WalkBorder"));
        f.Hex(6);
        Host.Step();
        Assert.Empty(f.At("WalkBorder"));
        Assert.True(f.hexMenu.gameObject.activeSelf && !f.hexMenu.backHex.activeSelf);
        Assert.False(f.hex[0].hasBeenPressed);

        // After a move next to the enemy, Back leaves the attack.
        f.Hex(0);
        f.ClickCell(7);
        Host.Run(1.5f);
        f.Hex(1);
        Assert.Equal(new[] { 6 }, f.At("AttackBorder"));
        f.Hex(6);
        Host.Step();
        Assert.Empty(f.At("AttackBorder"));
        Assert.True(f.hexMenu.gameObject.activeSelf && !f.hexMenu.backHex.activeSelf);
        Assert.False(fox.GetComponent<PlayerAttacks>().waitingForAttackInput);

        f.Hex(3);
        Assert.Equal(wolf, f.turns.currentPlayer);
        Assert.Equal(wolf, f.hexMenu.currentPlayer);
        Assert.Equal(2, f.turns.currentTakingTurn);
        Assert.True(f.bars.healthbars[1].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(f.bars.healthbars[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J38_EnemyTurns_MoveFlankCounterKillAndKillMember()
    {
        CombatFixture f = new CombatFixture();
        EnemyClass first = f.Enemy(5), flanker = f.Enemy(3);
        first.maxHealth = 1;
        // Obstacles leave the first enemy cells 1 and 11 to go to, the flanker only cell 7.
        foreach (int cell in new[] { 6, 10, 4, 8 }) f.Marker(cell, "NoFlyObstacle");
        PartyDatabase.instance.members[1].memberSpeed = 3;
        f.Fight(new[] { 0, 1 }, 0, 2);
        GameObject fox = f.Member(0), wolf = f.Member(1);

        // Fastest first: the wolf, then the fox, then the enemies in their list order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { wolf.GetComponent<PlayerMovement>().turnIndex, fox.GetComponent<PlayerMovement>().turnIndex,
            first.GetComponent<EnemyMovement>().turnIndex, flanker.GetComponent<EnemyMovement>().turnIndex });
        Assert.Equal(wolf, f.turns.currentPlayer);
        f.Hex(3);
        Assert.Equal(fox, f.turns.currentPlayer);
        f.Hex(2);
        Assert.True(fox.GetComponent<PlayerMovement>().isStealthed);

        // The first enemy steps next to the wolf, passes over the hidden fox, hits the wolf flanked
        // (7 + 1 - 2) and dies to its counter-attack.
        Host.Run(1.5f);
        Assert.Equal(1, first.GetComponent<EnemyMovement>().currentIndex);
        Assert.Equal(5, wolf.GetComponent<PartyMemberClass>().currentHealth);
        Host.Run(1f);
        Assert.True(first == null);
        Assert.Null(f.Cell(5).enemySlot);
        Assert.Equal(new[] { flanker }, f.turns.enemiesInBattle);

        // The order moves on once: the flanker walks to cell 7 and kills the wolf; then a new round.
        Host.Run(4.5f);
        Assert.Equal(7, flanker.GetComponent<EnemyMovement>().currentIndex);
        Assert.Equal(flanker.GetComponent<EnemyMovement>(), f.Cell(7).enemySlot);
        Assert.True(wolf == null);
        Assert.Equal(0, PartyDatabase.instance.members[1].memberCurrentHealth);
        Assert.Null(f.Cell(2).partySlot);
        Assert.Equal(new[] { true, false }, VictoryScreen.instance.partyMemberDied);
        Assert.Equal(fox, VictoryScreen.instance.savedMembers[1].gameObject);
        Assert.Equal(fox, f.turns.currentPlayer);
        Assert.Equal((1, 2), (fox.GetComponent<PlayerMovement>().turnIndex, flanker.GetComponent<EnemyMovement>().turnIndex));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J38_EnemyScoresEveryVisibleMemberWhereTheyStandThisTurn()
    {
        CombatFixture f = new CombatFixture();
        EnemyClass enemy = f.Enemy(3);
        foreach (int cell in new[] { 12, 13 }) f.Marker(cell, "NoFlyObstacle");
        f.Fight(new[] { 0, 1, 2 }, 0, 2, 4);
        EnemyMovement move = enemy.GetComponent<EnemyMovement>();

        // Cells 7 and 8 are open: 7 scores 3 + 4 + 3 from the three members, 8 scores 2 + 3 + 4.
        for (int i = 0; i < 3; i++) f.Hex(3);
        Host.Run(4f);
        Assert.Equal(7, move.currentIndex);

        // The members step to 1, 6 and 8: cell 2 now scores 4 + 4 + 3 and cell 3 scores 3 + 3 + 4.
        for (int i = 0; i < 3; i++)
        {
            f.Hex(0);
            f.ClickCell(new[] { 1, 6, 8 }[f.turns.currentPlayer.GetComponent<PartyMemberClass>().animalID]);
            Host.Run(1.5f);
            f.Hex(3);
        }
        Host.Run(4f);
        Assert.Equal(2, move.currentIndex);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J39_Victory_ShowsTalliesAndEscapeEndsTutorialFight()
    {
        CombatFixture f = new CombatFixture();
        // The tutorial fight: the wolf cub is there but not yet following.
        f.manager.isTutorialFight = true;
        f.player.GetComponent<OverworldFollowers>().followers.Clear();
        f.follower.GetComponent<OverworldPartyMovement>().enabled = false;
        f.follower.GetComponent<NavMeshAgent>().enabled = false;
        EnemyClass second = f.Enemy(1);
        second.speed = 0;
        second.maxHealth = 2;
        EnemyClass first = Duel(f, 10, 1);

        // The fox kills the enemy on cell 7; the order moves on once, to the other enemy, which hits
        // the fox for 5 and takes 1 back; then the fox's hit kills it.
        f.Hex(1);
        f.ClickCell(7);
        Host.Run(1.5f);
        Assert.True(first == null);
        Host.Run(3.5f);
        Assert.Equal(5, f.Member(0).GetComponent<PartyMemberClass>().currentHealth);
        Assert.Equal(f.Member(0), f.turns.currentPlayer);
        f.Hex(1);
        f.ClickCell(1);
        Host.Run(1.5f);
        Assert.True(second == null);
        Assert.True(f.pause.victoryScreen.activeSelf && f.pause.victoryScreenUp);
        VictoryScreen victory = VictoryScreen.instance;
        Assert.Equal(new[] { "2", "3", "5" }, victory.combatStats.Select(t => t.text));
        Assert.Equal(new[] { "Fox", "5/10" }, victory.nameHealthText.Take(2).Select(t => t.text));

        Host.Press(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.False(f.pause.victoryScreen.activeSelf || f.pause.victoryScreenUp);
        Assert.False(f.turns.enabled || f.turns.currentlyInCombat || f.manager.inCombat);
        Assert.Equal(f.player.transform.GetChild(1).gameObject, Object.FindObjectOfType<CameraMovement>().target);
        Assert.All(f.grid.cellArray, c => Assert.True(c == null));
        Assert.Empty(Object.FindObjectsOfType<PartyMemberClass>());
        Assert.True(f.player.transform.GetChild(0).gameObject.activeSelf && f.player.GetComponent<NavMeshMovement>().enabled);
        // The damage taken stays with the party (PartyManager.allAnimals is PartyDatabase's list).
        Assert.Equal(5, PartyDatabase.instance.members[0].memberCurrentHealth);
        Assert.Same(PartyDatabase.instance.members, PartyManager.instance.allAnimals);
        Assert.False(File.Exists(SavePath("Slot1.foxtemp")));
        Assert.Equal(new[] { f.follower }, f.player.GetComponent<OverworldFollowers>().followers);
        Assert.True(f.follower.GetComponent<OverworldPartyMovement>().enabled && f.follower.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal("The Wolf Cub is now following you!", GameObject.Find("PartyNotification").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J40_Defeat_LastMemberDownReloadsQuickSave()
    {
        CombatFixture f = new CombatFixture();
        World.FollowerPrefabs();
        World.OnLoad("Level One", () =>
        {
            World.Level(Vector3.zero);
            World.RespawnPoint(0, new Vector3(5, 0, 5));
        });
        Host.Step();
        // A strawberry held when the fight starts is in the quick save.
        CurrentInventory.instance.LoadItemToInventory(1);
        EnemyClass enemy = Duel(f, 3, 20);

        f.Hex(3);
        Host.Run(2.5f);
        Assert.Equal("Level One", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(enemy == null && f.turns == null);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(new Vector3(5, 0, 5), player.transform.position);
        Assert.Equal(1, CurrentInventory.instance.currentItems[0].itemID);
        Assert.False(File.Exists(SavePath("Slot1.foxtemp")));
        Assert.Empty(Host.Errors);
    }
}
