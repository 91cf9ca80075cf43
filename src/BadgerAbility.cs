/*
 * Lets the badger fortify the cell it stands on with a sett worth +1 defence, and each badger
 * keeps at most one fortified cell. UseAbility finds the current player's cell and removes the
 * bonus and model of any earlier sett. It then grants the bonus and status text and starts a
 * coroutine. The coroutine plays the animation, places the sett model after two seconds and then
 * ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BadgerAbility : BaseAbility
{
    public GameObject settPrefab;
    private GameObject currentSett;
    private SingleCell fortifiedCell;
    public override void UseAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex)
            {
                // Using the ability again on a cell that is already fortified subtracts 1 here and
                // adds 1 below, so defence stays the same instead of stacking.
                if (cell.isFortified)
                {
                    TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>().defence -= 1;
                }

                // Clears the previous fortified cell and its sett model before claiming the new
                // one; a member still standing on the old sett loses its +1 with it.
                if (fortifiedCell != null)
                {
                    if (fortifiedCell != cell && fortifiedCell.partySlot != null)
                    {
                        fortifiedCell.partySlot.GetComponent<PartyMemberClass>().defence -= 1;
                        fortifiedCell.partySlot.GetComponent<StatusEffects>().RemoveEffect("Badger sett: +1 Defence");
                    }
                    fortifiedCell.isFortified = false;
                    Destroy(currentSett);

                }
                fortifiedCell = cell;
                cell.isFortified = true;
                TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>().defence += 1;
                TurnManager.instance.currentPlayer.GetComponent<StatusEffects>().AddEffect("Badger sett: +1 Defence");
                // The cooldown is fixed at one turn here instead of being taken from
                // cooldownLimit.
                cooldownTurns = 1;
                StartCoroutine(PlayAnimation(cell));
                PlayAbilitySound();
            }
        }

    }

    IEnumerator PlayAnimation (SingleCell _cell)
    {

        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);
        

        yield return new WaitForSeconds(2f);

        // The sett spawns half a unit above the cell and is turned 180 degrees about its vertical
        // axis. currentSett keeps a reference to it so the next use can destroy it.
        currentSett = Instantiate(settPrefab, new Vector3(_cell.transform.position.x, _cell.transform.position.y + 0.5f, _cell.transform.position.z), _cell.transform.rotation);
        currentSett.transform.Rotate(0, 180f, 0);
        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        MouseInput.instance.waitingforAbility = false;
        TurnManager.instance.FinishTurn();
    }
} 
