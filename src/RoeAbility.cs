/*
 * Applies the roe's fear to every enemy within fearRange of the current player, without asking for
 * a target. Each enemy in range loses 1 speed, has roeFear set and gets a status line. Then the
 * full cooldown starts, a 2.5-second animation ends the turn, and a one-second particle effect
 * marks the feared enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoeAbility : BaseAbility
{
    public int fearRange;

    public override void UseAbility()
    {
        PlayerMovement pMovement = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>();
        SingleCell currentCell = TurnManager.instance.currentGridManager.cellArray[pMovement.currentIndex];

        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Uses the same cube-coordinate hex distance as the other abilities. With fearRange 1,
            // only the six neighbours and the roe's own cell pass.
            if((Mathf.Abs(currentCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(currentCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(currentCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)) / 2 <= fearRange)
            {
               
                if(cell.enemySlot != null)
                {
                    print("Hit " + cell.enemySlot.GetComponent<EnemyClass>().animalName + " with the Roe's fear!");
                    // Each use subtracts another 1, so repeated use on the same enemy lowers its
                    // speed by 1 per hit.
                    cell.enemySlot.stats.speed -= 1;
                    cell.enemySlot.stats.roeFear = true;
                    cell.enemySlot.GetComponent<StatusEffects>().AddEffect("Shrill bark: -1 Speed");
                    cooldownTurns = cooldownLimit;
                }
            }

        }
        // Set again outside the loop so the cooldown starts even when no enemy was in range.
        cooldownTurns = cooldownLimit;
        StartCoroutine(PlayAnimation());
        PlayAbilitySound();
        StartCoroutine(ShowParticleEffect());
        MouseInput.instance.waitingforAbility = false;
    }

    IEnumerator ShowParticleEffect()
    {
        for (int i = 0; i < TurnManager.instance.enemiesInBattle.Count; i++)
        {
            if (TurnManager.instance.enemiesInBattle[i].roeFear)
            {
                FocusParticles fp = TurnManager.instance.enemiesInBattle[i].GetComponentInChildren<FocusParticles>();
                fp.focus = 7;
            }
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < TurnManager.instance.enemiesInBattle.Count; i++)
        {
            // After one second, every enemy's particle level is set to 0 rather than back to a
            // saved value.
            TurnManager.instance.enemiesInBattle[i].GetComponentInChildren<FocusParticles>().focus = 0;
            
        }
    }

    IEnumerator PlayAnimation()
    {
        //render animation

        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);

        yield return new WaitForSeconds(2.5f);
        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        TurnManager.instance.FinishTurn();
    }
}
