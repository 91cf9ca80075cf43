using UnityEngine;

public class PartySelectionSlot : MonoBehaviour
{
    public Transform iconHeld;
    public bool holdingIcon;

    /// <summary>
    /// Frees the slot only when the currently held icon is the one it holds.
    /// </summary>
    public void CheckSlot()
    {
        //resetting icon spot when its lifted away from it
        if (GetComponentInParent<EnterCombatMenu>().heldIcon == iconHeld)
        {
            iconHeld = null;
            holdingIcon = false;
        }
    }
}
