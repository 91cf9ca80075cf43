/*
 * Runs one enemy's attack turn on the hex grid. WaitForAttack clears the neighbour list and, after
 * 0.75 s, CheckForThePlayer gathers the adjacent cells and attacks the first visible party member
 * it finds, or ends the turn if none is found. Attack adds one flanking damage when another enemy
 * stands directly behind the target. It then either removes a member that died or lets a surviving
 * one counter-attack in Riposte. Every cell lookup goes through the TurnManager singleton's
 * current grid, whose cellArray is indexed by each mover's currentIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAttacks : MonoBehaviour
{
    EnemyClass stats;
    EnemyMovement enemyMovement;
    Animator anim;
    public GameObject damagePopup;
    public GameObject critPopup;
    public GameObject poisonPopup;
    /// <summary>
    /// Holds the cells at hex distance exactly one from the enemy. WaitForAttack clears it before
    /// each check, so neighbours from an earlier position are not reused.
    /// </summary>
    public List<SingleCell> cellsInRange;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        stats = GetComponent<EnemyClass>();
        enemyMovement = GetComponent<EnemyMovement>();
        cellsInRange = new List<SingleCell>();
    }
    public void WaitForAttack()
    {
        cellsInRange.Clear();
        // Invoke finds the method by its name string, so CheckForThePlayer must keep this exact
        // name.
        Invoke("CheckForThePlayer", 0.75f);
    }

    void CheckForThePlayer()
    {
        // The enemy's own cell, found through the same currentIndex that movement keeps.
        SingleCell thisCell = TurnManager.instance.currentGridManager.cellArray[enemyMovement.currentIndex];
        //Find all the cells next to the enemy and add them to a list
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Cube-coordinate hex distance is half the sum of the three axis differences. For
            // (0,0,0) and (1,-1,0) it is (1+1+0)/2 = 1, so the cell is a neighbour; the enemy's
            // own cell gives 0 and is left out.
            float cubeCoordinateDifference = (Mathf.Abs(thisCell.cellcubeCoordinates.x - cell.cellcubeCoordinates.x) + Mathf.Abs(thisCell.cellcubeCoordinates.y - cell.cellcubeCoordinates.y) + Mathf.Abs(thisCell.cellcubeCoordinates.z - cell.cellcubeCoordinates.z)) / 2;
            if (cubeCoordinateDifference == 1 && cell != null)
            {
                cellsInRange.Add(cell);
            }
        }

        // i counts the neighbours examined without an attack. When it reaches the list size, every
        // neighbour was empty or stealthed and the turn ends 0.25 s later. For example, six
        // neighbours with no visible member give i = 6 on the last cell.
        int i = 0;
        foreach (SingleCell cell in cellsInRange)
        {
            if (cell.partySlot != null)
            {
                // A stealthed member is passed over, so the enemy goes on to the next neighbour
                // instead.
                if(cell.partySlot.isStealthed == false)
                {
                    enemyMovement.animalModel.transform.LookAt(cell.transform.position);
                    anim.SetBool("isAttacking", true);
                    PlayerMovement player = cell.partySlot;
                    PartyMemberClass playerStats = player.GetComponent<PartyMemberClass>();
                    Attack(playerStats);
                    if (GetComponent<AnimalAudio>())
                    {
                        PlayAttackSound();
                    }
                    // break skips the i++ below, so no TurnEnd is scheduled here; the rest of the
                    // turn continues in the coroutines that Attack starts.
                    break;
                }
            }
            i++;
            if (i == cellsInRange.Count)
            {
                Invoke("TurnEnd", 0.25f);
            }
        }

    }

    /// <summary>
    /// Finds the enemy's and the target's cube coordinates by matching cellIndex against each
    /// mover's currentIndex across the whole grid. It then applies the damage and branches on
    /// whether the target survived.
    /// </summary>
    void Attack(PartyMemberClass partyMember)
    {
        int attackDamage = stats.attack;
        Vector3 enemyPos = Vector3.zero;
        Vector3 targetPos = Vector3.zero;

        foreach(SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if(cell.cellIndex == gameObject.GetComponent<EnemyMovement>().currentIndex) 
            {
                enemyPos = cell.cellcubeCoordinates;
            }
            if (cell.cellIndex == partyMember.GetComponent<PlayerMovement>().currentIndex)
            {
                targetPos = cell.cellcubeCoordinates;
            }
        }
        // diff is the step from enemy to target, so target + diff is the cell one step further on
        // the far side. For example, enemy (0,0,0) and target (1,-1,0) give diff (1,-1,0), and
        // (2,-2,0) is checked; an enemy standing there adds +1 damage.
        Vector3 diff = targetPos - enemyPos;
        Vector3 cellToCheck = targetPos + diff;
        
        foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (cell.cellcubeCoordinates == cellToCheck)
            {
                if (cell.enemySlot != null)
                {
                    print("Party Member was flanked!");
                    attackDamage++;
                }
                
            }
        }

        // TakeDamage returns the new health. It must be stored back here because currentHealth is
        // passed in by value.
        partyMember.currentHealth =  partyMember.TakeDamage(attackDamage, partyMember.defence, partyMember.currentHealth, damagePopup);
        Debug.Log(stats.animalName + " hit " + partyMember.gameObject.name);



        // A member that dies gets no counter-attack; a member that survives always ripostes.
        if (partyMember.CheckForDeath() == true)
        {
            StartCoroutine(DelayDeathAnim(partyMember));
        }
        else
        {          
            StartCoroutine(Riposte(partyMember));
        }
    }

    /// <summary>
    /// Waits one second for the attack animation. It then clears partySlot on the dead member's
    /// cell, so later neighbour checks no longer find it, and drops the member from the turn order.
    /// </summary>
    IEnumerator DelayDeathAnim(PartyMemberClass _partyMember)
    {
        yield return new WaitForSeconds(1f);
        anim.SetBool("isAttacking", false);
        PlayerMovement pMovement = _partyMember.GetComponent<PlayerMovement>();
        TurnManager.instance.currentGridManager.cellArray[pMovement.currentIndex].partySlot = null;
        TurnManager.instance.RemovePartyMemberFromTurn(_partyMember);


    }

    /// <summary>
    /// Runs the counter-attack one second after the hit. The damage goes through the enemy's own
    /// TakeDamage with its own defence. If the enemy dies, it is cleared from its cell and from the
    /// turn order; otherwise the turn ends one second later.
    /// </summary>
    IEnumerator Riposte(PartyMemberClass _partyMember) //Riposte/Counter Attack
    {
        yield return new WaitForSeconds(1f);
        anim.SetBool("isAttacking", false);
        int riposteDamage = 0;

        
        // && short-circuits, so HedgehogAbility is only fetched for a member whose ability is
        // named Quill Shield.
        if(_partyMember.GetComponent<BaseAbility>().abilityName == "Quill Shield" && _partyMember.GetComponent<HedgehogAbility>().abilityActive == true)
        {
            print("spike");
            // An active Quill Shield deals the enemy's defence plus 3 and is consumed; with
            // the shield inactive the member counters as any other.
            riposteDamage = GetComponent<EnemyClass>().defence + 3;
            _partyMember.GetComponent<HedgehogAbility>().abilityActive = false;
            _partyMember.GetComponent<StatusEffects>().RemoveEffect("Quill Shield: +2 Counter damage");
        }
        else
        {
            // The ordinary counter is half the member's attack, rounded up: attack 5 gives
            // Ceil(2.5) = 3, and attack 4 gives 2. Because riposteDamage starts at 0, the += acts
            // as a plain assignment.
            riposteDamage += (int)Mathf.Ceil(_partyMember.attack / 2f);
        }
       
        GetComponent<EnemyClass>().currentHealth = GetComponent<EnemyClass>().TakeDamage(riposteDamage, GetComponent<EnemyClass>().defence, GetComponent<EnemyClass>().currentHealth, damagePopup);
        _partyMember.GetComponent<AnimalAudio>().Attack();
        StartCoroutine(PlayerAttackAnimation(_partyMember));
        
        if(GetComponent<EnemyClass>().CheckForDeath() == true)
        {
            TurnManager.instance.currentGridManager.cellArray[enemyMovement.currentIndex].enemySlot = null;
            TurnManager.instance.RemoveEnemyFromTurn(GetComponent<EnemyClass>());
            // This branch schedules no TurnEnd; instead the enemy is removed and turnCounter is
            // lowered by one.
            TurnManager.instance.turnCounter--;
        }
        else
        {
            Invoke("TurnEnd", 1f);
        }
       
    }

    /// <summary>
    /// Turns the member's model toward the enemy's cell and sets its attack animation for half a
    /// second.
    /// </summary>
    IEnumerator PlayerAttackAnimation(PartyMemberClass player)
    {
        Transform playerTransform = player.GetComponent<PlayerMovement>().animalModel;
        playerTransform.LookAt(TurnManager.instance.currentGridManager.cellArray[GetComponent<EnemyMovement>().currentIndex].transform);
        // Zeroing the x and z quaternion components leaves only rotation about the vertical axis,
        // so a height difference does not tilt the model.
        playerTransform.rotation = new Quaternion(0, playerTransform.rotation.y, 0, playerTransform.rotation.w);
        player.GetComponentInChildren<Animator>().SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.5f);
        player.GetComponentInChildren<Animator>().SetBool("isAttacking", false);
    }

    /// <summary>
    /// Shared end point of the turn: resets this enemy's attack animation before handing control
    /// back to TurnManager.
    /// </summary>
    void TurnEnd()
    {
        anim.SetBool("isAttacking", false);
        TurnManager.instance.FinishTurn();
    }

    /// <summary>
    /// Called only after CheckForThePlayer has confirmed that an AnimalAudio component is present.
    /// </summary>
    void PlayAttackSound()
    {
        GetComponent<AnimalAudio>().Attack();
    }
}
