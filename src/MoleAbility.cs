/*
 * Swaps the mole with an occupied cell in range as a targeted ability. UseAbility marks every cell
 * within digRange that holds an enemy or another party member, then waits for a click.
 * DelayedAbilityEffect stores a marked cell and starts DigDown, which calls Swap after four
 * seconds. Swap exchanges positions and grid slots, moves the highlighters, starts the cooldown
 * and begins DigUp, which ends the turn two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoleAbility : BaseAbility
{
    public int digRange;

    private SingleCell storedCell;

    /// <summary>
    /// cellsInRange holds the marked target cells and borders holds their highlighter objects.
    /// </summary>
    List<SingleCell> cellsInRange = new List<SingleCell>();
    List<GameObject> borders = new List<GameObject>();

    public override void UseAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        SingleCell currentCell = TurnManager.instance.currentGridManager.cellArray[this.GetComponent<PlayerMovement>().currentIndex];

        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Hex distance in cube coordinates is half the sum of the absolute differences. For
            // example, from (0,0,0) to (2,-1,-1) it is (2+1+1)/2 = 2, which passes when digRange
            // is 2.
            if ((Mathf.Abs(currentCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(currentCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(currentCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)) / 2 <= digRange)
            {
                if (cell != null)
                {
                    if (cell.partySlot != null || cell.enemySlot != null)
                    {
                        // The mole's own cell is skipped, so the mole cannot target itself.
                        if(cell.partySlot != this.GetComponent<PlayerMovement>())
                        {
                            borders.Add(Instantiate(MouseInput.instance.abilityHighlighter, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));
                            cellsInRange.Add(cell);
                        }
                        

                    }
                }
            }
        }

        MouseInput.instance.waitingforAbility = true;
    }

    public override void DelayedAbilityEffect(SingleCell clickedCell)
    {
        
        foreach (var cell in cellsInRange)
        {
            if (cell.cellIndex == clickedCell.cellIndex)
            {
                if (clickedCell.enemySlot != null || clickedCell.partySlot != null)
                {
                    GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
                    storedCell = clickedCell;
                    StartCoroutine(DigDown());
                    PlayAbilitySound();
                }
            }
        }

        // This runs after every click, so a click outside the marked cells cancels the attempt
        // instead of waiting for another choice.
        ClearAbilityAttempt();
       
    }

    IEnumerator DigDown()
    {
       

        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);
        // Swap runs only after this four-second wait, so grid slots and positions keep their old
        // values during the dig animation.
        yield return new WaitForSeconds(4f);
        Swap();
    }

    private void Swap()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(false);
        // The enemy branch is checked first, so a cell holding both an enemy and a party member is
        // handled as an enemy swap.
        if (storedCell.enemySlot != null)
        {
            EnemyMovement _e = storedCell.enemySlot;
            _e.currentIndex = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex;
            _e.transform.position = TurnManager.instance.currentPlayer.transform.position;
            storedCell.enemySlot = null;

            foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
            {
                if (cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex)
                {
                    // The mole's old cell takes the enemy: its partySlot is cleared and its
                    // enemySlot is set. The target cell becomes the mole's through the assignment
                    // below.
                    cell.partySlot = null;
                    cell.enemySlot = _e;
                    _e.positionHighlighter.transform.position = cell.transform.position;
                }
            }

            storedCell.partySlot = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>();

        }

        else if (storedCell.partySlot != null)
        {
            PlayerMovement _p = storedCell.partySlot;
            _p.currentIndex = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex;
            _p.transform.position = TurnManager.instance.currentPlayer.transform.position;
            // The target cell takes the mole, and the loop gives the mole's old cell to the other
            // member, so the two trade slots.
            storedCell.partySlot = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>();

            foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
            {
                if (cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex)
                {
                    cell.partySlot = _p;
                    _p.positionHighlighter.transform.position = cell.transform.position;
                }
            }
        }

        // The loops above still read the mole's old index, so its new one is set only here.
        this.GetComponent<PlayerMovement>().currentIndex = storedCell.cellIndex;
        // Moves TurnManager's current player, which this code treats as the mole, onto the target
        // cell.
        TurnManager.instance.currentPlayer.transform.position = storedCell.transform.position;
        this.GetComponent<PlayerMovement>().positionHighlighter.transform.position = TurnManager.instance.currentGridManager.cellArray[storedCell.cellIndex].transform.position;
        MouseInput.instance.currentPlayerHighlighter.SetActive(false);
        StartCoroutine(DigUp());
        cooldownTurns = cooldownLimit;
        // ClearAbilityAttempt already ran when the cell was clicked. Calling it again here only
        // resets waitingforAbility once more.
        ClearAbilityAttempt();
    }

    IEnumerator DigUp()
    {
        // The useAbility flag is cleared at once, and the turn ends two seconds later.
        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        yield return new WaitForSeconds(2f);
        TurnManager.instance.FinishTurn();
    }

    public override void ClearAbilityAttempt()
    {
        foreach (var border in borders)
        {
            Destroy(border);
        }

        cellsInRange.Clear();
        MouseInput.instance.waitingforAbility = false;
    }


}
