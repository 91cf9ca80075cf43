using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnTests : GameTest
{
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
        Assert.Null(f.Cell(2).partySlot);
        Assert.Equal(new[] { true, false }, VictoryScreen.instance.partyMemberDied);
        Assert.Equal(fox, VictoryScreen.instance.savedMembers[1].gameObject);
        Assert.Equal(fox, f.turns.currentPlayer);
        Assert.Equal((1, 2), (fox.GetComponent<PlayerMovement>().turnIndex, flanker.GetComponent<EnemyMovement>().turnIndex));
        Assert.False(fox.GetComponent<PlayerMovement>().isStealthed || f.turns.foxStealth);
        Assert.Empty(fox.GetComponent<StatusEffects>().currentEffects);
        Assert.Empty(Host.Errors);
    }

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

    [Fact]
    public void J39_Victory_ShowsTalliesAndEscapeEndsTutorialFight()
    {
        CombatFixture f = new CombatFixture();
        // The tutorial fight: the wolf cub is there but not yet following.
        f.manager.isTutorialFight = true;
        f.player.GetComponent<OverworldFollowers>().followers.Clear();
        f.follower.GetComponent<OverworldPartyMovement>().enabled = false;
        f.follower.GetComponent<NavMeshAgent>().enabled = false;
        EnemyClass enemy = Duel(f, 10, 2);

        // Fox ends its turn; the enemy hits it for 5 and takes 1 back; the fox's hit kills it.
        f.Hex(3);
        Host.Run(3f);
        f.Hex(1);
        f.ClickCell(7);
        Host.Run(1.5f);
        Assert.True(enemy == null);
        Assert.True(f.pause.victoryScreen.activeSelf && f.pause.victoryScreenUp);
        VictoryScreen victory = VictoryScreen.instance;
        Assert.Equal(new[] { "2", "2", "5" }, victory.combatStats.Select(t => t.text));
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
        Assert.Empty(Host.Errors);
        Assert.False(File.Exists(SavePath("Slot1.foxtemp")));
        Assert.Empty(Host.Errors);
    }
}
