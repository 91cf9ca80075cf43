using UnityEngine;
using UnityEngine.UI;

public class CombatBackButton : MonoBehaviour
{
    /// <summary>
    /// Only the party member whose turnIndex equals TurnManager's currentTakingTurn is handled. The
    /// branches below are tried in order: an open inventory comes first, then an open focus panel,
    /// then a pending ability, then a move not yet made. Only when none of these applies is the
    /// attack selection undone.
    /// </summary>
    public void GoBack()
    {
        foreach (PartyMemberClass p in TurnManager.instance.partyMembersInBattle)
        {
            if (p.GetComponent<PlayerMovement>().turnIndex == TurnManager.instance.currentTakingTurn)
            {
                // These two checks run before any branch, so the cooldown indicator and the
                // special-tile check happen whichever menu is being closed.
                CooldownCheck(p);
                p.GetComponent<PlayerMovement>().CheckForSpecialTiles();
                if (CurrentInventory.instance.combatInventoryUI.activeSelf)
                {
                    BackFromInventory(p);
                    return;
                }
                // The focus panel is recognised by PartyMenu's second child being active, not by a
                // flag like the ability case below.
                if (GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(1).gameObject.activeSelf)
                {
                    BackFromFocus();
                    return;
                }
                else if (MouseInput.instance.waitingforAbility == true)
                {
                    // The ability attempt is cleared and the flag dropped before the panels swap,
                    // so MouseInput stops waiting for an ability.
                    p.GetComponent<BaseAbility>().ClearAbilityAttempt();
                    MouseInput.instance.waitingforAbility = false;
                        BackFromAbility();
                        return;
                }
                else if(p.GetComponent<PlayerMovement>().hasMoved == false)
                {
                    BackFromMove(p);
                        return;
                }
                print("done");
                BackFromAttack(p);
            }
             
        }
    }

    /// <summary>
    /// Re-shows the main menu's cooldown indicator when the TriangleButton at PartyMenu child 0,
    /// child 2 reports it has been pressed.
    /// </summary>
    public void CooldownCheck(PartyMemberClass p)
    {
        if (GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed)
        {
            GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(true);
        }
    }
    /// <summary>
    /// PartyMenu child 2 holds the ability panel and child 0 holds the main HexCombatMenu, which
    /// each Back helper reactivates.
    /// </summary>
    void BackFromAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
    }
    void BackFromFocus()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(1).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides whichever inventory panel CurrentInventory marks as current and the main menu's
    /// backHex, then shows the main menu again.
    /// </summary>
    void BackFromInventory(PartyMemberClass p)
    {
        CurrentInventory.instance.currentUI.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
    }
    void BackFromMove(PartyMemberClass p)
    {
        PlayerMovement move = p.GetComponent<PlayerMovement>();
        // An attack chosen before moving is undone here too, so later clicks are read as moves again.
        p.GetComponent<PlayerAttacks>().waitingForAttackInput = false;
        p.GetComponent<PlayerAttacks>().ClearTempBorders();
        move.ClearMovementAttempt();
       
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
    }
    void BackFromAttack(PartyMemberClass p)
    {
        // Stops waiting for an attack target and removes the temporary highlighted borders before
        // the main menu returns.
        PlayerAttacks attacks = p.GetComponent<PlayerAttacks>();
        attacks.waitingForAttackInput = false;
        attacks.ClearTempBorders();
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);

    }
}
