/*
 * Starts movement for the menu's current player by computing their range, then closes the menu and
 * its side panels and shows the back hex.
 */
using UnityEngine;

public class MovePlayerButton : MonoBehaviour
{
    public void MoveThePlayer()
    {
        HexCombatMenu parent = GetComponentInParent<HexCombatMenu>();

        parent.currentPlayer.GetComponent<PlayerMovement>().CalculatePlayerRange();

        //closing the menu
        parent.menuUp = false;
        parent.gameObject.SetActive(false);
        parent.specialTileButton.SetActive(false);
        parent.backHex.SetActive(true);
        parent.cooldownIndicator.SetActive(false);
    }
}
