/*
 * Tests the combat flow from the overworld trigger to an enemy's death, each test building its own
 * CombatFixture. The fight start is checked for the quick save, the 20-cell grid, the enemy's
 * slot, the hidden overworld follower and model, the battle music and the selection panel. The
 * party tests drag icons to choose members, place them on the walk-range cells, and check that the
 * last placement starts turns and health bars. The last tests move with walk borders, flank marks
 * and terrain effects, then attack with a counterattack and a kill.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void J29_EnterFight_QuickSavesBuildsGridAndOpensSelection()
    {
        CombatFixture f = new CombatFixture();
        // The enemy goes on cell 7, which neighbours the party's cells 2 and 3 in later tests.
        EnemyClass enemy = f.Enemy(7);
        f.Begin();

        Assert.True(f.trigger.combatTriggered);
        // Entering the fight writes the quick save file for slot 1.
        Assert.True(File.Exists(SavePath("Slot1.foxtemp")));
        Assert.Equal(20, f.grid.cellArray.Count);
        // Each cell's child 0 sprite is shown, so the whole grid is visible.
        Assert.All(f.grid.cellArray, c => Assert.True(c.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(enemy.GetComponent<EnemyMovement>(), f.Cell(7).enemySlot);
        Assert.True(enemy.gameObject.activeSelf);
        // The overworld follower and the player's model (child 0) are hidden for the fight.
        Assert.False(f.follower.activeSelf);
        Assert.False(f.player.transform.GetChild(0).gameObject.activeSelf);
        Assert.StartsWith("BattleMusic", MusicManager.instance.activeAudioSource.name);
        Assert.True(f.pause.enterCombatPanel.activeSelf && f.pause.viewBattlefieldButton.activeSelf);
        Assert.Equal(f.manager, f.selection.currentCombatManager);
        // Only the fox is in the party: the wolf's icon is hidden.
        Assert.True(f.icons[0].GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.False(f.icons[1].GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J30_ChooseAndPlaceParty_LastPlacementStartsTurnsAndHealthBars()
    {
        CombatFixture f = new CombatFixture();
        f.Enemy(7);
        // Puts members 0 and 1 in the party, so both icons are shown.
        CombatFixture.Party(0, 1);
        f.Begin();
        Vector3 home = f.icons[1].transform.position;
        // An icon dropped at (700, 100) goes back to where it started, and entry stays locked.
        f.Drag(1, 700, 100);
        Assert.Equal(home, f.icons[1].transform.position);
        Assert.False(f.selection.enterCombatButton.interactable);
        f.Drag(0, 300, 200);
        f.Drag(1, 450, 200);
        // Combat can be entered only once both members have been dragged into place.
        Assert.True(f.selection.enterCombatButton.interactable);
        // ViewBattlefield toggles between the selection panel and the camera aimed at the
        // manager's cameraPoint.
        World.Click("ViewBattlefield");
        Assert.False(f.pause.enterCombatPanel.activeSelf);
        Assert.Equal(f.manager.cameraPoint, Object.FindObjectOfType<CameraMovement>().target);
        World.Click("ViewBattlefield");
        Assert.True(f.pause.enterCombatPanel.activeSelf);

        f.selection.enterCombatButton.onClick.Invoke();
        Host.Run(1.5f);
        Assert.False(f.pause.enterCombatPanel.activeSelf);
        // Cells 0 to 4 are the placement range.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, f.At("WalkRange"));
        f.Place(2);
        GameObject fox = f.Member(0);
        Assert.True(Vector3.Distance(fox.transform.position, f.Cell(2).transform.position) < 0.2f);
        Assert.Equal(2, fox.GetComponent<PlayerMovement>().currentIndex);
        // A taken cell leaves the range, so no two members can share one.
        Assert.Equal(new[] { 0, 1, 3, 4 }, f.At("WalkRange"));
        Assert.False(f.turns.enabled);
        f.Place(3);

        // Turns start only on the last placement: the fox acts first and the placement marks are
        // cleared.
        Assert.True(f.turns.enabled);
        Assert.Empty(f.At("WalkRange"));
        Assert.Equal(3, f.Member(1).GetComponent<PlayerMovement>().currentIndex);
        Assert.Equal(fox, f.turns.currentPlayer);
        Assert.True(f.hexMenu.gameObject.activeSelf);
        // On each active bar, child 4 holds the name and child 5 the health, in the order fox,
        // wolf, enemy.
        string[] shown = f.bars.healthbars.Where(b => b.activeSelf).Select(b => b.transform.GetChild(4).GetComponent<UnityEngine.UI.Text>().text
            + " " + b.transform.GetChild(5).GetComponent<UnityEngine.UI.Text>().text).ToArray();
        Assert.Equal(new[] { "Fox 10/10", "Wolf 11/11", "Lesser Wolf 20/20" }, shown);
        // ShowCombatUI: a bar is highlighted while the mouse is over it.
        Host.MouseAt(980, 100);
        Host.Step();
        // The point (980, 100) lies over the second bar only.
        Assert.Equal(new[] { false, true, false }, f.bars.healthbars.Take(3).Select(b => b.GetComponent<ShowCombatUI>().highlighting));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J31_Move_RangeFlankMarkAndWalkOntoSettAndLongGrass()
    {
        CombatFixture f = new CombatFixture();
        f.Enemy(7);
        // Long grass is marked on cell 12, and the cell is also flagged fortified as a sett would
        // leave it.
        f.Marker(12, "CombatGrass");
        f.Fight(new[] { 0, 1 }, 2, 3);
        f.Cell(12).isFortified = true;
        GameObject fox = f.Member(0);
        Assert.Equal(fox.GetComponent<PlayerMovement>(), f.Cell(2).partySlot);

        f.Hex(0);
        Assert.False(f.hexMenu.gameObject.activeSelf);
        // Two steps from cell 2, around the wolf (3) and the enemy (7); cell 12 flanks the enemy with the wolf.
        Assert.Equal(new[] { 0, 1, 5, 6, 11 }, f.At("WalkBorder"));
        Assert.Equal(new[] { 12 }, f.At("Flank"));
        // Cell 3 holds the wolf and is not in the walk border, so the click leaves the fox on cell
        // 2.
        f.ClickCell(3);
        Host.Run(0.5f);
        Assert.Equal(2, fox.GetComponent<PlayerMovement>().currentIndex);
        f.ClickCell(12);
        Host.Run(1.5f);

        PartyMemberClass stats = fox.GetComponent<PartyMemberClass>();
        Assert.True(Vector3.Distance(fox.transform.position, f.Cell(12).transform.position) < 0.2f);
        Assert.Equal(12, fox.GetComponent<PlayerMovement>().currentIndex);
        Assert.Null(f.Cell(2).partySlot);
        Assert.Equal(fox.GetComponent<PlayerMovement>(), f.Cell(12).partySlot);
        // From base defence 2 and speed 2: +1 from the sett and -1 from the grass.
        Assert.Equal((3, 1), (stats.defence, stats.speed));
        // The effects are listed in that order: sett first, then grass.
        Assert.Equal(new[] { "Badger sett: +1 Defence", "Long grass: -1 Speed" }, fox.GetComponent<StatusEffects>().currentEffects);
        Assert.Empty(f.At("WalkBorder").Concat(f.At("Flank")));
        Assert.True(f.hexMenu.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J32_Attack_FlankedHitsCounterAttackAndKill()
    {
        CombatFixture f = new CombatFixture();
        EnemyClass enemy = f.Enemy(7);
        // A maximum health of 4 lets two hits kill the enemy.
        enemy.maxHealth = 4;
        PartyDatabase.instance.members[1].combatPrefab.GetComponent<PlayerAttacks>().viperSpit = true; // a spit for one attack
        f.Fight(new[] { 0, 1 }, 2, 3);
        GameObject fox = f.Member(0), wolf = f.Member(1);
        f.Hex(0);
        // Cell 12 is the flank cell from J31, across the enemy from the wolf on cell 3.
        f.ClickCell(12);
        Host.Run(1.5f);

        // The fox, now behind the enemy opposite the wolf, attacks: the border marks the adjacent enemy.
        f.Hex(1);
        Assert.Equal(new[] { 7 }, f.At("AttackBorder"));
        f.ClickCell(7);
        Host.Run(2.5f);
        // The fox's hit takes the enemy from 4 to 2, and the counterattack takes the fox from 10
        // to 8.
        Assert.Equal(2, enemy.currentHealth);
        Assert.Equal(8, fox.GetComponent<PartyMemberClass>().currentHealth);
        // The attack ends the fox's turn, so the wolf acts next.
        Assert.Equal(wolf, f.turns.currentPlayer);

        f.Hex(1);
        f.ClickCell(7);
        Host.Run(1.5f);
        Assert.True(enemy == null);
        // The spit flag is consumed by the wolf's killing attack.
        Assert.False(wolf.GetComponent<PlayerAttacks>().viperSpit);
        Assert.Null(f.Cell(7).enemySlot);
        // The dead enemy is gone from its cell and from the turn list.
        Assert.Empty(f.turns.enemiesInBattle);
        Assert.Empty(Host.Errors);
    }
}
