using UnityEngine;

public class EndTurnButton : MonoBehaviour
{

    //button used in combat hexes menu to let the player skip their turn
    //goes through activation anyway so you can attack corpses
    public void FinishTurn()
    {
        HexCombatMenu parent = GetComponentInParent<HexCombatMenu>();

        // Clears the action phase and the focus button's pressed state so the next turn starts
        // with a reset menu.
        parent.currentPlayer.GetComponent<CombatMenu>().actionPhase = false;
        parent.GetComponentInChildren<FocusHexButton>().GetComponent<TriangleButton>().hasBeenPressed = false;
        parent.currentPlayer.GetComponent<PlayerMovement>().isTakingTurn = false;
        

        //closing the menu
        parent.menuUp = false;
        parent.gameObject.SetActive(false);
        parent.gameObject.transform.GetChild(0).GetComponent<TriangleButton>().hasBeenPressed = false;

        // The turn advances only after the menu is closed and its flags are reset.
        TurnManager.instance.FinishTurn();
    }
}
