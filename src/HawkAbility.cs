/*
 * Runs the hawk's dive as a two-step targeted ability. UseAbility marks every free cell exactly
 * diveRange away along the six straight hex lines and waits for a click. DelayedAbilityEffect
 * accepts only a marked cell, reduces the jump to a one-cell step and starts PlayAnimation. That
 * coroutine turns on moving so Update slides the hawk across, and calls CheckDamage partway
 * through. It then clears the markers, moves the hawk's grid slot to the landing cell, starts the
 * cooldown and ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HawkAbility : BaseAbility
{
    public int diveRange;

    private bool moving;
    private Vector3 destination;
    private SingleCell clickedCell;
    private SingleCell currentCell;
    private Vector3 direction;

    /// <summary>
    /// borders holds the spawned markers and cellsInRange holds the matching landing cells.
    /// ClearAbilityAttempt destroys the markers and empties cellsInRange.
    /// </summary>
    private List<GameObject> borders = new List<GameObject>();
    private List<SingleCell> cellsInRange = new List<SingleCell>();

    private void Update()
    {
        if (moving)
        {
            Moving();
        }
    }
    public override void UseAbility()
    {
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
        // This local variable shadows the currentCell field, which DelayedAbilityEffect fills in
        // later.
        SingleCell currentCell = TurnManager.instance.currentGridManager.cellArray[this.GetComponent<PlayerMovement>().currentIndex];

        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Each of the six offsets is a cube-coordinate step that keeps x+y+z at zero. For
            // example, with diveRange 2 and the hawk at (1,-1,0), posQ targets (1,-3,2).
            Vector3 posQ = new Vector3(0, -diveRange, diveRange);
            CheckCell(cell, currentCell, posQ);

            Vector3 posR = new Vector3(diveRange, 0, -diveRange);
            CheckCell(cell, currentCell, posR);

            Vector3 posS = new Vector3(-diveRange, 0, diveRange);
            CheckCell(cell, currentCell, posS);

            Vector3 posNegQ = new Vector3(0, diveRange, -diveRange);
            CheckCell(cell, currentCell, posNegQ);

            Vector3 posNegR = new Vector3(-diveRange, diveRange, 0);
            CheckCell(cell, currentCell, posNegR);

            Vector3 posNegS = new Vector3(diveRange, -diveRange, 0);
            CheckCell(cell, currentCell, posNegS);

        }

        MouseInput.instance.waitingforAbility = true;
    }

    private void CheckCell(SingleCell _checking, SingleCell currentCell, Vector3 coords)
    {
        // A cell qualifies only if its cube coordinates equal the hawk's plus the offset exactly,
        // and it has no obstacle, enemy or party member. Every marked landing cell is therefore
        // empty when it is marked.
        if ((_checking.cellcubeCoordinates == (currentCell.cellcubeCoordinates + coords)) && (_checking != null) && !_checking.hasObstacle && _checking.enemySlot == null && _checking.partySlot == null)
        {
            cellsInRange.Add(_checking);
            borders.Add(Instantiate(this.GetComponent<PlayerMovement>().walkBorder, _checking.transform.position, TurnManager.instance.currentGridManager.transform.rotation));
        }
    }
    public override void DelayedAbilityEffect(SingleCell cCell)
    {
       
        clickedCell = cCell;
        currentCell = TurnManager.instance.currentGridManager.cellArray[this.GetComponent<PlayerMovement>().currentIndex];
        foreach (var cell in cellsInRange)
        {
            // A click on an unmarked cell does nothing and leaves waitingforAbility set, so
            // another cell can still be chosen.
            if (cell.cellIndex == clickedCell.cellIndex)
            {
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).gameObject.SetActive(false);
                //move the player to the space;
                direction = (clickedCell.cellcubeCoordinates - currentCell.cellcubeCoordinates);
                // Divides the jump vector by diveRange to a one-cell step, e.g. (0,-3,3) becomes
                // (0,-1,1). CheckDamage then hits the cell one step out from the start and the one
                // one step back from the landing cell.
                direction.x = direction.x / diveRange;
                direction.y = direction.y / diveRange;
                direction.z = direction.z / diveRange;
                destination = clickedCell.transform.position;
                StartCoroutine(PlayAnimation());
                PlayAbilitySound();
                break;
            }

        }

        
    }

    IEnumerator PlayAnimation()
    {
        this.GetComponentInChildren<Animator>().SetBool("useAbility", true);
        Transform trans = this.GetComponent<PlayerMovement>().animalModel;
        trans.LookAt(destination);
        // Zeroes the x component of the LookAt rotation to remove the tilt about the x axis.
        trans.rotation = new Quaternion(0, trans.rotation.y, trans.rotation.z, trans.rotation.w);
        // Timeline: the slide starts at 0.2 s, CheckDamage runs at 1.0 s, and the grid update and
        // FinishTurn happen at 1.75 s.
        yield return new WaitForSeconds(0.2f);
        moving = true;
        yield return new WaitForSeconds(0.8f);
        CheckDamage();
        yield return new WaitForSeconds(0.75f);
        this.GetComponentInChildren<Animator>().SetBool("useAbility", false);
        ClearAbilityAttempt();
        TurnManager.instance.UpdateUI();
        // Grid bookkeeping changes only after the animation: the old cell's partySlot is cleared
        // and the landing cell's partySlot is set to the hawk.
        TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex = clickedCell.cellIndex;
        currentCell.partySlot = null;
        clickedCell.partySlot = this.GetComponent<PlayerMovement>();
        this.GetComponent<PlayerMovement>().positionHighlighter.transform.position = TurnManager.instance.currentGridManager.cellArray[clickedCell.cellIndex].transform.position;
        MouseInput.instance.currentPlayerHighlighter.SetActive(false);
        cooldownTurns = cooldownLimit;
        TurnManager.instance.FinishTurn();
    }


    private void CheckDamage()
    {
        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Checks two cells: one step back from the landing cell and one step out from the
            // start. With diveRange 3 these are both cells passed over. With diveRange 4, the
            // middle cell of the three passed over is not checked.
            if (cell.cellcubeCoordinates == clickedCell.cellcubeCoordinates + -direction && cell.enemySlot != null)
            {
                EnemyClass _e = cell.enemySlot.GetComponent<EnemyClass>();
                print("Hawk swooped and hit " + cell.enemySlot.GetComponent<EnemyClass>().animalName);
                // TakeDamage returns the new health, which is written back before CheckForDeath
                // decides whether the enemy leaves the turn order.
                _e.currentHealth = _e.TakeDamage(this.GetComponent<PartyMemberClass>().attack, _e.defence, _e.currentHealth, _e.GetComponent<EnemyAttacks>().damagePopup);
                if (_e.CheckForDeath())
                {
                    TurnManager.instance.RemoveEnemyFromTurn(_e);
                }
            }

            // On a two-cell dive both checks name the same cell, which is hit once.
            else if(cell.cellcubeCoordinates == currentCell.cellcubeCoordinates + direction && cell.enemySlot != null)
            {
                EnemyClass _e = cell.enemySlot.GetComponent<EnemyClass>();
                print("Hawk swooped and hit " + cell.enemySlot.GetComponent<EnemyClass>().animalName);
                _e.currentHealth = _e.TakeDamage(this.GetComponent<PartyMemberClass>().attack, _e.defence, _e.currentHealth, _e.GetComponent<EnemyAttacks>().damagePopup);
                if (_e.CheckForDeath())
                {
                    TurnManager.instance.RemoveEnemyFromTurn(_e);
                }
            }
        }
    }

    private void Moving()
    {
        // Moves at 7 units per second until it reaches the destination.
        Vector3 toDestination = destination - this.transform.position;

        if (toDestination.magnitude > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * 7);
        }

        else
        {
            // Within 0.1 units the hawk stops without snapping, so it can rest slightly short of
            // the cell's exact position.
            moving = false;
        }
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
