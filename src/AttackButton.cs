using UnityEngine;

public class AttackButton : MonoBehaviour
{
    public void Attack()
    {
        HexCombatMenu parent = GetComponentInParent<HexCombatMenu>();

        // The attack borders are drawn before the menu closes; CombatBackButton.BackFromAttack
        // undoes this.
        parent.currentPlayer.GetComponent<PlayerAttacks>().SetAttackBorders();

        //closing the menu
        parent.menuUp = false;
        parent.gameObject.SetActive(false);
        parent.specialTileButton.SetActive(false);
        parent.backHex.SetActive(true);
        parent.cooldownIndicator.SetActive(false);
    }
}
