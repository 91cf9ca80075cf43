/*
 * Runs one party member's turn on a hex battle grid. CalculatePlayerRange flood-fills outward from
 * the member's cell for stats.speed steps and draws border markers. Clicking a cell inside that
 * range starts the move: FindPath repeats a breadth-first search limited to the range every 0.05
 * seconds until it reaches the clicked cell. SetPath then walks the cameFrom links back into a
 * waypoint list, and Update drives Moving toward each waypoint in turn. The grid cells'
 * hasBeenVisited and isFlankPosition flags are shared between searches, so a turn start, a move or
 * a cancel clears them through MakeAllNotVisited first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerMovement : MonoBehaviour
{   
    /// <summary>
    /// Supplies speed for the range search; its speed and defence are also changed by tile effects
    /// on arrival and departure.
    /// </summary>
    private PartyMemberClass stats;
    private CombatMenu combatMenuScript;
    /// <summary>
    /// Cell the member stands on, used both as a cellIndex to match against and directly as a
    /// position in cellArray.
    /// </summary>
    public int currentIndex;
    /// <summary>
    /// cellIndex of the clicked destination, kept for the repeated FindPath calls.
    /// </summary>
    private int storedDestinationIndex;
    /// <summary>
    /// Counts down through path from its end, since path runs from the destination back toward the
    /// start.
    /// </summary>
    private int listPosition;
    public int turnIndex;
    public bool isTakingTurn;
    public bool hasMoved;
    /// <summary>
    /// While true, Update moves the member toward destination every frame.
    /// </summary>
    private bool movingTo;
    [HideInInspector]public bool isStealthed;
    public bool isFlying;
    /// <summary>
    /// Stops FindPath's work once the destination is reached; reset when the walk ends.
    /// </summary>
    private bool foundDestination;

    private Animator anim;
    /// <summary>
    /// frontierCells is the search queue, cellsInRange the cells reachable this turn, and path the
    /// waypoints from the destination back toward the start.
    /// </summary>
    private List<SingleCell> cellsInRange, frontierCells, path;
    private SingleCell destinationCell, tempCell, startCell;
    /// <summary>
    /// Marker objects spawned for the range display, destroyed whenever the range is cleared or a
    /// move begins.
    /// </summary>
    private List<GameObject> tempWalkRangeBorders, flankBorders;
    public GameObject walkBorder, positionHighlighter; 
    public Transform animalModel;
    private Vector3 destination;

    [HideInInspector] public SpecialTileButton specialButton;

    /// <summary>
    /// Needs an object tagged PartyMenu whose first child holds a HexCombatMenu when this component
    /// wakes, and creates the lists every other method relies on.
    /// </summary>
    private void Awake() {
        specialButton = GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().specialTileButton.GetComponent<SpecialTileButton>();
        anim = GetComponentInChildren<Animator>();
        stats = gameObject.GetComponent<PartyMemberClass>();
        combatMenuScript = gameObject.GetComponent<CombatMenu>();
        InitializeLists();
    }
 
    void Update() {
        if (movingTo) {
            anim.SetBool("isMoving", true);
            Moving();
        }
    }

    /// <summary>
    /// Clears flags and lists left over from earlier searches, then places the player highlighter
    /// on the first cell whose cellIndex equals currentIndex and refreshes the special-tile button.
    /// </summary>
    public void StartPlayerTurn() {
        anim.SetBool("isMoving", false);
        MakeAllNotVisited();
        frontierCells.Clear();
        cellsInRange.Clear();
        path.Clear();
        combatMenuScript.ActionPhase();

        for (int i = 0; i < TurnManager.instance.currentGridManager.cellArray.Count; i++)
        {
            if (TurnManager.instance.currentGridManager.cellArray[i].cellIndex == this.currentIndex) {
                MouseInput.instance.currentPlayerHighlighter = Instantiate(MouseInput.instance.playerHighlightPrefab, TurnManager.instance.currentGridManager.cellArray[i].transform.position, TurnManager.instance.currentGridManager.transform.rotation);
                break; }
        }

        specialButton.MakeInteractable();
        CheckForSpecialTiles();
    }

    /// <summary>
    /// Flank cells must be marked before the loop below, because drawing reads isFlankPosition to
    /// pick the flank marker over the walk border.
    /// </summary>
    public void CalculatePlayerRange() {
        HighlightFlankPosition();
        SetStartCellAsFrontier();
        
        // Each pass expands a snapshot of frontierCells, so cells added in a pass wait for the
        // next one and the range grows by one step per point of speed. Expanded cells are never
        // removed, so at the end frontierCells holds the start cell plus every reached cell.
        for (int i = 0; i < stats.speed; i++)
        {
            foreach(SingleCell currentCell in frontierCells.ToArray()) {
                foreach (SingleCell setCell in TurnManager.instance.currentGridManager.cellArray) {
                    
                    // Two cells are neighbours when half their summed cube-coordinate differences
                    // is 1: (0,0,0) and (1,-1,0) give (1+1+0)/2 = 1, while (2,-1,-1) gives 4/2 =
                    // 2. Flying members may enter obstacle cells; others only enter cells without
                    // one. Occupied or already visited cells are never added, so occupied cells
                    // also block paths through them.
                    if (setCell != null && setCell.hasObstacle && isFlying)
                    {
                        if ((Mathf.Abs(currentCell.cellcubeCoordinates.x - setCell.cellcubeCoordinates.x) + 
                            Mathf.Abs(currentCell.cellcubeCoordinates.y - setCell.cellcubeCoordinates.y) + 
                            Mathf.Abs(currentCell.cellcubeCoordinates.z - setCell.cellcubeCoordinates.z)) / 2f == 1f)
                        {
                            if (!setCell.hasBeenVisited && setCell.partySlot == null && setCell.enemySlot == null)
                            {
                                setCell.hasBeenVisited = true;
                                frontierCells.Add(setCell);
                            }
                        }
                    
                    } else if (setCell != null && !setCell.hasObstacle && (Mathf.Abs(currentCell.cellcubeCoordinates.x - setCell.cellcubeCoordinates.x) + 
                            Mathf.Abs(currentCell.cellcubeCoordinates.y - setCell.cellcubeCoordinates.y) + 
                            Mathf.Abs(currentCell.cellcubeCoordinates.z - setCell.cellcubeCoordinates.z)) / 2f == 1f)
                    {
                        if (!setCell.hasBeenVisited && setCell.partySlot == null && setCell.enemySlot == null)
                        {
                            setCell.hasBeenVisited = true;
                            frontierCells.Add(setCell);
                        }
                    }
                }
            }
        }
        
        // The start cell was added first, so removing index 0 leaves only the reachable cells.
        frontierCells.Remove(frontierCells[0]);

        foreach (SingleCell rangeCell in frontierCells) {
            cellsInRange.Add(rangeCell);

            // Obstacle cells reached while flying stay in range but get no marker.
            if (!rangeCell.hasObstacle) { 

                if (rangeCell.isFlankPosition) {
                    flankBorders.Add(Instantiate(MouseInput.instance.flankPrefab, rangeCell.transform.position, TurnManager.instance.currentGridManager.transform.rotation));
                } else {
                GameObject walkBorderInstantiated = Instantiate(walkBorder, rangeCell.transform.position, TurnManager.instance.currentGridManager.transform.rotation);
                walkBorderInstantiated.transform.parent = rangeCell.transform;
                tempWalkRangeBorders.Add(walkBorderInstantiated);
                
                }
            }
        }
    }

    /// <summary>
    /// Indexes cellArray directly, so a cell's position in cellArray must equal its cellIndex.
    /// Marking it visited keeps the search from re-adding it.
    /// </summary>
    private void SetStartCellAsFrontier() {
        frontierCells.Add(TurnManager.instance.currentGridManager.cellArray[this.currentIndex]);
        TurnManager.instance.currentGridManager.cellArray[this.currentIndex].hasBeenVisited = true;
    }

    /// <summary>
    /// Clicks on cells outside the range from CalculatePlayerRange are ignored.
    /// </summary>
    public void CheckClickedRange(int clickedIndex) {
        foreach (SingleCell clickedCell in cellsInRange) {
            if (clickedCell.cellIndex == clickedIndex) {
                StartMovementPhase(clickedIndex);
                break; 
            }
        }
    }

    /// <summary>
    /// The start cell's tile effects are undone here because MoveBetweenCells applies those of the
    /// landing cell. Leaving a fortified cell takes back its +1 defence, and leaving long grass
    /// restores the 1 speed it took.
    /// </summary>
    private void StartMovementPhase(int destinationIndex) {
        if (MouseInput.instance.currentPlayerHighlighter != null) {
            Destroy(MouseInput.instance.currentPlayerHighlighter);
        }

        startCell = TurnManager.instance.currentGridManager.cellArray[this.currentIndex];
        if (startCell.isFortified) { this.GetComponent<PartyMemberClass>().defence -= 1; this.GetComponent<StatusEffects>().RemoveEffect("Badger sett: +1 Defence"); }
        if (startCell.isLongGrass) { this.GetComponent<PartyMemberClass>().speed += 1; this.GetComponent<StatusEffects>().RemoveEffect("Long grass: -1 Speed"); }

        positionHighlighter.SetActive(false);
        specialButton.gameObject.SetActive(false);
        this.storedDestinationIndex = destinationIndex;
        // Resets the search so FindPath starts fresh from the current cell.
        frontierCells.Clear();
        this.MakeAllNotVisited();
        this.SetStartCellAsFrontier();
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);

        MouseInput.instance.canSwitch = false;
        

        foreach (GameObject border in tempWalkRangeBorders) {
            Destroy(border);
        }

        foreach (GameObject flankBorder in flankBorders) {
            Destroy(flankBorder);
        }

        flankBorders.Clear();
        tempWalkRangeBorders.Clear();
        // FindPath runs at once and then every 0.05 seconds until it calls CancelInvoke.
        InvokeRepeating("FindPath", 0f, 0.05f);
    }

    /// <summary>
    /// Each call expands the current frontier by one layer, searching only cellsInRange, and
    /// removes each expanded cell, so frontierCells works as a breadth-first queue. cameFrom on
    /// each newly reached cell records the neighbour it was reached from, which SetPath follows
    /// back.
    /// </summary>
    private void FindPath() {
        if (!foundDestination) {
            foreach(SingleCell currentCell in frontierCells.ToArray()) {
                foreach (SingleCell setCell in cellsInRange) {
                    if (setCell != null && 
                        (Mathf.Abs(currentCell.cellcubeCoordinates.x - setCell.cellcubeCoordinates.x) + 
                        Mathf.Abs(currentCell.cellcubeCoordinates.y - setCell.cellcubeCoordinates.y) + 
                        Mathf.Abs(currentCell.cellcubeCoordinates.z - setCell.cellcubeCoordinates.z)) / 2f == 1f) {
                            
                            if (!setCell.hasBeenVisited && setCell.partySlot == null && setCell.enemySlot == null) {
                                
                                // On reaching the destination the repeating invoke is cancelled
                                // before SetPath starts the walk.
                                if (setCell.cellIndex == storedDestinationIndex) {
                                    setCell.hasBeenVisited = true;
                                    foundDestination = true;
                                    this.CancelInvoke();
                                    this.destinationCell = setCell;
                                    setCell.cameFrom = currentCell;
                                    SetPath();
                                    break;
                                }
                                
                                setCell.cameFrom = currentCell;
                                frontierCells.Add(setCell);
                                setCell.hasBeenVisited = true;
                                
                            } 

                            
                        }
                }
                frontierCells.Remove(currentCell);
            }
        }
    }

    /// <summary>
    /// Holds the isAttacking animator flag on for one second.
    /// </summary>
    public void PlayAttackAnim() => StartCoroutine(AttackAnim());
    
    IEnumerator AttackAnim() {
        GetComponentInChildren<Animator>().SetBool("isAttacking", true);
        yield return new WaitForSeconds(1f);
        GetComponentInChildren<Animator>().SetBool("isAttacking", false);
    }

    /// <summary>
    /// Follows cameFrom from the destination back to the start cell, then drops the start cell.
    /// Example: start S, cells A and B, destination D gives [D, B, A, S], then [D, B, A] with
    /// listPosition 3. MoveBetweenCells then visits index 2 (A), then 1 (B), then 0 (D).
    /// </summary>
    private void SetPath() {
        this.path.Add(destinationCell);
        this.tempCell = destinationCell;

        while (tempCell.cellIndex != startCell.cellIndex) {
            this.path.Add(tempCell.cameFrom);
            this.tempCell = tempCell.cameFrom;
        }

        this.path.Remove(path[path.Count - 1]);
        this.listPosition = this.path.Count;
        MoveBetweenCells();
    }

    /// <summary>
    /// Called once from SetPath and then by Moving each time a waypoint is reached; once
    /// listPosition drops below 0 the walk is over.
    /// </summary>
    private void MoveBetweenCells() {
        listPosition--;

        if (this.listPosition < 0) {
            this.isTakingTurn = false;
            this.cellsInRange.Clear();
            this.path.Clear();
            this.frontierCells.Clear();
            this.foundDestination = false;
            this.movingTo = false;
            this.hasMoved = true;

            positionHighlighter.transform.position = TurnManager.instance.currentGridManager.cellArray[this.currentIndex].transform.position;
            positionHighlighter.SetActive(true);

            // Moves occupancy from the start cell to the destination and applies the destination's
            // tile effects, mirroring those removed in StartMovementPhase.
            this.startCell.partySlot = null;
            this.destinationCell.partySlot = transform.GetComponent<PlayerMovement>();
            if (destinationCell.isFortified) { transform.GetComponent<PartyMemberClass>().defence += 1; this.GetComponent<StatusEffects>().AddEffect("Badger sett: +1 Defence"); }
            if (destinationCell.isLongGrass) { transform.GetComponent<PartyMemberClass>().speed -= 1; this.GetComponent<StatusEffects>().AddEffect("Long grass: -1 Speed"); }
            
            anim.SetBool("isMoving", false);
            
            // Keeps only the y and w parts of the grid rotation so the model faces along the grid
            // without tilt.
            animalModel.transform.rotation = new Quaternion(0f, TurnManager.instance.currentGridManager.transform.rotation.y, 0f, TurnManager.instance.currentGridManager.transform.rotation.w);

            foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
            {
                if (cell.cellIndex == this.currentIndex)
                {
                    MouseInput.instance.currentPlayerHighlighter = Instantiate(MouseInput.instance.playerHighlightPrefab, cell.transform.position, TurnManager.instance.currentGridManager.transform.rotation);
                }
            }
            GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(2).transform.GetChild(2).GetComponent<CombatBackButton>().CooldownCheck(GetComponent<PartyMemberClass>());
            combatMenuScript.ActionPhase();
        }
            
        else {
            // Turns the model toward the next waypoint, then drops its x and z rotation parts so
            // it turns only about the vertical axis.
            destination = path[listPosition].transform.position;
            animalModel.LookAt(destination);
            this.animalModel.rotation = new Quaternion(0f, this.animalModel.rotation.y, 0f, this.animalModel.rotation.w);
            movingTo = true;
        }
    }

    /// <summary>
    /// Moves at 10 units per second; at 60 frames per second a step is about 0.17 units.
    /// MoveTowards stops exactly on the target, so the distance falls under 0.1 and the next
    /// waypoint is taken.
    /// </summary>
    private void Moving() {
        Vector3 directionVector = destination - transform.position;

        if(directionVector.magnitude > 0.1f) {
            transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * 10);
        }
        else {
            MoveBetweenCells();
        }
    }

    /// <summary>
    /// Clears the per-cell search and flank flags on every cell of the current grid.
    /// </summary>
    private void MakeAllNotVisited() {
        foreach(SingleCell cell in TurnManager.instance.currentGridManager.cellArray) {
            cell.hasBeenVisited = false;
            cell.isFlankPosition = false;
        }
    }

    private void InitializeLists() {
        flankBorders = new List<GameObject>();
        cellsInRange = new List<SingleCell>();
        frontierCells = new List<SingleCell>();
        path = new List<SingleCell>();
        tempWalkRangeBorders = new List<GameObject>();
    }
 
    /// <summary>
    /// Clears the range lists and markers of every party member in battle, this one included, so no
    /// earlier member's range stays drawn. It then makes this member the current turn.
    /// </summary>
    public void StartThisTurn() {

        foreach (PartyMemberClass member in TurnManager.instance.partyMembersInBattle) {
            PlayerMovement playerMov = member.GetComponent<PlayerMovement>();
            playerMov.frontierCells.Clear();
            playerMov.cellsInRange.Clear();
            
            foreach (GameObject border in playerMov.tempWalkRangeBorders) {
                Destroy(border);
            }
            
            playerMov.tempWalkRangeBorders.Clear();

            foreach (GameObject flankBorder in playerMov.flankBorders) {
                Destroy(flankBorder);
            }

            playerMov.flankBorders.Clear();
        }

        TurnManager.instance.currentTakingTurn = this.turnIndex;
        TurnManager.instance.UpdateUI();
        StartPlayerTurn();
    }

    //If player cancels or moves away from spot
    public void ClearMovementAttempt () {
        // Resets hasBeenPressed on the TriangleButton under the party menu, then undoes
        // CalculatePlayerRange's lists, flags and markers without moving.
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(0).GetComponent<TriangleButton>().hasBeenPressed = false;
        frontierCells.Clear();
        MakeAllNotVisited();
        cellsInRange.Clear();

        foreach (GameObject border in tempWalkRangeBorders) {
            Destroy(border);
        }

        foreach (GameObject flankBorder in flankBorders) {
            Destroy(flankBorder);
        }

        flankBorders.Clear();
        tempWalkRangeBorders.Clear();
    }

    /// <summary>
    /// Checks the cell of TurnManager's current player, which need not be this member. On a tunnel
    /// the button is shown with ActivateButton(2) and made interactable only if the first other
    /// tunnel cell found is empty. A mushroom uses ActivateButton(0), and any other cell hides the
    /// button.
    /// </summary>
    public void CheckForSpecialTiles() {
        foreach ( SingleCell cell in TurnManager.instance.currentGridManager.cellArray) {

            if (cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex) {
                if (cell.isTunnel) {
                    
                    specialButton.ActivateButton(2);
                    
                    foreach (SingleCell otherCell in TurnManager.instance.currentGridManager.cellArray) {
                        if (otherCell.cellIndex != TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex && otherCell.isTunnel) {
                            if (otherCell.partySlot == null && otherCell.enemySlot == null) {
                                specialButton.MakeInteractable();
                            } else {specialButton.MakeUninteractable();}
                            break;
                        }
                    }
                    break;
                    
                } else if (cell.isMushroom) {specialButton.ActivateButton(0);}
                  else {specialButton.gameObject.SetActive(false);}
                
            }

        }
    }

    /// <summary>
    /// With a single member there is no ally, so nothing is marked. For each other member, every
    /// enemy adjacent to them has the cell directly beyond it marked through FlankCalculation.
    /// </summary>
    public void HighlightFlankPosition() {
        if (TurnManager.instance.partyMembersInBattle.Count > 1) {
            List<PartyMemberClass> otherPartyMembers = new List<PartyMemberClass>();

            for (int i = 0; i < TurnManager.instance.partyMembersInBattle.Count; i++)
            {
                if (TurnManager.instance.partyMembersInBattle[i] != this.GetComponent<PartyMemberClass>()) {
                    otherPartyMembers.Add(TurnManager.instance.partyMembersInBattle[i]);
                }
            }

            foreach (PartyMemberClass singleMember in otherPartyMembers) {
                SingleCell otherMemberCell = TurnManager.instance.currentGridManager.cellArray[singleMember.GetComponent<PlayerMovement>().currentIndex];
                
                foreach (SingleCell setCellInRange in TurnManager.instance.currentGridManager.cellArray) {
                    
                    if (setCellInRange != null && 
                        (Mathf.Abs(otherMemberCell.cellcubeCoordinates.x - setCellInRange.cellcubeCoordinates.x) + 
                        Mathf.Abs(otherMemberCell.cellcubeCoordinates.y - setCellInRange.cellcubeCoordinates.y) + 
                        Mathf.Abs(otherMemberCell.cellcubeCoordinates.z - setCellInRange.cellcubeCoordinates.z)) / 2f == 1f) {
                        
                        if (setCellInRange.enemySlot != null) {
                            FlankCalculation(otherMemberCell.cellcubeCoordinates, setCellInRange.cellcubeCoordinates);
                        }
                            
                    }

                }
            }
        }
    }

    /// <summary>
    /// Reflects the ally across the enemy: ally (0,0,0) and enemy (1,-1,0) give direction (1,-1,0)
    /// and flank cell (2,-2,0). The cell is marked only if it is empty and has no obstacle.
    /// </summary>
    private void FlankCalculation (Vector3 playerPos, Vector3 enemyPos) {
        Vector3 direction = enemyPos - playerPos;
                playerPos = enemyPos + direction;
                foreach (SingleCell flankCell in TurnManager.instance.currentGridManager.cellArray) {
                    if (flankCell.cellcubeCoordinates == playerPos && flankCell.partySlot == null && flankCell.enemySlot == null && flankCell != null && !flankCell.hasObstacle) { 
                        Debug.Log("Cell Highlighted: " + flankCell.cellIndex);
                        flankCell.isFlankPosition = true;  
                    }
                }
    }
}
