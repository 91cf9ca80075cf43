/*
 * Re-checks pending settings and goes back to the pause menu only when none are left unapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackToPauseMenu : MonoBehaviour
{
    public void OnButtonPressed()
    {
        ApplyChanges.instance.CheckSettings();
        if (!ApplyChanges.instance.hasAlteredSettings)
        {
            PauseMenu.instance.ReturnToPauseMenu();
        }
    }
}
