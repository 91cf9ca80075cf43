/*
 * Party-wide buff with no target: each member in battle not named "Wolf" gains one speed, a buff
 * flag and a status line. The animation then runs for 2.5 seconds before finishing the turn, while
 * members' focus particles are raised to 3 for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WolfAbility : BaseAbility
{
    public override void UseAbility()
    {
        for (int i = 0; i < TurnManager.instance.partyMembersInBattle.Count; i++)
        {
            PartyMemberClass currentMember = TurnManager.instance.partyMembersInBattle[i];

            if (currentMember.animalName != "Wolf")
            {
                currentMember.speed++;

                currentMember.wolfSpeedBuffed = true;

                currentMember.GetComponent<StatusEffects>().AddEffect("Alpha Howl: +1 Speed");

                // Cooldown is set here, so it starts only if at least one member was buffed.
                cooldownTurns = cooldownLimit;
            }
        }

            
        // No target is chosen, so the waiting flag set by the button is cleared at once.
        MouseInput.instance.waitingforAbility = false;

        StartCoroutine(PlayAnimation());

        PlayAbilitySound();
        StartCoroutine(ShowParticleEffects());
    }

    IEnumerator PlayAnimation()
    {
        GetComponentInChildren<Animator>().SetBool("useAbility", true);

        yield return new WaitForSeconds(2.5f);

        GetComponentInChildren<Animator>().SetBool("useAbility", false);
        TurnManager.instance.FinishTurn();
    }

    IEnumerator ShowParticleEffects()
    {
        // The array holds three entries, and indexes follow partyMembersInBattle, so each member's
        // old focus is restored by index after one second.
        int[] oldfocus = new int[3];

        for (int i = 0; i < TurnManager.instance.partyMembersInBattle.Count; i++)
        {
            oldfocus[i] = TurnManager.instance.partyMembersInBattle[i].GetComponentInChildren<FocusParticles>().focus;

            TurnManager.instance.partyMembersInBattle[i].GetComponentInChildren<FocusParticles>().focus = 3;
        }

        yield return new WaitForSeconds(1);

        for (int i = 0; i < TurnManager.instance.partyMembersInBattle.Count; i++)
        {
            TurnManager.instance.partyMembersInBattle[i].GetComponentInChildren<FocusParticles>().focus = oldfocus[i];

        }
    }
}
