/*
 * Applies the focus option picked from a menu to the party member whose turn it is: stat 0 raises
 * attack, 1 defence and 2 speed, each also setting that member's focus particle mode to 1, 2 or 3
 * and adding a matching status line. Before that it marks the focus segment as pressed, hides the
 * focus hex and shows the party menu's first child; afterwards it refreshes the turn UI.
 */
using UnityEngine;

public class FocusBoost : MonoBehaviour {

    public GameObject focusSegment;
    public GameObject focusHex;

    public void StatToBoost(int stat)
    {
        focusSegment.GetComponent<TriangleButton>().hasBeenPressed = true;
        focusHex.SetActive(false);

        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);

        foreach (PartyMemberClass member in TurnManager.instance.partyMembersInBattle)
        {
            // Only the first member whose turnIndex equals the current turn is changed.
            if(member.GetComponent<PlayerMovement>().turnIndex == TurnManager.instance.currentTakingTurn)
            {
                if (stat == 0)
                {
                    member.GetComponent<FocusCounter>().IncreaseAttack();
                    member.GetComponentInChildren<FocusParticles>().focus = 1;
                    member.GetComponent<StatusEffects>().AddEffect("Focused: +1 Attack");
                }
                if (stat == 1)
                {
                    member.GetComponent<FocusCounter>().IncreaseDefence();
                    member.GetComponentInChildren<FocusParticles>().focus = 2;
                    member.GetComponent<StatusEffects>().AddEffect("Focused: +1 Defence");
                }
                if (stat == 2)
                {
                    member.GetComponent<FocusCounter>().IncreaseSpeed();
                    member.GetComponentInChildren<FocusParticles>().focus = 3;
                    member.GetComponent<StatusEffects>().AddEffect("Focused: +1 Speed");
                }

                break;
            }
        }


        TurnManager.instance.UpdateUI();


    }
}
