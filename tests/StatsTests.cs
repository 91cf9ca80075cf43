using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stats screen (World.StatsScreen): icon i at (100 + 60i, 450), slot i (i &lt; 4) at (600 + 60i, 300).</summary>
public class StatsTests : GameTest
{
    /// <summary>A level whose inventory holds these berries, in slot order.</summary>
    static void Level(params int[] berries)
    {
        World.Level(Vector3.zero);
        Host.Step();
        foreach (int berry in berries) CurrentInventory.instance.LoadItemToInventory(berry);
    }

    /// <summary>Key 1, then a frame for the screen's Start.</summary>
    static UpdateStatsScreen OpenStats()
    {
        Press(KeyCode.Alpha1);
        Host.Step();
        return ToggleStatsScreen.instance.screenScript;
    }

    static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Step();
    }

    static void Click(float x, float y, KeyCode button = KeyCode.Mouse0)
    {
        Host.MouseAt(x, y);
        Host.Step();
        Press(button);
    }

    static void ClickSlot(int slot) => Click(600 + 60 * slot, 300);
    static Partymember Member(int id) => PartyDatabase.instance.members[id];
    static InventorySlot Slot(UpdateStatsScreen screen, int i) => screen.GetComponentsInChildren<InventorySlot>()[i];

    [Fact]
    public void J28_AddToPartyButtonAddsMember_SelectForHealingHealsWithSelectedBerry()
    {
        Level(1);
        Member(0).memberCurrentHealth = 3;
        UpdateStatsScreen screen = OpenStats();
        AddToPartyButton add = World.Add<AddToPartyButton>("AddHawk", screen.gameObject);
        add.membID = 2;

        ClickSlot(0);
        World.Add<SelectForHealing>("HealFox", screen.gameObject).CallForHealing();
        Assert.Equal(8, Member(0).memberCurrentHealth);
        Assert.False(CurrentInventory.instance.slotFilled[0]);
        Assert.Null(Slot(screen, 0).heldItem);

        add.CallAdd();
        Assert.True(Member(2).inParty);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
