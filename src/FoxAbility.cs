/*
 * Puts the fox into stealth. UseAbility sets stealth both globally and on the fox's
 * PlayerMovement, swaps in the transparent material, starts the full cooldown and ends the turn.
 * EndHidden swaps the opaque material back.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoxAbility : BaseAbility
{
    private PlayerMovement pMovement;
    

    public Material opagueFoxMat;
    public Material transparentFoxMat;

    private void Start()
    {
        pMovement = GetComponentInParent<PlayerMovement>();
    }

    public override void UseAbility()
    {
       
        TurnManager.instance.foxStealth = true;
        PlayAbilitySound();
        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (pMovement.currentIndex == cell.cellIndex)
            {
                pMovement.isStealthed = true;
                transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>().material = transparentFoxMat;
                cooldownTurns = cooldownLimit;
                // FinishTurn runs inside the loop, before the status effect is added and before
                // waitingforAbility is cleared below.
                TurnManager.instance.FinishTurn();
            }
        }

        pMovement.GetComponent<StatusEffects>().AddEffect("Stealthed: Cannot be attacked");

        MouseInput.instance.waitingforAbility = false;
    }

    public void EndHidden()
    {
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>().material = opagueFoxMat;
    }
}
