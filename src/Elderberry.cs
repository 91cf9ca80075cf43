/*
 * A heal-over-time that CurrentInventory.UseItem attaches to a party member. Each call to Heal
 * adds 2 health to TurnManager's current player, up to the maximum, and uses up one of three
 * charges. It keeps a status-effect line showing the remaining turns. After the third call, the
 * component removes that line and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elderberry : MonoBehaviour
{
    int turnsToHeal = 3;
    int healAmount = 2;

    public void Heal()
    {
        PartyMemberClass pmc = TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>();

        // A member at 0 health is not healed, but a charge is still spent.
        if (pmc.currentHealth > 0)
        {
            pmc.currentHealth += healAmount;
            if (pmc.currentHealth > pmc.maxHealth)
            {
                pmc.currentHealth = pmc.maxHealth;
            }
        }

        turnsToHeal--;

        // After the first heal, 2 charges remain, so the two-turn line is added. After the second
        // heal, it is swapped for the one-turn line.
        if(turnsToHeal == 2)
        {
            GetComponent<StatusEffects>().AddEffect("Elderberry: Healing 2hp for 2 turns");
        }

        if (turnsToHeal == 1)
        {
            GetComponent<StatusEffects>().AddEffect("Elderberry: Healing 2hp for 1 turn");
            GetComponent<StatusEffects>().RemoveEffect("Elderberry: Healing 2hp for 2 turns");
        }

        TurnManager.instance.UpdateUI();

        StartCoroutine(PlayParticleEffect());
    }

    IEnumerator PlayParticleEffect()
    {
        GetComponentInChildren<FocusParticles>().focus = 4;
        yield return new WaitForSeconds(1f);
        GetComponentInChildren<FocusParticles>().focus = 0;

        // Cleanup waits until the one-second particle effect has finished, then removes the last
        // status line and the component.
        if(turnsToHeal <= 0)
        {
            GetComponent<StatusEffects>().RemoveEffect("Elderberry: Healing 2hp for 1 turn");
            Destroy(this);
        }
    }

}
