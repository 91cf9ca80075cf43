using UnityEngine;

/// <summary>
/// Closes the inventory, which is shown on the stats screen, and heals party members with the
/// berry selected there.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public bool stopManualOpen;
    public bool inCombat;

    public static InventoryManager instance;

    /// <summary>
    /// True while the stats screen is up; setting it false closes it, as PauseMenu's Escape does.
    /// </summary>
    public bool showInventory
    {
        get { return ToggleStatsScreen.instance.screenScript.statsScreenUp; }
        set
        {
            if (!value)
            {
                CloseInventory();
            }
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void CloseInventory()
    {
        ToggleStatsScreen.instance.CloseStats();
        // Cleared so the next stats key press opens the screen again.
        ToggleStatsScreen.instance.isStatsUp = false;
    }

    /// <summary>
    /// Heals member id with the berry selected on the open stats screen, by the same rule as
    /// clicking its icon.
    /// </summary>
    public void HealSelectedPartyMember(int id)
    {
        HoverIcon.HealPartyMember(FindObjectOfType<UpdateStatsScreen>(), id);
    }
}
