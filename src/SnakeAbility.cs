/*
 * Targeted poison ability. UseAbility opens the selection bar, outlines each cell within spitRange
 * that holds an enemy, records those cells, and sets waitingforAbility so the next cell click
 * reaches DelayedAbilityEffect. That method accepts only a recorded cell, poisons its enemy,
 * removes the outlines and starts a coroutine that spits a projectile and ends the turn.
 * ClearAbilityAttempt cancels by removing the outlines and clearing the recorded cells.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnakeAbility : BaseAbility
{
    public int spitRange;
    public GameObject spitProjectile;
    public Transform mouth;
    private List<SingleCell> cellsInRange = new List<SingleCell>();

    private List<GameObject> borders = new List<GameObject>();

    public override void UseAbility()
    {
        //turn on selection bar for player to choose animal, while off the dialogue box
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        //get current cell
        SingleCell currentCell = TurnManager.instance.currentGridManager.cellArray[GetComponent<PlayerMovement>().currentIndex];

        //create highlight spaces on certain cells
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Hex distance in cube coordinates is half the sum of the absolute axis differences:
            // from (0,0,0) to (2,-1,-1) it is (2+1+1)/2 = 2, in range when spitRange is at least
            // 2.
            if ((Mathf.Abs(currentCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(currentCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(currentCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)) / 2 <= spitRange)
            {
                if (cell != null)
                {
                    if (cell.enemySlot != null)
                    {
                        borders.Add(Instantiate(GetComponent<PlayerAttacks>().attackRangePrefab, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));
                        cellsInRange.Add(cell);
                    }
                }
            }
        }

        MouseInput.instance.waitingforAbility = true;
    }

    public override void DelayedAbilityEffect(SingleCell clickedCell)
    {
        foreach (SingleCell cell in cellsInRange)
        {
            // Cells are matched by cellIndex, so a click outside the recorded set does nothing and
            // leaves the selection open.
            if (clickedCell.cellIndex == cell.cellIndex)
            {
                cooldownTurns = cooldownLimit;
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(false);
                MouseInput.instance.waitingforAbility = false;

                if (clickedCell.enemySlot != null)
                {
                    clickedCell.enemySlot.GetComponent<EnemyClass>().posioned = true;
                    // A timer of 2 matches the "2 more turns" text shown in the status line.
                    clickedCell.enemySlot.GetComponent<EnemyClass>().posionTimer = 2;
                    clickedCell.enemySlot.GetComponent<StatusEffects>().AddEffect("Poisoned: 3 Damage for 2 more turns");
                }
                foreach (GameObject border in borders)
                {
                    cellsInRange.Clear();
                    Destroy(border);
                }

                GetComponent<PlayerMovement>().animalModel.LookAt(clickedCell.enemySlot.transform);

                StartCoroutine(PlayAnimation(clickedCell.enemySlot.transform));

                PlayAbilitySound();

                // The break is needed: cellsInRange was cleared inside this loop, and continuing
                // to enumerate a modified List throws InvalidOperationException.
                break;
            }
        }
    }

    /// <summary>
    /// The spit appears 0.5 seconds into the animation; one second later the animation flag is
    /// reset and the turn is finished.
    /// </summary>
    IEnumerator PlayAnimation(Transform targetAnimal)
    {
        GetComponentInChildren<Animator>().SetBool("useAbility", true);

        yield return new WaitForSeconds(0.5f);

        GameObject spitClone = Instantiate(spitProjectile, mouth.position, Quaternion.identity);
        spitClone.GetComponent<SnakeProjectile>().targetAnimal = targetAnimal;

        yield return new WaitForSeconds(1f);

        GetComponentInChildren<Animator>().SetBool("useAbility", false);
        TurnManager.instance.FinishTurn();
    }

    public override void ClearAbilityAttempt()
    {
        foreach (GameObject border in borders)
        {
            Destroy(border);
        }
        cellsInRange.Clear();
        MouseInput.instance.waitingforAbility = false;
    }
}
