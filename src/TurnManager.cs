using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the turn order of a fight, from the first turn to victory or defeat. Disabled outside a
/// fight: CombatManager enables it once the party is placed and VictoryScreen disables it again.
/// </summary>
public class TurnManager : MonoBehaviour
{
    public static TurnManager instance;

    public GridManager currentGridManager;
    public CombatManager combatManager;
    public CombatInterface combatInterface;
    public GameObject currentPlayer;

    public List<PartyMemberClass> partyMembersInBattle = new List<PartyMemberClass>();
    public List<EnemyClass> enemiesInBattle = new List<EnemyClass>();
    public List<BaseAbility> partyMemberAbilities = new List<BaseAbility>();

    // 1-based turnIndex of the unit taking its turn; turnCounter is its place in turnOrder.
    public int currentTakingTurn;
    public int turnCounter;

    public bool currentlyInCombat;
    public bool hasRessed;
    public bool foxStealth;

    List<BaseAnimalClass> turnOrder = new List<BaseAnimalClass>();
    int turnsTaken;
    int damageDealt;
    int damageTaken;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // The component also starts out disabled, so only the end of a fight clears up here.
    void OnDisable()
    {
        if (currentlyInCombat)
        {
            currentlyInCombat = false;
            FindObjectOfType<CameraMovement>().TargetSwap();
            currentGridManager.DestroyGrid();

            foreach (PartyMemberClass member in partyMembersInBattle)
            {
                Destroy(member.gameObject);
            }
        }
    }

    /// <summary>
    /// Called by CombatManager after the last member is placed. Fastest goes first; turnIndex is
    /// the place in that order, counted from 1.
    /// </summary>
    public void InvokeTurnManager()
    {
        partyMembersInBattle = new List<PartyMemberClass>(FindObjectsOfType<PartyMemberClass>());
        enemiesInBattle = new List<EnemyClass>();
        foreach (GameObject enemy in combatManager.enemies)
        {
            enemiesInBattle.Add(enemy.GetComponent<EnemyClass>());
        }

        foreach (PartyMemberClass member in partyMembersInBattle)
        {
            partyMemberAbilities.Add(member.GetComponent<BaseAbility>());
        }

        // OrderByDescending keeps the list order for equal speeds, so the party wins ties.
        turnOrder = new List<BaseAnimalClass>();
        turnOrder.AddRange(partyMembersInBattle);
        turnOrder.AddRange(enemiesInBattle);
        turnOrder = turnOrder.OrderByDescending(animal => animal.speed).ToList();
        NumberTurnOrder();

        combatInterface.GetPartyList(partyMembersInBattle);
        combatInterface.GetEnemyList(enemiesInBattle);
        combatInterface.OrderHealthbars();
        combatInterface.RefreshHealthbars();
        VictoryScreen.instance.GetCombatants();

        turnsTaken = 0;
        damageDealt = 0;
        damageTaken = 0;

        turnCounter = 0;
        StartTurn();
    }

    public void FinishTurn()
    {
        // Drops the turn end still pending after a kill, so the order moves on only once.
        CancelInvoke();

        // A kill that won the fight leaves no turn to hand on (the hawk still calls this after
        // its dive).
        if (enemiesInBattle.Count == 0)
        {
            return;
        }

        // turnCounter is -1 when the first unit in the order died in its own turn.
        if (turnCounter >= 0 && turnOrder[turnCounter].tag == "Enemy")
        {
            EnemyClass enemy = turnOrder[turnCounter].GetComponent<EnemyClass>();
            if (enemy.roeFear)
            {
                enemy.speed = enemy.defaultSpeed;
                enemy.roeFear = false;
                enemy.GetComponent<StatusEffects>().RemoveEffect("Shrill bark: -1 Speed");
            }
        }

        turnsTaken++;
        turnCounter++;
        if (turnCounter >= turnOrder.Count)
        {
            turnCounter = 0;
        }

        StartTurn();
    }

    public void UpdateUI()
    {
        combatInterface.UpdateAllHealthbars();
        combatInterface.UpdateActiveTurn();
    }

    public void AddDamageDealt(int damage)
    {
        damageDealt += damage;
    }

    public void AddDamageTaken(int damage)
    {
        damageTaken += damage;
    }

    public void RemoveEnemyFromTurn(EnemyClass enemy)
    {
        int index = turnOrder.IndexOf(enemy);
        turnOrder.Remove(enemy);
        enemiesInBattle.Remove(enemy);
        Destroy(enemy.gameObject);

        AfterRemoval(index);
    }

    public void RemovePartyMemberFromTurn(PartyMemberClass member)
    {
        int index = turnOrder.IndexOf(member);
        turnOrder.Remove(member);
        partyMembersInBattle.Remove(member);
        partyMemberAbilities.Remove(member.GetComponent<BaseAbility>());
        combatInterface.partyMembers.Remove(member);
        VictoryScreen.instance.PartyMemberDied(member);
        // EndCombat writes health back only for the members still in the fight, so a fallen one's is written here.
        PartyManager.instance.allAnimals[member.animalID].memberCurrentHealth = 0;
        Destroy(member.gameObject);

        AfterRemoval(index);
    }

    /// <summary>
    /// Called from the ressberry screen. The member walks to a start cell like at the start of the
    /// fight, and CombatManager calls FinishRess when it gets there.
    /// </summary>
    public void AddPartyMember(int animalID)
    {
        CurrentInventory.instance.UsedCombatRessberry();
        PartyManager.instance.allAnimals[animalID].memberCurrentHealth = PartyManager.instance.allAnimals[animalID].memberHealth;

        GameObject revived = Instantiate(PartyDatabase.instance.members[animalID].combatPrefab,
            combatManager.startingPoints[0].transform.position, Quaternion.identity);
        revived.GetComponent<PlayerMovement>().animalModel.transform.rotation = currentGridManager.transform.rotation;

        hasRessed = true;
        combatManager.player = revived;
        // The start cells left unused when the party was placed are still listed: list them afresh.
        combatManager.startingPositions.Clear();
        combatManager.ChooseStartingLocation();
    }

    public void FinishRess()
    {
        hasRessed = false;

        GameObject revived = combatManager.player;
        revived.GetComponent<PlayerMovement>().enabled = true;
        revived.GetComponent<PlayerAttacks>().enabled = true;
        revived.GetComponent<CombatMenu>().enabled = true;

        // The revived member joins at the end of the order, so the current member keeps its place.
        PartyMemberClass member = revived.GetComponent<PartyMemberClass>();
        partyMembersInBattle.Add(member);
        partyMemberAbilities.Add(revived.GetComponent<BaseAbility>());
        turnOrder.Add(member);
        NumberTurnOrder();

        for (int i = 0; i < VictoryScreen.instance.savedMembers.Count; i++)
        {
            if (VictoryScreen.instance.savedMembers[i].animalID == member.animalID)
            {
                VictoryScreen.instance.savedMembers[i] = member;
                VictoryScreen.instance.partyMemberDied[i] = false;
            }
        }

        combatInterface.partyMembers.Add(member);
        combatInterface.OrderHealthbars();
        combatInterface.RefreshHealthbars();
        UpdateUI();

        // The walk to the start cell destroyed the current member's highlighter.
        MouseInput.instance.currentPlayerHighlighter = Instantiate(MouseInput.instance.playerHighlightPrefab,
            currentGridManager.cellArray[currentPlayer.GetComponent<PlayerMovement>().currentIndex].transform.position,
            currentGridManager.transform.rotation);
    }

    void StartTurn()
    {
        currentTakingTurn = turnCounter + 1;
        UpdateUI();

        if (turnOrder[turnCounter].tag == "Player")
        {
            StartPartyMemberTurn(turnOrder[turnCounter].GetComponent<PartyMemberClass>());
        }
        else
        {
            StartEnemyTurn(turnOrder[turnCounter].GetComponent<EnemyClass>());
        }
    }

    void StartPartyMemberTurn(PartyMemberClass member)
    {
        currentPlayer = member.gameObject;
        PlayerMovement movement = member.GetComponent<PlayerMovement>();
        StatusEffects effects = member.GetComponent<StatusEffects>();

        // Focus boosts last until the member's next turn.
        FocusCounter focusCounter = member.GetComponent<FocusCounter>();
        if (focusCounter.attackUp || focusCounter.defenceUp || focusCounter.speedUp)
        {
            member.GetComponentInChildren<FocusParticles>().focus = 0;
        }
        if (focusCounter.attackUp)
        {
            focusCounter.DecreaseAttack();
            effects.RemoveEffect("Focused: +1 Attack");
        }
        if (focusCounter.defenceUp)
        {
            focusCounter.DecreaseDefence();
            effects.RemoveEffect("Focused: +1 Defence");
        }
        if (focusCounter.speedUp)
        {
            focusCounter.DecreaseSpeed();
            effects.RemoveEffect("Focused: +1 Speed");
        }

        if (movement.isStealthed)
        {
            movement.isStealthed = false;
            foxStealth = false;
            member.GetComponent<FoxAbility>().EndHidden();
            effects.RemoveEffect("Stealthed: Cannot be attacked");
        }

        // Alpha Howl lasts until the wolf's turn comes round again.
        if (member.GetComponent<WolfAbility>())
        {
            foreach (PartyMemberClass buffed in partyMembersInBattle)
            {
                if (buffed.wolfSpeedBuffed)
                {
                    buffed.speed--;
                    buffed.wolfSpeedBuffed = false;
                    buffed.GetComponent<StatusEffects>().RemoveEffect("Alpha Howl: +1 Speed");
                }
            }
        }

        if (member.GetComponent<Elderberry>())
        {
            member.GetComponent<Elderberry>().Heal();
        }

        movement.hasMoved = false;
        // Move and Focus stay locked for the rest of a turn, however it ended; each turn starts with them free.
        Transform hexMenu = GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0);
        hexMenu.GetChild(0).GetComponent<TriangleButton>().hasBeenPressed = false;
        hexMenu.GetChild(4).GetComponent<TriangleButton>().hasBeenPressed = false;
        member.GetComponent<BaseAbility>().CheckCooldown();
        MouseInput.instance.canSwitch = true;
        movement.StartThisTurn();
    }

    void StartEnemyTurn(EnemyClass enemy)
    {
        EnemyMovement movement = enemy.GetComponent<EnemyMovement>();
        movement.hasMoved = false;

        if (enemy.posioned)
        {
            // TakeDamage takes defence off, so it is added back for a flat 3.
            enemy.currentHealth = enemy.TakeDamage(3 + enemy.defence, enemy.defence, enemy.currentHealth, enemy.GetComponent<EnemyAttacks>().poisonPopup);
            enemy.posionTimer--;

            StatusEffects effects = enemy.GetComponent<StatusEffects>();
            if (enemy.posionTimer == 1)
            {
                effects.RemoveEffect("Poisoned: 3 Damage for 2 more turns");
                effects.AddEffect("Poisoned: 3 Damage for 1 more turn");
            }
            if (enemy.posionTimer == 0)
            {
                enemy.posioned = false;
                effects.RemoveEffect("Poisoned: 3 Damage for 1 more turn");
            }
            UpdateUI();

            // Killed in its own turn, so the counter steps back as after a counter-attack kill.
            if (enemy.CheckForDeath())
            {
                currentGridManager.cellArray[movement.currentIndex].enemySlot = null;
                RemoveEnemyFromTurn(enemy);
                turnCounter--;
                return;
            }
        }

        movement.StartEnemyTurn();
    }

    void NumberTurnOrder()
    {
        for (int i = 0; i < turnOrder.Count; i++)
        {
            if (turnOrder[i].tag == "Player")
            {
                turnOrder[i].GetComponent<PlayerMovement>().turnIndex = i + 1;
            }
            else
            {
                turnOrder[i].GetComponent<EnemyMovement>().turnIndex = i + 1;
            }
        }
    }

    /// <summary>
    /// A unit before the current one in the order steps turnCounter back, so the current unit keeps
    /// its place. When the current unit itself is removed, its caller steps the counter back.
    /// </summary>
    void AfterRemoval(int index)
    {
        if (index < turnCounter)
        {
            turnCounter--;
        }
        currentTakingTurn = turnCounter + 1;

        NumberTurnOrder();
        combatInterface.OrderHealthbars();
        combatInterface.RefreshHealthbars();
        UpdateUI();

        if (enemiesInBattle.Count == 0)
        {
            VictoryScreen.instance.SetCombatStats(turnsTaken, damageDealt, damageTaken);
            VictoryScreen.instance.ActivateVictoryScreen();
        }
        else if (partyMembersInBattle.Count == 0)
        {
            // Ends the fight here, before the quick save's scene replaces this one.
            enabled = false;
            SaveManager.instance.LoadFromGameOver();
        }
        else
        {
            // The turn in which the kill happened is over. A FinishTurn called sooner cancels this.
            CancelInvoke();
            Invoke("FinishTurn", 1f);
        }
    }
}
