/*
 * Button handler that hides the combat menu, ends the action phase, flags MouseInput as awaiting
 * an ability, then calls the current player's UseAbility.
 */
using UnityEngine;

public class UseAbilityButton : MonoBehaviour
{
    BaseAbility baseAbility;

    public void CallAbility()
    {
        HexCombatMenu hexCombat = GetComponentInParent<HexCombatMenu>();
        hexCombat.menuUp = false;
        hexCombat.gameObject.SetActive(false);
        hexCombat.currentPlayer.GetComponent<CombatMenu>().actionPhase = false;
        hexCombat.specialTileButton.SetActive(false);
        MouseInput.instance.waitingforAbility = true;
        hexCombat.tileDescriptionPanel.SetActive(false);

        TurnManager.instance.currentPlayer.GetComponent<BaseAbility>().UseAbility();
    }
}
