using UnityEngine;

/// <summary>
/// Used to when the button to use an item has been pressed will make the specific changes needed and enable/disable the relevant stuff.
/// </summary>
public class UseItemButton : MonoBehaviour
{
    public void UseItem()
    {
        // Looked up before the menu is deactivated so its fields can still be used.
        HexCombatMenu parentScript = GetComponentInParent<HexCombatMenu>();

        parentScript.gameObject.SetActive(false);
        parentScript.backHex.SetActive(true);
        parentScript.specialTileButton.SetActive(false);
        parentScript.cooldownIndicator.SetActive(false);

        // currentUI must point at the combat panel before ShowInventory and ShowUsableItems run,
        // because those calls act on CurrentInventory.
        CurrentInventory.instance.combatInventoryUI.SetActive(true);
        CurrentInventory.instance.currentUI = CurrentInventory.instance.combatInventoryUI;
        CurrentInventory.instance.ShowInventory();
        CurrentInventory.instance.ShowUsableItems();
           
    }
}
