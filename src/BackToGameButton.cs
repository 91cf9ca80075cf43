/*
 * Clears ToggleStatsScreen's open flag and asks PauseMenu to close the stats screen.
 */
using UnityEngine;

public class BackToGameButton : MonoBehaviour
{
    public void OnButtonPressed()
    {
        ToggleStatsScreen.instance.isStatsUp = false;
        PauseMenu.instance.CloseStatsScreen();
        if (PauseMenu.instance.enterCombatPanel.activeSelf == true)
        {
        }
    }
}
