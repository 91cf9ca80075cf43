using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;


/// <summary>
/// Drives one enemy's turn: flood-fill its reachable cells, score them, pick a destination, path to
/// it, walk it, then hand over to EnemyAttacks.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
	public int turnIndex;
	public List<SingleCell> cellsInRange;
	List<SingleCell> frontierCells;
    List<SingleCell> path;
	List<GameObject> movementValues;
	List<SingleCell> partyPositions;
	public GameObject valueLabel;
	List<GameObject> tempValues;
	public EnemyClass stats;
	public int currentIndex; // A number that refers to the position this enemy is in the cellArray. Used for calculations
	[HideInInspector]
	public int originalCellIndex;
	[HideInInspector]
	public Vector3 originalPosition;
	/// <summary> A variable used in conjunction with the path list in order to allow sequential travel between frontier cells.
	/// </summary>
	int listPosition;
	int storedDestinationIndex;
	[HideInInspector] public GameObject positionHighlighter;
    /// <summary>
    /// Used for debugging movement cell values.
    /// </summary>
    public bool showMovementValues;
    public bool hasMoved;
    public GameObject animalModel;
    private bool foundDestination;
    private bool movingTo;
    private Vector3 destination;
    private SingleCell startCell;
    private SingleCell destinationCell;
    private SingleCell tempCell;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
	{
		InitializeLists();
		originalCellIndex = currentIndex;
		originalPosition = transform.position;
		stats = GetComponent<EnemyClass>();
		anim = GetComponentInChildren<Animator>();
	}

	void InitializeLists()
	{
		partyPositions = new List<SingleCell>();
		frontierCells = new List<SingleCell>();
		path = new List<SingleCell>();
		cellsInRange = new List<SingleCell>();
		tempValues = new List<GameObject>();
	}

	// Update is called once per frame
	void Update()
	{
		if (movingTo)
		{
			Moving();
		}
	}

    /// <summary>
    /// Called by the Turn Manager when it is the Enemies' turn. Performs calculations necessary for them to move.
    /// </summary>
	public void StartEnemyTurn() // Called by Turn Manager when it is the enemies' turn
	{
		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in current room
		{
			if (cell.cellIndex == currentIndex) // If that cell's index is that of the enemy
			{
				startCell = cell; // The enemy's start cell is the cell whose index it shares
			}
		}

		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in current room
		{
			cell.hasBeenVisited = false; // Its should show that it hasn't been visited yet this turn.
			cell.aiMovementValue = 0; // And its AI movement value should be reset.
		}
		CalculateEnemyRange();
	}

	void CalculateEnemyRange() // This also works as a "spread" as a result of how it's done, so could be interesting when it comes to making other enemy behaviours.
	{
		SetStartAsFrontier(); // Code calls a function telling it the starting cell is the first frontier cell (start of the path)

		// Each pass grows the flood by one ring, so the reach is at most speed steps from the
		// start cell.
		for (int i = 0; i < stats.speed; i++) // Cycle through this code as many times as the enemy's speed stat
		{
			// ToArray snapshots the frontier, so cells added in this pass are only expanded on the
			// next pass; the list is never emptied, so every pass rescans all earlier cells too.
			foreach (SingleCell cell in frontierCells.ToArray()) // Cycle through each cell at the end of the current path
			{
				foreach (SingleCell surroundingCell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in the room
				{
					// Cube-coordinate hex distance is (|dx|+|dy|+|dz|)/2, so a result of 1 means
					// the two cells are neighbours, e.g. (0,0,0) and (1,-1,0) give (1+1+0)/2 = 1.
					if (surroundingCell != null && (Mathf.Abs(cell.cellcubeCoordinates.x - surroundingCell.cellcubeCoordinates.x) + // If the cubecoordinate compared to the current home cell is only a distance of 1
					Mathf.Abs(cell.cellcubeCoordinates.y - surroundingCell.cellcubeCoordinates.y) +
					Mathf.Abs(cell.cellcubeCoordinates.z - surroundingCell.cellcubeCoordinates.z)) / 2 == 1 &&
					!surroundingCell.hasBeenVisited && surroundingCell.partySlot == null && surroundingCell.enemySlot == null && !surroundingCell.hasObstacle) // AND it hasn't been checked this frame AND there's no party AND no other enemy AND no obstacle
					{
						surroundingCell.hasBeenVisited = true; // Tell the code this cell has been "visited" and shouldn't be re-added to the queue
						frontierCells.Add(surroundingCell); // Add it to the frontier cells list so the system knows this is a new possibility for paths.
					}
				}
			}
		}
		// Index 0 is always the start cell, since SetStartAsFrontier adds it first.
		frontierCells.Remove(frontierCells[0]); // Remove the starting cell from the frontier since it can't be potential movement

		if (frontierCells.Count != 0) // If there are theoretically frontier ends for the path
		{
			foreach (SingleCell potentialPath in frontierCells) // Cycle through the list of possible destinations
			{
				cellsInRange.Add(potentialPath); // Add each possible destination to the list of cells the enemy can move to.
			}
		}
		CalculateCellValue();
	}

	void SetStartAsFrontier() // Start algorithm
	{
		frontierCells.Add(startCell); // Add the cell the enemy is in to the list of potential destinations
		TurnManager.instance.currentGridManager.cellArray[currentIndex].hasBeenVisited = true; // And tell the code that cell has been visited.
	}

	void CalculateCellValue() // Called on enemy to find cell desirability
	{
		// Sets how many of the best-scoring cells the random pick draws from; it drops by 3 for
		// each flank case found, so it can go to zero or below.
		int movementMax = 3;
		partyPositions.Clear(); // Party members may have moved since this enemy's last turn
		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in the room
		{
			if (cell.partySlot != null && !cell.partySlot.isStealthed) // If there is a party member that can be targeted
			{
				partyPositions.Add(cell); // Add it as a potential target
			}
		}

		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in the room
		{
			// Reset once per cell, so the scores for every visible party member add up.
			cell.aiMovementValue = 0;
			foreach (SingleCell partyMember in partyPositions) // Cycle through each of the party position in the current room
			{
				float distanceFromPartyMember = (Mathf.Abs(cell.cellcubeCoordinates.x - partyMember.cellcubeCoordinates.x) +
					Mathf.Abs(cell.cellcubeCoordinates.y - partyMember.cellcubeCoordinates.y) +
					Mathf.Abs(cell.cellcubeCoordinates.z - partyMember.cellcubeCoordinates.z)) / 2; // Distance between cell and each of party cells

				if (distanceFromPartyMember == 1) // If we are in 1 square of attacking distance
				{
					if (cell.enemySlot != null && cell.enemySlot.currentIndex != cell.cellIndex) // If we are in 1 square of an ally enemy who is not in their tile (assumes currentIndex - for target's position may differ from where cell we are decreasing value of would be)
					{
						movementMax -= 3;
						IncreaseFlankCellValue(cell.enemySlot, partyMember.partySlot); // Increase the chance of going to an ally's flanking position instead
					}
					cell.aiMovementValue += 4; // Prioritise movement spaces near party members.
				}
				if (distanceFromPartyMember > 1 && distanceFromPartyMember <= 3) // If we're close to a party member
				{
					cell.aiMovementValue += 3; // Slightly prioritise squares close to them
				}
				if (distanceFromPartyMember > 3 && distanceFromPartyMember <= 6) // If we're close to a party member
				{
					cell.aiMovementValue += 2; // Slightly prioritise squares close to them
				}
				if (distanceFromPartyMember > 6 && distanceFromPartyMember <= 9) // If we're close to a party member
				{
					cell.aiMovementValue += 1; // Slightly prioritise squares close to them
				}
			}

			if (showMovementValues) // If showing debugging text
			{
				GameObject text = Instantiate(valueLabel, new Vector3(cell.transform.position.x - 0.5f, // Show the movement value via text
					cell.transform.position.y, cell.transform.position.z + 1), valueLabel.transform.rotation);
				tempValues.Add(text);
				TextMesh theText = text.GetComponent<TextMesh>();
				theText.text = cell.aiMovementValue.ToString();
			}
		}

        // Sort is ascending by aiMovementValue; reversing puts the highest scores first, so the
        // random pick is drawn from the top of the list.
        cellsInRange.Sort(SortByMovementValue); // Sort cells based on AI movement value
        cellsInRange.Reverse(); // And reverse order to best option is first (descending order)

        // With no reachable cell the enemy skips moving and goes straight to its attack step.
        if (cellsInRange.Count == 0)
        {
			cellsInRange.Clear();
			path.Clear();
			frontierCells.Clear();
			foundDestination = false;
			movingTo = false;
			anim.SetBool("isMoving", false);
			foreach (GameObject visual in tempValues) // Destroy debugging text
			{
				Destroy(visual);
			}
			tempValues.Clear();
			GetComponent<EnemyAttacks>().WaitForAttack();
			return;
		}
		// Caps the pick range so an index never runs past the list, e.g. 2 cells in range turn a
		// max of 3 into 1.
		if (movementMax >= cellsInRange.Count) // Prevents errors if there aren't high value cells
		{
			movementMax = cellsInRange.Count - 1; // And ensures haven't gone 1 too high for index
		}
		// Random.Range with ints excludes the upper bound, so a max of 3 picks index 0, 1 or 2,
		// and a max of 0 or less always gives index 0.
		destinationCell = cellsInRange[Random.Range(0, movementMax)];
		storedDestinationIndex = destinationCell.cellIndex;

		BeginMovementPhase();
    }

	/// <summary>
	/// Mirrors the ally enemy through the party member: flank = party + (party - enemy), e.g. enemy
	/// (0,0,0) and party (1,-1,0) give flank (2,-2,0). Only a cell with no enemy in it gets the
	/// bonus.
	/// </summary>
	void IncreaseFlankCellValue(EnemyMovement enemy, PlayerMovement partyMember)
	{
		Vector3 enemyCube = Vector3.zero;
		Vector3 partyCube = Vector3.zero;

		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
		{
			if (cell.cellIndex == enemy.currentIndex)
            {
				enemyCube = cell.cellcubeCoordinates;
				print(enemyCube);
			}
			if (cell.cellIndex == partyMember.currentIndex)
			{
				partyCube = cell.cellcubeCoordinates;
				print(partyCube);
			}
		}

		Vector3 difference = partyCube - enemyCube; // This much further from party go to get flank position
		enemyCube = partyCube + difference; // Get flank position co-ordinates
		print(enemyCube);

		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray)
		{
			if (cell.cellcubeCoordinates == enemyCube && cell.enemySlot == null)
			{
				print("Spotted flank position");
				cell.aiMovementValue += 3; // Increase by 3 to match attack cell
			}
		}
	}

	static int SortByMovementValue(SingleCell c1, SingleCell c2)
	{
		return c1.aiMovementValue.CompareTo(c2.aiMovementValue);
	}

	void BeginMovementPhase()
	{
		positionHighlighter.SetActive(false);
		frontierCells.Clear(); // Clear the frontier for new calculations
		foreach (SingleCell cell in TurnManager.instance.currentGridManager.cellArray) // Cycle through each cell in the room
		{
			// The range pass left cells marked visited, so the flags are cleared before the path
			// search reuses them.
			cell.hasBeenVisited = false; // Allow enemies to travel to cells they couldn't before (solves problems with cells being blocked off from former enemy position under certain scenarios)
		}
		SetStartAsFrontier(); // And set enemy's current position to start algorithm
		// Leaving long grass gives back the speed point taken when the enemy stopped there.
		if (startCell.isLongGrass)
        {
			GetComponent<EnemyClass>().speed++;
			GetComponent<StatusEffects>().RemoveEffect("Long grass: -1 Speed");
		}
		// The search grows one ring every 0.05 seconds until it reaches the destination;
		// CancelInvoke stops it.
		InvokeRepeating("FindPath", 0, 0.05f); // Find path to destination
	}

	/// <summary>
	/// Only cells in cellsInRange are searched, so the path stays inside the reachable area found
	/// earlier.
	/// </summary>
	void FindPath() // Run constantly until path established
	{
		if (!foundDestination) // If haven't found destination
		{
			foreach (SingleCell cell in frontierCells.ToArray()) // Cycle through each cell in current path
			{
				foreach (SingleCell surroundingCell in cellsInRange) // And cells enemy can potentially reach
				{
					if (surroundingCell != null && (Mathf.Abs(cell.cellcubeCoordinates.x - surroundingCell.cellcubeCoordinates.x) + // If the co-ordinates are close between the cell and what it could potentially reach
					Mathf.Abs(cell.cellcubeCoordinates.y - surroundingCell.cellcubeCoordinates.y) +
					Mathf.Abs(cell.cellcubeCoordinates.z - surroundingCell.cellcubeCoordinates.z)) / 2 == 1 &&
					!surroundingCell.hasBeenVisited && surroundingCell.partySlot == null && surroundingCell.enemySlot == null) // AND it hasn't been checked this frame AND there's no party AND no other enemy
					{
						if (surroundingCell.cellIndex == storedDestinationIndex) // Found destination
						{
							surroundingCell.hasBeenVisited = true; // Tell the code this cell has been "visited" and shouldn't be re-added to the queue
							foundDestination = true; // We've found the destination cell
							CancelInvoke();
							destinationCell = surroundingCell; // And it is the surrounding cell we're at right now
							surroundingCell.cameFrom = cell; // Its previous cell is the cell it's one cell away from.
							SetPath(); // Reconstruct the path.
							// The break only leaves the inner loop; the outer loop keeps going
							// this tick, but foundDestination stops later ticks.
							break;
						}
						surroundingCell.cameFrom = cell;
						frontierCells.Add(surroundingCell); // Add it to the frontier cells list so the system knows this is a new possibility for paths.
						surroundingCell.hasBeenVisited = true; // Tell the code this cell has been "visited" and shouldn't be re-added to the queue
					}
				}
				frontierCells.Remove(cell); // With this cell done, remove it from the frontier and go onto next cell
			}
		}
	}

	/// <summary>
	/// Follows cameFrom back from the destination, so path runs destination-first; the start cell
	/// is then dropped from the end.
	/// </summary>
	void SetPath() // Called when destination has been found to retrace pathfinding steps before movement
	{
		path.Add(destinationCell); // Destination cell is included in path
		tempCell = destinationCell; // This is the current "Where Am I" we are at right now
		// Relies on every cell on the route having cameFrom set in this search; otherwise this
		// loop does not reach the start cell.
		while (tempCell.cellIndex != startCell.cellIndex)
		{
			path.Add(tempCell.cameFrom); // Add where we are to the end of the path list, until reach starting cell
			tempCell = tempCell.cameFrom; // Step 1 cell back
		}
		path.Remove(path[path.Count - 1]); // Remove starting cell
		listPosition = path.Count; // Last cell to be moved to in sequence
		MoveBetweenCells();
	}

	/// <summary>
	/// Walks path from its end toward index 0, one cell each time Moving arrives, so the enemy goes
	/// from the start toward the destination.
	/// </summary>
	void MoveBetweenCells() // Called when need to move to/between frontier cells
    {
		listPosition--; // Move backwards through path to move back to which cells he's moved through
		if (listPosition < 0) // If reached end of path
		{
			cellsInRange.Clear();
			path.Clear();
			frontierCells.Clear();
			foundDestination = false;
			movingTo = false;
			anim.SetBool("isMoving", false);
			animalModel.transform.rotation = new Quaternion(0, animalModel.transform.rotation.y, 0, animalModel.transform.rotation.w);
			// The cells swap enemySlot only when the walk ends, so other enemies see this enemy at
			// its start cell until it arrives.
			startCell.enemySlot = null; // Default, free up space for movement now done from original cell
			destinationCell.enemySlot = this; // But mark space enemy is now in new cell

			EnemyAttacks enemy = GetComponent<EnemyAttacks>();
			// Stopping in long grass costs one speed until the enemy's next move starts.
			if (destinationCell.isLongGrass)
            {
				transform.GetComponent<EnemyClass>().speed--;
				GetComponent<StatusEffects>().AddEffect("Long grass: -1 Speed");
			}
            foreach (GameObject visual in tempValues) // Destroy debugging text
			{
				Destroy(visual);
			}
			tempValues.Clear();
			positionHighlighter.transform.position = destinationCell.transform.position;
			positionHighlighter.SetActive(true);
			enemy.WaitForAttack();
			return; // Stop the method from executing any more code so we don't get errors or infinite loops.
		}
		destination = path[listPosition].transform.position; // Destination is position of cell for listPosition in path list
		animalModel.transform.LookAt(destination);
        animalModel.transform.rotation = new Quaternion(0, animalModel.transform.rotation.y, 0, animalModel.transform.rotation.w);
        movingTo = true;
        anim.SetBool("isMoving", true);
		// Move to next cell over as frame to make sprite move, so wait until destination reached to trigger this again
	}

	void Moving()
	{
		Vector3 moveDirection = destination - transform.position; // Get the vector to the new cell being moved to
		// Steps at 8 units a second and stops on the cell centre, so a long frame can't overshoot
		// it.
		if (moveDirection.magnitude > 0.1f) // If far away still
		{
			transform.position = Vector3.MoveTowards(transform.position, destination, Time.deltaTime * 8); // Continue to move towards it
		}
		else // If close enough
		{
			MoveBetweenCells(); // Move to the next cell in the path sequence
		}
	}
}
