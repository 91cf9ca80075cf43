/*
 * Disables its own Button, lets the parent EnterCombatMenu select members, hides the combat UI,
 * then has the current combat manager choose a starting location and spawn the party.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterCombatButton : MonoBehaviour {

    public GameObject enterCombatSelectionCanvas;
    public void EnterCombat()
    {
        transform.GetComponent<Button>().interactable = false;
        GetComponentInParent<EnterCombatMenu>().SelectPartyMembers();
        PauseMenu.instance.combatMenuUp = false;
        PauseMenu.instance.viewBattlefieldButton.SetActive(false);
        PartyManager.instance.currentCombatManager.ChooseStartingLocation();
        PartyManager.instance.currentCombatManager.SpawnPartyMembers();

    }
}
