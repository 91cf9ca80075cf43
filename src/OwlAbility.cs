/*
 * Lets the owl refill one party member's focus. UseAbility marks the cell of each member in battle
 * whose currentFocus is below its focus maximum, then waits for a click. DelayedAbilityEffect
 * refills the first such member standing on the clicked cell. RestoreFocus sets the cooldown,
 * removes the markers and restores the highlighter. It also starts a 2.5-second animation that
 * ends the turn and a one-second particle burst on the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OwlAbility : BaseAbility
{
    private List<GameObject> borders = new List<GameObject>();

    public override void UseAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        MouseInput.instance.currentPlayerHighlighter.SetActive(false);
        foreach (var member in TurnManager.instance.partyMembersInBattle)
        {
            foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
            {
                if(member.GetComponent<PlayerMovement>().currentIndex == cell.cellIndex)
                {
                    if(member.GetComponent<FocusCounter>().currentFocus < member.focus)
                    {
                        borders.Add(Instantiate(MouseInput.instance.abilityHighlighter, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));
                        // The wait starts only when at least one member is missing focus. If none
                        // are, no marker appears and the flag is left unchanged.
                        MouseInput.instance.waitingforAbility = true;
                    }
                   
                }
            }

            
        }
    }


    public override void DelayedAbilityEffect(SingleCell clickedCell)
    {
        foreach (var member in TurnManager.instance.partyMembersInBattle)
        {
            // A click on a cell with no member short of focus does nothing, so the owl keeps
            // waiting.
            if(clickedCell.cellIndex == member.GetComponent<PlayerMovement>().currentIndex && member.GetComponent<FocusCounter>().currentFocus < member.focus) // this is the cell that they have clicked on 
            {
                RestoreFocus(member);
                break;
            }
        }
       
    }

    private void RestoreFocus(PartyMemberClass _p)
    {
        cooldownTurns = cooldownLimit;
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(false);
        MouseInput.instance.currentPlayerHighlighter.SetActive(true);
        MouseInput.instance.waitingforAbility = false;
        _p.GetComponent<FocusCounter>().currentFocus = _p.focus;
        StartCoroutine(PlayAnimation());
        PlayAbilitySound();
        StartCoroutine(ShowParticleEffects(_p));
        foreach (var border in borders)
        {
            Destroy(border);
        }
        borders.Clear();
    }

    IEnumerator PlayAnimation()
    {
        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);

        yield return new WaitForSeconds(2.5f);

        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        TurnManager.instance.FinishTurn();
    }

    IEnumerator ShowParticleEffects(PartyMemberClass _p)
    {
        // The target's particle level is forced to 4 for one second, then set back to its previous
        // value.
        int oldFocus = _p.GetComponentInChildren<FocusParticles>().focus;
        _p.GetComponentInChildren<FocusParticles>().focus = 4;
        yield return new WaitForSeconds(1f);
        _p.GetComponentInChildren<FocusParticles>().focus = oldFocus;
    }

    public override void ClearAbilityAttempt()
    {
        MouseInput.instance.currentPlayerHighlighter.SetActive(true);

        foreach (var border in borders)
        {
            Destroy(border);
            // The flag is reset inside the loop, so it changes only when at least one marker
            // exists.
            MouseInput.instance.waitingforAbility = false;
        }
    }

}
