/*
 * Applies a mushroom tile's effect in two timed steps. First, one of attack, defence or speed
 * rises by 1. After a second, a different one of the three falls by 1, with particle cues for each
 * change. StatChange does the stat edit and appends its text to effectText. Once both steps are
 * done, the combined line is added as a status effect and the attack animation plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MushroomEffect : MonoBehaviour
{
    string effectText;

    public void DelayedMushroomEffect(PartyMemberClass p, SingleCell cell)
    {
        StartCoroutine(ShowStatChanges(p, cell));
    }

    IEnumerator ShowStatChanges(PartyMemberClass _p, SingleCell markedCell)
    {
        FindObjectOfType<HexCombatMenu>().specialTileButton.SetActive(false);

        effectText = "Ate mushroom: ";
        // Random.Range with int arguments excludes the upper bound, so this gives 0, 1 or 2.
        int randomStat = Random.Range(0, 3);
        int statIncreased = randomStat;

        //pick a random stat 
        //0 - attack
        //1 - defence
        //2 - speed
        //increase
        StatChange(randomStat, true, _p);

        _p.GetComponentInChildren<Animator>().SetBool("isAttacking", true);

        //wait before showing the next effect
        yield return new WaitForSeconds(1f);

        effectText += ", ";
        randomStat = Random.Range(0, 3);

        //exclude previously increased stat from available mushroom options
        if (randomStat == statIncreased)
        {
            // Moves a repeated roll to another stat, so it never stays the same and never leaves
            // 0..2. A repeat of 0 always becomes 1. A repeat of 1 becomes 0 or 2. A repeat of 2
            // always becomes 1.
            int decide = Random.Range(0, 2);
            if (decide == 0 && statIncreased != 0)
            {
                randomStat--;
            }
            else if (decide == 1 && statIncreased == 2)
            {
                randomStat--;
            }
            else
            {
                randomStat++;
            }
        }

        //decrease
        StatChange(randomStat, false, _p);

        yield return new WaitForSeconds(1f);

        _p.GetComponentInChildren<FocusParticles>().focus = 0;

        // The full line reads, for example, "Ate mushroom: Attack +1, Speed -1".
        _p.GetComponent<StatusEffects>().AddEffect(effectText);
        _p.GetComponent<PlayerMovement>().PlayAttackAnim();
    }

    void StatChange(int randomStat, bool toIncrease, PartyMemberClass currentAttackPlayer)
    {
        FocusParticles boost = currentAttackPlayer.GetComponentInChildren<FocusParticles>();
        string toAdd;

        if (randomStat == 0)
        {
            //attack
            if (toIncrease)
            {
                currentAttackPlayer.attack++;
                toAdd = "Attack +1";

                //focus particle animation
                boost.focus = 1;
            }
            else
            {
                currentAttackPlayer.attack--;
                toAdd = "Attack -1";

                //focus particle animation
                boost.focus = 5;
            }
        }
        else if (randomStat == 1)
        {
            //defence
            if (toIncrease)
            {
                currentAttackPlayer.defence++;
                toAdd = "Defence +1";

                //focus particle animation
                boost.focus = 2;
            }
            else
            {
                currentAttackPlayer.defence--;
                toAdd = "Defence -1";

                //focus particle animation
                boost.focus = 6;
            }
        }
        else if (randomStat == 2)
        {
            //speed
            if (toIncrease)
            {
                currentAttackPlayer.speed++;
                toAdd = "Speed +1";

                //focus particle animation
                boost.focus = 3;
            }
            else
            {
                currentAttackPlayer.speed--;
                toAdd = "Speed -1";

                //focus particle animation
                boost.focus = 7;
            }
        }
        else
        {
            // Reached only for values outside 0..2, which the rolls above never produce.
            toAdd = "Unknown stat change.";
        }

        // Called once per step, so effectText collects both parts around the ", " added between
        // them.
        effectText += toAdd;
    }
}
