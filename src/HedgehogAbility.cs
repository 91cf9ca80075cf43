/*
 * Raises the hedgehog's Quill Shield. UseAbility sets abilityActive, starts the full cooldown,
 * adds the status text and plays a two-second animation that ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HedgehogAbility : BaseAbility
{
    /// <summary>
    /// BaseAbility.CheckCooldown reads this flag. While it is true, the ability button stays
    /// pressed and the cooldown does not count down.
    /// </summary>
    public bool abilityActive;

    public override void UseAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        abilityActive = true;
        cooldownTurns = cooldownLimit;
        StartCoroutine(PlayAnimation());
        PlayAbilitySound();
        MouseInput.instance.waitingforAbility = false;
        GetComponent<StatusEffects>().AddEffect("Quill Shield: +2 Counter damage");
    }

    IEnumerator PlayAnimation()
    {
        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);

        yield return new WaitForSeconds(2f);

        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        TurnManager.instance.FinishTurn();
    }

   

}
