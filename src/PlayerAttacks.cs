/*
 * Runs a party member's attack on the hex grid. SetAttackBorders collects the target cells and
 * spawns markers, CheckAttackedCell takes the clicked cell index, and a hit goes through
 * RegularAttack, which adds a flank bonus and then either removes the dead enemy or lets it strike
 * back half its attack. The turn is closed after a delay by TurnEnd, or by TurnManager when the
 * enemy dies; viperSpit widens the range and is cleared when the turn closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttacks : MonoBehaviour
{
    PartyMemberClass stats;
    PlayerMovement movementScript;
    Animator anim;
    public GameObject damagePopup;
    public GameObject critPopup;

    public GameObject attackRangePrefab;
    /// <summary>
    /// Markers and target cells are filled together in SetAttackBorders and emptied together in
    /// ClearTempBorders.
    /// </summary>
    List<GameObject> tempBorders;
    List<SingleCell> cellsInAttackRange;

    [HideInInspector]
    public bool waitingForAttackInput;

    public bool viperSpit;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        stats = GetComponent<PartyMemberClass>();
        movementScript = GetComponent<PlayerMovement>();
        cellsInAttackRange = new List<SingleCell>();
        tempBorders = new List<GameObject>();
    }

    public void SetAttackBorders()
    {
        SingleCell currentCell = TurnManager.instance.currentGridManager.cellArray[movementScript.currentIndex];

        
        
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Cube hex distance is half the summed coordinate differences, so adjacent means a sum
            // of 2, e.g. (0,0,0) to (1,-1,0); only occupied neighbours become targets.
            if((Mathf.Abs(currentCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(currentCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(currentCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)) / 2 == 1 && cell != null)
            {
                if(cell.enemySlot != null)
                {
                    cellsInAttackRange.Add(cell);

                    tempBorders.Add(Instantiate(attackRangePrefab, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));

                    waitingForAttackInput = true;
                }
                
            }
        }

        if (viperSpit)
        {
            foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
            {
                // Here the sum is not halved, so 2 to 4 means hex distance 1 or 2, and empty cells
                // are marked too, so clicking one takes the miss branch.
                int distBetweenCellInt = (int)((Mathf.Abs(currentCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(currentCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(currentCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)));
                if (distBetweenCellInt >= 2 && distBetweenCellInt <= 4 && cell != null)
                {
                    cellsInAttackRange.Add(cell);

                    tempBorders.Add(Instantiate(attackRangePrefab, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));

                    waitingForAttackInput = true;
                }
            }
        }
    }

    /// <summary>
    /// Ignores indices not in cellsInAttackRange, leaving waitingForAttackInput set; the first
    /// matching cell handles the click and the loop stops.
    /// </summary>
    public void CheckAttackedCell(int clickedIndex)
    {
        foreach (SingleCell cell in cellsInAttackRange)
        {
            if (cell.cellIndex == clickedIndex)
            {
                Transform playerModel = movementScript.animalModel;
                playerModel.LookAt(TurnManager.instance.currentGridManager.cellArray[clickedIndex].transform.position);
                // Keeps only the y and w parts of the look rotation, so the model turns around the
                // vertical axis without tilting.
                playerModel.rotation = new Quaternion(0, playerModel.rotation.y, 0, playerModel.rotation.w);
                anim.SetBool("isAttacking", true);

                if (TurnManager.instance.currentGridManager.cellArray[clickedIndex].enemySlot != null)
                {
                    print("Hit an enemy");
                    EnemyMovement enemy = TurnManager.instance.currentGridManager.cellArray[clickedIndex].enemySlot;
                    EnemyClass enemyClass = enemy.gameObject.GetComponent<EnemyClass>();
                    RegularAttack(enemyClass);
                    PlayAttackSound();
                }
                else
                {
                    print("Player Attack Missed");
                    // A miss ends the turn after one second, with no damage or counter attack.
                    Invoke("TurnEnd", 1);
                }

                // Hides the menu's back hex and resets the first child's TriangleButton so the
                // menu can be pressed again.
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(0).GetComponent<TriangleButton>().hasBeenPressed = false;
                waitingForAttackInput = false;
                ClearTempBorders();
                break;
            }
        }
    }
    
    public void ClearTempBorders()
    {
        foreach (GameObject border in tempBorders)
        {
            Destroy(border);
        }
        tempBorders.Clear();
        cellsInAttackRange.Clear();
    }

    /// <summary>
    /// Starts from the attacker's attack stat, adds one when flanked, and applies it through the
    /// enemy's TakeDamage, which returns the new health.
    /// </summary>
    void RegularAttack(EnemyClass enemy)
    {
        int damage = stats.attack;

        Vector3 playerCubeCoords = new Vector3();
        Vector3 enemyCubeCoords = new Vector3();

        // Looks up both units' cube coordinates by matching their currentIndex against cell
        // indices.
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (cell.cellIndex == gameObject.GetComponent<PlayerMovement>().currentIndex)
            {
                playerCubeCoords = cell.cellcubeCoordinates;
            }
            if (cell.cellIndex == enemy.GetComponent<EnemyMovement>().currentIndex)
            {
                enemyCubeCoords = cell.cellcubeCoordinates;
            }
        }

        Vector3 dirVec = enemyCubeCoords - playerCubeCoords;
        // Mirrors the attacker through the enemy to find the far side, e.g. player (0,0,0) and
        // enemy (1,-1,0) give (2,-2,0); a party member there adds 1 damage.
        playerCubeCoords = enemyCubeCoords + dirVec;
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (cell.cellcubeCoordinates == playerCubeCoords && cell.partySlot != null)
            {
                print("Enemy was flanked!");
                damage += 1;
            }
        }
        enemy.currentHealth = enemy.TakeDamage(damage, enemy.defence, enemy.currentHealth, damagePopup);

        Debug.Log(stats.animalName + " hit " + enemy.gameObject.name);
        //check for enemy death
        if (enemy.CheckForDeath())
        {
            StartCoroutine(DelayDeathAnim(enemy));
        }
        else
        {
            // A surviving enemy always counter attacks after the delay in Riposte.
            StartCoroutine(Riposte(enemy));
            PlayAttackSound();
        }
    }
    
    /// <summary>
    /// Waits one second so the attack animation plays before the counter attack lands.
    /// </summary>
    IEnumerator Riposte(EnemyClass _enemy)
    {
        yield return new WaitForSeconds(1.0f);
        anim.SetBool("isAttacking", false);

        //player takes damage from the counter attack
        GetComponent<PartyMemberClass>().currentHealth = GetComponent<PartyMemberClass>().TakeDamage((int)Mathf.Ceil(_enemy.attack / 2f), GetComponent<PartyMemberClass>().defence, GetComponent<PartyMemberClass>().currentHealth, damagePopup);
        StartCoroutine(EnemyAttackAnimation(_enemy)); //enemy attacks animation
        _enemy.GetComponent<AnimalAudio>().Attack();
        //check for the players death
        if (GetComponent<PartyMemberClass>().CheckForDeath())
        {
            // On death the cell is freed, the member leaves the turn order and turnCounter drops
            // by one; no TurnEnd is scheduled in this branch.
            TurnManager.instance.currentGridManager.cellArray[GetComponent<PlayerMovement>().currentIndex].partySlot = null;
            TurnManager.instance.RemovePartyMemberFromTurn(GetComponent<PartyMemberClass>());
            TurnManager.instance.turnCounter -= 1;
        }
        else
        {
            Invoke("TurnEnd", 1);
        }


    }

    IEnumerator DelayDeathAnim(EnemyClass _enemy)
    {
        yield return new WaitForSeconds(1.0f);
        anim.SetBool("isAttacking", false);

        EnemyMovement eMovement = _enemy.GetComponent<EnemyMovement>();
        TurnManager.instance.currentGridManager.cellArray[eMovement.currentIndex].enemySlot = null; //remove enemy from the cell
        TurnManager.instance.RemoveEnemyFromTurn(_enemy);
        // The turn ends through RemoveEnemyFromTurn here, not TurnEnd, so the spit is spent here too.
        viperSpit = false;
    }

    IEnumerator EnemyAttackAnimation(EnemyClass enemy)
    {
        // Turns the enemy model toward the player's cell and plays its attack animation for half a
        // second.
        enemy.GetComponent<EnemyMovement>().animalModel.transform.LookAt(TurnManager.instance.currentGridManager.cellArray[GetComponent<PlayerMovement>().currentIndex].transform);
        enemy.GetComponentInChildren<Animator>().SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.5f);
        enemy.GetComponentInChildren<Animator>().SetBool("isAttacking", false);
    }

    /// <summary>
    /// Stops the attack animation, hands the turn back to TurnManager and spends any viper spit.
    /// </summary>
    void TurnEnd()
    {
        anim.SetBool("isAttacking", false);
        TurnManager.instance.FinishTurn();
        viperSpit = false;
    }

    void PlayAttackSound()
    {
        GetComponent<AnimalAudio>().Attack();
    }
}
