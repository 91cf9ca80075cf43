/*
 * Exercises the stats screen, which key 1 opens. It covers party icons, the hover banner, and
 * inventory slots holding berry ids, along with using, cancelling, discarding, healing and adding
 * members. Clicks are placed at the fixed screen coordinates given in the class summary. Click
 * rests the pointer a frame before pressing, and OpenStats allows an extra frame so the screen has
 * started before its script is read.
 */
using System.Linq;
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
        // Berries are loaded in order, so the first argument lands in slot 0.
        foreach (int berry in berries) CurrentInventory.instance.LoadItemToInventory(berry);
    }

    /// <summary>Key 1, then a frame for the screen's Start.</summary>
    static UpdateStatsScreen OpenStats()
    {
        Press(KeyCode.Alpha1);
        // The extra frame lets the screen's Start run before its script is returned.
        Host.Step();
        return ToggleStatsScreen.instance.screenScript;
    }

    static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Step();
    }

    /// <summary>The pointer rests a frame on the spot before the press, as a moved mouse would.</summary>
    static void Click(float x, float y, KeyCode button = KeyCode.Mouse0)
    {
        Host.MouseAt(x, y);
        Host.Step();
        Press(button);
    }

    /// <summary>
    /// Example: ClickIcon(3) clicks at (280, 450), the spot hovered below to show the Badger
    /// banner.
    /// </summary>
    static void ClickIcon(int id) => Click(100 + 60 * id, 450);
    static void ClickSlot(int slot) => Click(600 + 60 * slot, 300);
    static Partymember Member(int id) => PartyDatabase.instance.members[id];
    static InventorySlot Slot(UpdateStatsScreen screen, int i) => screen.GetComponentsInChildren<InventorySlot>()[i];

    [Fact]
    public void J26_StatsScreen_ShowsPartyBannerAbilityAndSlots_OpensAndClosesEveryWay()
    {
        Level(1);
        Member(3).inParty = true;
        UpdateStatsScreen screen = OpenStats();
        GameObject stats = screen.gameObject;
        Assert.True(stats.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshMovement>().enabled);
        // Icons are enabled only for party members: member 0 and member 3, which was added above.
        Assert.Equal(new[] { 0, 3 }, Enumerable.Range(0, 9).Where(i => stats.GetComponentsInChildren<HoverIcon>()[i].GetComponent<Image>().enabled));
        // With one berry loaded, slot 0 shows Berry1 and the empty slot 1 is expected to show a
        // sprite named Berry4.
        Assert.Equal(new[] { "Berry1", "Berry4" }, new[] { 0, 1 }.Select(i => Slot(screen, i).GetComponent<Image>().sprite.name));

        Host.MouseAt(280, 450);
        Host.Step();
        StatsBanner banner = stats.GetComponent<StatsBanner>();
        Assert.Equal(new[] { "Badger", "Health: 13/13", "Speed: 6" }, new[] { 0, 1, 5 }.Select(i => banner.textValues[i].text));
        Assert.Equal("Burrow description", banner.abilityDescText.text);

        Press(KeyCode.Escape);
        Assert.False(stats.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshMovement>().enabled);
        Press(KeyCode.Alpha1);
        Assert.True(stats.activeSelf);
        Press(KeyCode.Alpha1);
        Assert.False(stats.activeSelf);

        ButtonManager buttons = GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>();
        buttons.buttons[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(stats.activeSelf);
        buttons.CloseInventory();
        Assert.False(stats.activeSelf);
        Press(KeyCode.Alpha1);
        Assert.True(stats.activeSelf);
        World.Add<BackToGameButton>("BackToGame", stats).OnButtonPressed();
        Assert.False(stats.activeSelf);

        Press(KeyCode.Escape);
        Press(KeyCode.Alpha1);
        Assert.False(stats.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J27_UseBerry_StrawberryHealsRessberryRevives_RightClickCancels_ThrowItemDiscards()
    {
        // The slots hold id 1 in slot 0, id 0 in slot 1 and id 1 in slot 2. The member states set
        // up three cases: one hurt member, and one member at zero health in the party.
        Level(1, 0, 1);
        Member(0).memberCurrentHealth = 3;
        Member(3).inParty = true;
        Member(3).memberCurrentHealth = 0;
        UpdateStatsScreen screen = OpenStats();
        UseBerry use = screen.useItemPanel.transform.GetChild(0).gameObject.AddComponent<UseBerry>();
        ThrowItem discard = World.Add<ThrowItem>("Discard", screen.useItemPanel);

        Host.MouseAt(600, 300);
        Host.Run(2 / 60f);
        Assert.StartsWith("Strawberry: Heals 5HP", screen.itemDescriptionPanel.GetComponentInChildren<Text>().text);
        ClickSlot(0);
        Assert.True(screen.useItemPanel.activeSelf);
        use.ButtonPressed();
        // After choosing the strawberry, the icon of member 3, who has zero health, is switched
        // off, so it cannot be picked.
        Assert.False(screen.GetComponentsInChildren<HoverIcon>()[3].GetComponent<Image>().enabled);
        ClickIcon(0);
        // The strawberry heals 5, taking member 0 from 3 to 8, and empties slot 0.
        Assert.Equal(8, Member(0).memberCurrentHealth);
        Assert.False(CurrentInventory.instance.slotFilled[0]);
        ClickIcon(0);

        ClickSlot(1);
        use.ButtonPressed();
        ClickIcon(3);
        // Berry id 0 brings member 3 from 0 up to its full 13.
        Assert.Equal(13, Member(3).memberCurrentHealth);

        ClickSlot(2);
        use.ButtonPressed();
        // A right click cancels the held berry. Clicking the icon afterwards changes nothing, and
        // slot 2 stays filled.
        Click(0, 0, KeyCode.Mouse1);
        Assert.False(screen.selectedItemSprite.activeSelf);
        ClickIcon(0);
        Assert.Equal(8, Member(0).memberCurrentHealth);
        Assert.True(CurrentInventory.instance.slotFilled[2]);

        ClickSlot(3);
        // Slot 3 is empty, so clicking it opens no use panel.
        Assert.False(screen.useItemPanel.activeSelf);
        ClickSlot(2);
        discard.OnButtonPressed();
        Assert.False(CurrentInventory.instance.slotFilled[2]);
        // The emptied slot 2 is expected to show the Berry4 sprite, as empty slot 1 did earlier.
        Assert.Equal("Berry4", Slot(screen, 2).GetComponent<Image>().sprite.name);
        Assert.False(screen.useItemPanel.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J28_AddToPartyButtonAddsMember_SelectForHealingHealsWithSelectedBerry()
    {
        Level(1);
        Member(0).memberCurrentHealth = 3;
        UpdateStatsScreen screen = OpenStats();
        AddToPartyButton add = World.Add<AddToPartyButton>("AddHawk", screen.gameObject);
        add.membID = 2;

        ClickSlot(0);
        // CallForHealing uses the berry picked from slot 0, taking member 0 from 3 to 8 and
        // clearing the slot's held item.
        World.Add<SelectForHealing>("HealFox", screen.gameObject).CallForHealing();
        Assert.Equal(8, Member(0).memberCurrentHealth);
        Assert.False(CurrentInventory.instance.slotFilled[0]);
        Assert.Null(Slot(screen, 0).heldItem);

        // Adding member 2 to the party also closes the stats screen.
        add.CallAdd();
        Assert.True(Member(2).inParty);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
