/*
 * Tests each party member's combat ability by driving a CombatFixture. Scene builds the grid with
 * one enemy that never moves, and inspector values are set on the member's combat prefab before
 * f.Fight spawns the party. The tests then press hex-menu buttons with f.Hex and grid cells with
 * f.ClickCell, and advance time with Host.Run or NextTurn. They check stats, status-effect
 * strings, cell slots and positions, and always end by asserting that Host logged no errors. The
 * fields f and enemy are set only by Scene, so every test calls it before any helper that reads
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AbilityTests : GameTest
{
    /// <summary>
    /// The fixture of the current test, reassigned by each call to Scene; NextTurn reads its hex
    /// menu.
    /// </summary>
    CombatFixture f;
    EnemyClass enemy;

    /// <summary>The fight's scene with one enemy on enemyCell that stands still (speed 0): its turn is only an attack on a neighbour.</summary>
    CombatFixture Scene(int enemyCell)
    {
        f = new CombatFixture();
        enemy = f.Enemy(enemyCell);
        // With speed 0 the enemy never leaves its cell, so the cell numbers asserted after its
        // turn stay fixed.
        enemy.speed = 0;
        return f;
    }

    /// <summary>The ability on member id's combat prefab, for its inspector values.</summary>
    static T Prefab<T>(int id) where T : BaseAbility => PartyDatabase.instance.members[id].combatPrefab.GetComponent<T>();

    /// <summary>Runs the frames until the hex menu opens for the next party turn.</summary>
    void NextTurn()
    {
        // The do-while steps at least once, so a menu that is still open from the current turn
        // does not end the wait at once. The 900-frame cap stops a test from hanging when the menu
        // never reopens.
        int frames = 0;
        do Host.Step(); while (!f.hexMenu.gameObject.activeSelf && ++frames < 900);
    }

    /// <summary>
    /// ToArray takes a snapshot of the list, so Assert.Equal compares the effect strings as they
    /// were at the call.
    /// </summary>
    static string[] Effects(GameObject g) => g.GetComponent<StatusEffects>().currentEffects.ToArray();

    [Fact]
    public void J33_FoxStealth_UnattackedUntilItsNextTurnThenCooldown()
    {
        Scene(7);
        FoxAbility stealth = Prefab<FoxAbility>(0);
        // A cooldown of 1 makes the indicator read "1" after one round and clear after the next.
        stealth.cooldownLimit = 1;
        // Two separate Material instances let Assert.Same tell which one the renderer holds.
        stealth.opagueFoxMat = new Material();
        stealth.transparentFoxMat = new Material();
        f.Fight(new[] { 0 }, 2);
        GameObject fox = f.Member(0);
        // The renderer sits three children deep, on the first child at each level.
        Renderer mesh = fox.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>();

        f.Hex(2);
        Assert.True(fox.GetComponent<PlayerMovement>().isStealthed);
        Assert.Same(stealth.transparentFoxMat, mesh.material);
        Assert.Equal(new[] { "Stealthed: Cannot be attacked" }, Effects(fox));
        NextTurn();
        // Cell 7 neighbours cell 2, where the fox stands. Full health (10, as the fox's bar reads
        // in CombatTests) shows the enemy's turn passed without hitting the stealthed fox.
        Assert.Equal(10, fox.GetComponent<PartyMemberClass>().currentHealth);
        Assert.False(fox.GetComponent<PlayerMovement>().isStealthed);
        Assert.Same(stealth.opagueFoxMat, mesh.material);
        Assert.Empty(Effects(fox));
        Assert.True(f.hex[2].hasBeenPressed);
        // The ability button stays pressed and the indicator counts down the remaining cooldown.
        Assert.Equal("1", f.hexMenu.cooldownIndicator.GetComponentInChildren<Text>().text);
        f.Hex(3);
        NextTurn();
        // After another full round the cooldown has run out: the button is free and the indicator
        // is hidden.
        Assert.False(f.hex[2].hasBeenPressed || f.hexMenu.cooldownIndicator.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_WolfAlphaHowl_OthersFasterUntilTheWolfsNextTurn()
    {
        // The enemy is on the far cell 19. The wolf stands on cell 2 and the fox on cell 3, and
        // the wolf takes the first turn.
        Scene(19).Fight(new[] { 1, 0 }, 2, 3);
        PartyMemberClass wolf = f.Member(1).GetComponent<PartyMemberClass>(), fox = f.Member(0).GetComponent<PartyMemberClass>();
        Assert.Equal(wolf.gameObject, f.turns.currentPlayer);

        f.Hex(2);
        // Only the others are boosted: the wolf keeps 2, while the fox goes from its base 2 to 3.
        Assert.Equal((2, 3), (wolf.speed, fox.speed));
        Assert.Equal(new[] { "Alpha Howl: +1 Speed" }, Effects(fox.gameObject));
        NextTurn();
        Assert.Equal(fox.gameObject, f.turns.currentPlayer);
        f.Hex(3);
        NextTurn();
        Assert.Equal(wolf.gameObject, f.turns.currentPlayer);
        // The boost lasts through the fox's turn and ends only when the wolf's own turn comes
        // round.
        Assert.Equal(2, fox.speed);
        Assert.Empty(Effects(fox.gameObject));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(3, new[] { 15, 18 }, 18)]
    [InlineData(2, new[] { 0, 4, 11, 13 }, 13)] // the enemy on cell 7 is the one cell between: it is hit once
    public void J33_HawkDeadlySwoop_DivesDiveRangeCellsHittingTheEnemyOnItsPath(int diveRange, int[] borders, int landing)
    {
        Scene(7);
        // This is set on the prefab before Fight so the spawned hawk carries it. The range decides
        // which cells get the WalkBorder marks listed in the InlineData.
        Prefab<HawkAbility>(2).diveRange = diveRange;
        f.Fight(new[] { 2 }, 2);
        GameObject hawk = f.Member(2);

        f.Hex(2);
        Assert.Equal(borders, f.At("WalkBorder"));
        f.ClickCell(landing);
        // Two seconds let the dive finish before its position is checked.
        Host.Run(2f);
        Assert.True(Vector3.Distance(hawk.transform.position, f.Cell(landing).transform.position) < 0.2f);
        Assert.Equal(landing, hawk.GetComponent<PlayerMovement>().currentIndex);
        Assert.Equal(hawk.GetComponent<PlayerMovement>(), f.Cell(landing).partySlot);
        // Leaving cell 2 clears its party slot, so the hawk never occupies two cells.
        Assert.Null(f.Cell(2).partySlot);
        // The enemy starts at 20 (the Lesser Wolf's bar in CombatTests); 19 is one hit, the same
        // in both cases.
        Assert.Equal(19, enemy.currentHealth);
        Assert.Empty(f.At("WalkBorder"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_BadgerSett_FortifiesItsCellAndANewSettTakesTheOldOnesBonus()
    {
        Scene(19);
        // The sett prefab is set before Fight so the spawned badger can place it.
        Prefab<BadgerAbility>(3).settPrefab = Host.Prefab("Sett");
        f.Fight(new[] { 3, 0 }, 2, 3);
        GameObject badger = f.Member(3);
        PartyMemberClass fox = f.Member(0).GetComponent<PartyMemberClass>();

        f.Hex(2);
        Assert.True(f.Cell(2).isFortified);
        // The badger's base defence is 2 (as asserted once it leaves the sett), plus 1 from the
        // fortified cell.
        Assert.Equal(3, badger.GetComponent<PartyMemberClass>().defence);
        Assert.Equal(new[] { "Badger sett: +1 Defence" }, Effects(badger));
        Host.Run(2.1f);
        // The sett appears half a unit above the cell, after the 2.1 seconds of run time.
        Assert.Equal(f.Cell(2).transform.position + new Vector3(0, 0.5f, 0), GameObject.Find("Sett(Clone)").transform.position);
        Assert.Equal(2, f.turns.currentTakingTurn);

        // The badger walks off its sett and the fox onto it; a sett on the badger's new cell takes the fox's +1 back.
        f.Hex(3);
        NextTurn();
        f.Hex(0);
        f.ClickCell(1);
        Host.Run(1.5f);
        // Off the sett, on cell 1, the badger drops back from 3 to its base 2.
        Assert.Equal(2, badger.GetComponent<PartyMemberClass>().defence);
        f.Hex(3);
        NextTurn();
        f.Hex(0);
        f.ClickCell(2);
        Host.Run(1.5f);
        // The fox on the old sett now gets the +1 instead, from its base 2 to 3.
        Assert.Equal(3, fox.defence);
        f.Hex(3);
        NextTurn();
        f.Hex(2);
        // The badger's new sett on cell 1 ends the old cell's bonus: the fox is back to 2 and the
        // badger is at 3.
        Assert.Equal((3, 2), (badger.GetComponent<PartyMemberClass>().defence, fox.defence));
        Assert.Empty(Effects(fox.gameObject));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_OwlClearMind_RefillsATeammatesFocus()
    {
        Scene(19).Fight(new[] { 4, 0 }, 2, 3);
        FocusCounter fox = f.Member(0).GetComponent<FocusCounter>();
        // One focus spent of the three the test expects after the refill.
        fox.currentFocus = 1;

        f.Hex(2);
        // Only the fox's cell 3 is highlighted as a target.
        Assert.Equal(new[] { 3 }, f.At("AbilityHighlighter"));
        // Cell 2 is the owl's own cell and is not highlighted, so MouseInput keeps waiting for a
        // target.
        f.ClickCell(2);
        Assert.True(MouseInput.instance.waitingforAbility);
        f.ClickCell(3);
        // The fox is refilled from 1 to 3.
        Assert.Equal(3, fox.currentFocus);
        NextTurn();
        Assert.Equal(fox.gameObject, f.turns.currentPlayer);
        Assert.Empty(f.At("AbilityHighlighter"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_ViperPoison_ThreeDamageOnEachOfTheEnemysNextTwoTurns()
    {
        Scene(12);
        SnakeAbility poison = Prefab<SnakeAbility>(5);
        // With range 2 and the viper moved to cell 1, the enemy on cell 12 is the only attack
        // target.
        poison.spitRange = 2;
        poison.spitProjectile = Host.Prefab("Spit");
        // The projectile component is added to the prefab, so each spawned spit moves at this
        // speed.
        poison.spitProjectile.AddComponent<SnakeProjectile>().projectileSpeed = 10;
        // The viper's own transform serves as the point the spit is fired from.
        poison.mouth = poison.transform;
        f.Fight(new[] { 5 }, 2);

        // Focus and Move lock for the turn; the poison ends it, and the next turn has them free.
        f.Hex(4);
        // Focus then button 8 takes the Defence boost, as 7 + 1 in the loop of the focus test.
        f.Hex(8);
        f.Hex(0);
        f.ClickCell(1);
        Host.Run(1.5f);
        f.Hex(2);
        Assert.Equal(new[] { 12 }, f.At("AttackBorder"));
        f.ClickCell(12);
        Assert.True(enemy.posioned);
        Assert.Equal(new[] { "Poisoned: 3 Damage for 2 more turns" }, Effects(enemy.gameObject));
        // The 1.6 seconds cover the projectile's flight and the enemy's turn. The first tick takes
        // health from 20 to 17.
        Host.Run(1.6f);
        Assert.Equal(17, enemy.currentHealth);
        Assert.Equal(new[] { "Poisoned: 3 Damage for 1 more turn" }, Effects(enemy.gameObject));
        NextTurn();
        // On the viper's next turn the Focus and Move buttons are free again.
        Assert.False(f.hex[0].hasBeenPressed || f.hex[4].hasBeenPressed);
        f.Hex(3);
        // The enemy's second turn takes the last 3 (17 to 14) and ends the poison, along with its
        // effect string.
        Assert.Equal(14, enemy.currentHealth);
        Assert.False(enemy.posioned);
        Assert.Empty(Effects(enemy.gameObject));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_MoleTunnel_SwapsPlacesWithTheEnemy()
    {
        Scene(7);
        // With dig range 1 only the neighbouring enemy cell 7 is offered, as the next assertion
        // checks.
        Prefab<MoleAbility>(6).digRange = 1;
        f.Fight(new[] { 6 }, 2);
        GameObject mole = f.Member(6);

        f.Hex(2);
        Assert.Equal(new[] { 7 }, f.At("AbilityHighlighter"));
        f.ClickCell(7);
        // 4.1 seconds let both animals finish moving into each other's cells.
        Host.Run(4.1f);
        Assert.Equal(mole.GetComponent<PlayerMovement>(), f.Cell(7).partySlot);
        Assert.Equal(enemy.GetComponent<EnemyMovement>(), f.Cell(2).enemySlot);
        // The party and enemy slots and both currentIndex values have swapped, so neither animal
        // is left on its old cell.
        Assert.Equal((7, 2), (mole.GetComponent<PlayerMovement>().currentIndex, enemy.GetComponent<EnemyMovement>().currentIndex));
        Assert.True(Vector3.Distance(f.Cell(7).transform.position, mole.transform.position) < 0.2f);
        Assert.True(Vector3.Distance(f.Cell(2).transform.position, enemy.transform.position) < 0.2f);
        Host.Run(2f);
        // After the swap the turn counter has moved on to 2.
        Assert.Equal(2, f.turns.currentTakingTurn);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_RoeShrillBark_SlowsNearEnemiesUntilTheirTurnEnds()
    {
        Scene(7);
        EnemyClass far = f.Enemy(19);
        // A fear range of 1 reaches the enemy on cell 7 but not the one on cell 19.
        Prefab<RoeAbility>(8).fearRange = 1;
        f.Fight(new[] { 8 }, 2);

        f.Hex(2);
        // The near enemy goes from the 0 that Scene set to -1; the far one keeps its speed of 1.
        Assert.Equal((-1, 1), (enemy.speed, far.speed));
        Assert.True(enemy.roeFear);
        Assert.Equal(new[] { "Shrill bark: -1 Speed" }, Effects(enemy.gameObject));
        NextTurn();
        // Once the slowed enemy's turn has ended, its speed is back to 0 and the fear flag and
        // effect are cleared.
        Assert.Equal(0, enemy.speed);
        Assert.False(enemy.roeFear);
        Assert.Empty(Effects(enemy.gameObject));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J33_HedgehogQuillShield_CounterAttackHitsHarderOnce()
    {
        Scene(7).Fight(new[] { 7 }, 2);
        GameObject hedgehog = f.Member(7);

        f.Hex(2);
        Assert.Equal(new[] { "Quill Shield: +2 Counter damage" }, Effects(hedgehog));
        NextTurn();
        // The enemy's attack on the hedgehog is answered with 3 damage (20 to 17), the +2
        // included.
        Assert.Equal(17, enemy.currentHealth);
        // The shield is spent by that one counterattack.
        Assert.False(hedgehog.GetComponent<HedgehogAbility>().abilityActive);
        Assert.Empty(Effects(hedgehog));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J34_FocusBoosts_AttackDefenceSpeedUntilTheMembersNextTurn()
    {
        Scene(19).Fight(new[] { 0 }, 2);
        PartyMemberClass fox = f.Member(0).GetComponent<PartyMemberClass>();
        string[] names = { "Attack", "Defence", "Speed" };
        for (int i = 0; i < 3; i++)
        {
            // Focus hides the hex menu while the stat choice is open.
            f.Hex(4);
            Assert.False(f.hexMenu.gameObject.activeSelf);
            // Buttons 7, 8 and 9 pick Attack, Defence and Speed, in the order of names.
            f.Hex(7 + i);
            // The fox's base attack, defence and speed; only the chosen one goes up by 1.
            int[] boosted = { 3, 2, 2 };
            boosted[i]++;
            Assert.Equal(boosted, new[] { fox.attack, fox.defence, fox.speed });
            Assert.Equal(new[] { "Focused: +1 " + names[i] }, Effects(fox.gameObject));
            // Focus starts at 3 and each boost spends one: 2, then 1, then 0.
            Assert.Equal(2 - i, fox.GetComponent<FocusCounter>().currentFocus);
            Assert.True(f.hexMenu.gameObject.activeSelf && f.hex[4].hasBeenPressed);
            f.Hex(3);
            NextTurn();
            // Each boost is gone by the fox's next turn, so the loop starts every pass from the
            // base stats.
            Assert.Equal(new[] { 3, 2, 2 }, new[] { fox.attack, fox.defence, fox.speed });
            Assert.Empty(Effects(fox.gameObject));
        }
        // No focus left: the focus button stays locked.
        f.Hex(4);
        Assert.True(f.hexMenu.gameObject.activeSelf && f.hex[4].hasBeenPressed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J36_Mushroom_EatenOnceRaisesOneStatAndLowersAnother()
    {
        Scene(19);
        // The mushroom is placed on cell 2, where the fox will stand, so the special-tile button
        // offers it at once.
        GameObject mushroom = f.Marker(2, "CombatMushroom");
        f.Fight(new[] { 0 }, 2);
        GameObject fox = f.Member(0);
        PartyMemberClass stats = fox.GetComponent<PartyMemberClass>();
        Assert.Equal("Eat Mushroom", f.hexMenu.specialTileButton.GetComponentInChildren<Text>().text);

        // A fixed seed makes the random choice repeatable: Attack +1 and Defence -1.
        Random.InitState(1);
        f.hexMenu.specialTileButton.GetComponent<Button>().onClick.Invoke();
        Host.Run(2.1f);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(mushroom == null);
        Assert.False(f.Cell(2).isMushroom || f.hexMenu.specialTileButton.activeSelf);
        Assert.Equal(new[] { "Ate mushroom: Attack +1, Defence -1" }, Effects(fox));
        // From base {3, 2, 2}: attack 4 and defence 1, while speed is unchanged.
        Assert.Equal(new[] { 4, 1, 2 }, new[] { stats.attack, stats.defence, stats.speed });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J36_Tunnel_TakesTheMemberToTheOtherTunnelWhenItIsFree()
    {
        Scene(19);
        // Two tunnels are placed: the fox starts on cell 2 and the other end is cell 12. The wolf
        // stands on cell 1.
        f.Marker(2, "CombatTunnel");
        f.Marker(12, "CombatTunnel");
        f.Fight(new[] { 0, 1 }, 2, 1);
        GameObject fox = f.Member(0);
        Button button = f.hexMenu.specialTileButton.GetComponent<Button>();
        Assert.Equal("Use Tunnel", button.GetComponentInChildren<Text>().text);
        Assert.True(button.gameObject.activeSelf && button.interactable);

        button.onClick.Invoke();
        // The move is instant, with no frames run: the fox's position, index and cell slots change
        // on the click.
        Assert.Equal(f.Cell(12).transform.position, fox.transform.position);
        Assert.Equal(12, fox.GetComponent<PlayerMovement>().currentIndex);
        Assert.Equal(fox.GetComponent<PlayerMovement>(), f.Cell(12).partySlot);
        Assert.Null(f.Cell(2).partySlot);
        // The tunnel is used once per turn; the hex menu stays open for the fox's other actions.
        Assert.False(button.interactable);
        Assert.True(f.hexMenu.gameObject.activeSelf);
        // The wolf walks onto the first tunnel: the other one holds the fox.
        f.Hex(3);
        f.Hex(0);
        f.ClickCell(2);
        Host.Run(1.5f);
        Assert.True(button.gameObject.activeSelf);
        // The tunnel on cell 12 holds the fox, so the wolf sees the button but cannot use it.
        Assert.False(button.interactable);
        Assert.Empty(Host.Errors);
    }
}
