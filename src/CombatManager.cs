/*
 * Moves the game from overworld exploration into a hex-grid fight and back. BeginCombat freezes
 * the overworld player, hides followers, shows enemies, builds the grid and opens party selection.
 * SpawnPartyMembers creates the chosen members, and ChooseStartingLocation marks free cells in the
 * grid's first row. Each cell index passed to MoveToStartingPosition then walks the current member
 * there over several frames through Update and Moving. ActivatePlayer hands over to the next
 * spawned member until numberOfPartyMembers reaches zero and the TurnManager starts; after a ress
 * the same walk ends in TurnManager.FinishRess instead. EndCombat restores the overworld,
 * followers and UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatManager : MonoBehaviour
{
    /// <summary>
    /// True from BeginCombat until the last step of EndCombat.
    /// </summary>
    public bool inCombat;
    /// <summary>
    /// Counts members still to be placed: SpawnPartyMembers spawns this many, and ActivatePlayer
    /// lowers it by one per placement and starts the turn order when it reaches zero.
    /// </summary>
    public int numberOfPartyMembers;
    /// <summary>
    /// Prefabs of the chosen members in placement order; Start empties it, so it must be filled
    /// again before SpawnPartyMembers reads its first numberOfPartyMembers entries.
    /// </summary>
    public List<GameObject> partyMemberObjects;
    /// <summary>
    /// Spawned members not yet handed over; entry 0 is the one being placed, because ActivatePlayer
    /// drops the front entry after each placement.
    /// </summary>
    [HideInInspector] public List<GameObject> spawnedPartyMembers;
    /// <summary>
    /// isTutorialFight leaves one party slot in the selection menu and isSecondFight leaves two;
    /// isTutorialFight also makes EndCombat add the wolf cub as a follower.
    /// </summary>
    public bool isTutorialFight;
    public bool isSecondFight;
    public bool hasTutorial;
    GameObject enterCombatCanvas;
    [HideInInspector] public GameObject player;
    [HideInInspector] public GameObject overworldPlayer;
    /// <summary>
    /// Its EnterCombatTrigger fightIndex selects special handling: index 10 hides every
    /// ButtonManager button for the fight and reverts through BadgerRevert at the end.
    /// </summary>
    public GameObject combatTrigger;
    public GameObject wolfPup;
    /// <summary>
    /// Camera target during combat; SpawnPartyMembers points the camera here, and the end of
    /// placement copies it into staticPoint.
    /// </summary>
    public GameObject cameraPoint;
    public GameObject staticPoint;
    private TurnManager tManager;
    public List<GameObject> enemies;
    /// <summary>
    /// Spawn positions by member order; needs at least numberOfPartyMembers entries.
    /// </summary>
    public GameObject[] startingPoints;
    public GridManager currentGridGenerator;
    public GameObject walkRangeBorder;

    //DUPLICATED VARIABLES//
    public bool waitingForPlayerInput;
    /// <summary>
    /// destination, isMoving and storedIndex carry one walk from MoveToStartingPosition to Moving,
    /// which runs each frame while isMoving is true.
    /// </summary>
    Vector3 destination;
    bool isMoving;
    int storedIndex;
    //------------------//


    [HideInInspector]
    public List<SingleCell> startingPositions;
    /// <summary>
    /// Border markers on the free starting cells; DeleteStartingBorders destroys them all and
    /// empties the list.
    /// </summary>
    [HideInInspector]
    public List<GameObject> tempBorders;
    TurnManager turnManager;

    /// <summary>
    /// Finds the TurnManager, the Player-tagged object and the OverworldWolfCub object by tag or
    /// name, so all three must exist and be active when this runs.
    /// </summary>
    void Start()
    {
        tManager = GameObject.FindGameObjectWithTag("TurnManager").GetComponent<TurnManager>();
        overworldPlayer = GameObject.FindGameObjectWithTag("Player");
        turnManager = FindObjectOfType<TurnManager>();
        tempBorders = new List<GameObject>();
        startingPositions = new List<SingleCell>();
        partyMemberObjects = new List<GameObject>();
        numberOfPartyMembers = 0;
        wolfPup = GameObject.Find("OverworldWolfCub");
    }

    /// <summary>
    /// Continues a walk started by MoveToStartingPosition, one step per frame, until Moving clears
    /// isMoving.
    /// </summary>
    private void Update()
    {
        if (isMoving)
        {
            Moving();
        }
    }

    /// <summary>
    /// EnterCombatTrigger calls this when the player walks in; it leaves the game in the party
    /// selection menu with the grid built and the overworld player stopped.
    /// </summary>
    public void BeginCombat()
    {
        enterCombatCanvas = PauseMenu.instance.enterCombatPanel;
        // Shown first: GetComponentInChildren finds nothing on a hidden panel.
        enterCombatCanvas.SetActive(true);
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().currentCombatManager = this;
        PauseMenu.instance.combatMenuUp = true;
        PauseMenu.instance.viewBattlefieldButton.SetActive(true);
        // The inventory stays locked for the fight and is unlocked again in EndCombat.
        GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().CannotOpenInventory();

        MusicManager.instance.BattleStart();
        inCombat = true;
        turnManager.currentlyInCombat = true;

        // Overworld followers are hidden for the fight and shown again in EndCombat.
        foreach (GameObject ob in overworldPlayer.GetComponent<OverworldFollowers>().followers)
        {
            ob.SetActive(false);
        }

        foreach (GameObject enemy in enemies)
        {
            enemy.SetActive(true);
        }

        PartyManager.instance.currentCombatManager = this;
        // The grid must exist before its manager goes to the TurnManager and before
        // ChooseStartingLocation reads its cells.
        currentGridGenerator.GenerateGrid();
        tManager.currentGridManager = currentGridGenerator;
        MouseInput.instance.combatManager = this;

        // Setting the agent's destination to its own position halts any path in progress before
        // movement control is switched off.
        overworldPlayer.GetComponent<NavMeshAgent>().destination = overworldPlayer.transform.position;
        overworldPlayer.GetComponent<NavMeshMovement>().enabled = false;
        // The overworld player's first child is hidden for the fight and shown again in EndCombat.
        overworldPlayer.transform.GetChild(0).gameObject.SetActive(false);


        // The start button is made non-interactable before the menu checks which members are
        // available.
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().enterCombatButton.interactable = false;
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().CheckAvailablePartyMembers();

        // All three slots are shown first so each fight starts from the full set; the flags below
        // then hide the extra ones.
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[0].gameObject.SetActive(true);
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[1].gameObject.SetActive(true);
        enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[2].gameObject.SetActive(true);

        if (isTutorialFight)
        {
            enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[1].gameObject.SetActive(false);
            enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[2].gameObject.SetActive(false);
        }

        if (isSecondFight)
        {
            enterCombatCanvas.GetComponentInChildren<EnterCombatMenu>().slots[2].gameObject.SetActive(false);
        }

        //badgers
        if(combatTrigger.GetComponent<EnterCombatTrigger>().fightIndex == 10)
        {
            // For fight index 10 every ButtonManager button is hidden; EndCombat shows them all
            // again for the same index.
            for(int i = 0; i < GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().buttons.Length; i++)
            {
                GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().buttons[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Instantiates one member per starting point in the chosen order, turns each model to the
    /// grid's rotation, and makes entry 0 the first to place, marked by a fresh highlighter. Index
    /// i names the new entry only while spawnedPartyMembers starts empty.
    /// </summary>
    public void SpawnPartyMembers()
    {
        //instantiate the chosen party members in order
        for (int i = 0; i < numberOfPartyMembers; i++)
        {
            spawnedPartyMembers.Add(Instantiate(partyMemberObjects[i], startingPoints[i].transform.position,
                Quaternion.identity));
            spawnedPartyMembers[i].GetComponent<PlayerMovement>().animalModel.transform.rotation = currentGridGenerator.transform.rotation;
        }

        //assign the first party member in the turn order to the "current player"
        player = spawnedPartyMembers[0];
        MouseInput.instance.currentPlayerHighlighter = Instantiate(MouseInput.instance.partyHighlighter,
            player.transform.position, Quaternion.identity);

        //set the camera input to the first player
        GameObject.FindGameObjectWithTag("MainCamera").GetComponentInParent<CameraMovement>().target = cameraPoint;
    }

    /// <summary>
    /// Scans only indices 0 to gridWidth - 1, which BuildGrid gives to the row at z = 0, so members
    /// start only on that row; with gridWidth 8 it checks cells 0 to 7.
    /// </summary>
    public void ChooseStartingLocation()
    {
        for (int i = 0; i < currentGridGenerator.gridWidth; i++)
        {
            // Cells destroyed by CheckForGridObstacles compare equal to null under Unity's object
            // rules and are skipped.
            if (currentGridGenerator.cellArray[i] != null)
            {
                Ray ray = new Ray(currentGridGenerator.cellArray[i].transform.position, Vector3.up);
                RaycastHit hit;

                // A blocking or no-fly obstacle within 5 units above the cell's centre keeps the
                // cell out of the starting set.
                if (Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "GridObstacle"
                    || Physics.Raycast(ray, out hit, 5f) && hit.transform.tag == "NoFlyObstacle")
                {
                    continue;
                }

                startingPositions.Add(currentGridGenerator.cellArray[i]);
            }
        }

        foreach (SingleCell cell in startingPositions)
        {
            // Borders are created in startingPositions order, so tempBorders[i] marks
            // startingPositions[i].
            tempBorders.Add(Instantiate(walkRangeBorder, cell.transform.position,
                currentGridGenerator.transform.rotation));
        }
        // Set while a starting cell is expected; MoveToStartingPosition clears it for the walk and
        // ActivatePlayer sets it again for the next member.
        waitingForPlayerInput = true;

    }

    /// <summary>
    /// Acts only if clickedIndex matches a cell in startingPositions; otherwise only the idle
    /// animation changes. On a match it removes that cell's border, records the walk's target and
    /// index, deletes the highlighter and turns the model toward the cell.
    /// </summary>
    public void MoveToStartingPosition(int clickedIndex)
    {
        //go back to idle animation before walking to next position
        Animator playerAnimator = player.GetComponentInChildren<Animator>();
        playerAnimator.SetBool("isMoving", false);

        if (turnManager.hasRessed)
        {
            player.GetComponent<PlayerMovement>().positionHighlighter.SetActive(false);
        }

        for (int i = 0; i < startingPositions.Count; i++)
        {
            if (startingPositions[i].cellIndex == clickedIndex)
            {
                tempBorders[i].SetActive(false);
                // Removing the border at i here, and the cell at the same index in ActivatePlayer,
                // keeps the two lists aligned.
                tempBorders.Remove(tempBorders[i]);

                waitingForPlayerInput = false;
                destination = currentGridGenerator.cellArray[clickedIndex].transform.position;
                isMoving = true;
                storedIndex = clickedIndex;

                Destroy(MouseInput.instance.currentPlayerHighlighter);
                player.GetComponentInChildren<Animator>().SetBool("isMoving", true);
                Transform lookAt = player.transform.GetChild(0).transform;
                lookAt.LookAt(destination);
                // Zeroing the x and z parts leaves only a turn about the vertical axis, so the
                // model faces the cell without tilting.
                lookAt.rotation = new Quaternion(0, lookAt.rotation.y, 0, lookAt.rotation.w);
            }
        }
    }

    /// <summary>
    /// On arrival it either ends a ress placement or finishes a normal one through ActivatePlayer.
    /// </summary>
    void Moving()
    {
        Vector3 difference = destination - player.transform.position;
        // Arrival is checked before each step, so the walk ends once within 0.1 units and may stop
        // up to that far short of the centre; at 60 frames per second each step is about 0.13
        // units.
        if (difference.magnitude > 0.1f)
        {
            // Moves at 8 units per second and stops on the cell, however long the frame.
            player.transform.position = Vector3.MoveTowards(player.transform.position, destination, Time.deltaTime * 8);
        }
        else
        {
            // The start cell is the member's from now on, as a walk's arrival makes it.
            currentGridGenerator.cellArray[storedIndex].partySlot = player.GetComponent<PlayerMovement>();

            //after a ress the member waits in place and the ress is finished
            if (turnManager.hasRessed)
            {
                player.transform.GetComponentInChildren<Animator>().SetBool("isMoving", false);
                // The model's first child returns to the grid's rotation so placed members all
                // face the same way.
                player.transform.GetChild(0).transform.rotation = currentGridGenerator.transform.rotation;
                isMoving = false;

                player.GetComponent<PlayerMovement>().positionHighlighter.SetActive(true);

                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);

                //reset camera target to combat
                FindObjectOfType<CameraMovement>().hoverOver = false;
                turnManager.currentlyInCombat = true;
                FindObjectOfType<CameraMovement>().target = cameraPoint;

                DeleteStartingBorders();
                turnManager.FinishRess();
                // Returning here skips ActivatePlayer, so a ressed member neither lowers
                // numberOfPartyMembers nor changes the placement queue.
                return;
            }
            else
            {
                player.transform.GetComponentInChildren<Animator>().SetBool("isMoving", false);
                player.transform.GetChild(0).transform.rotation = currentGridGenerator.transform.rotation;
            }
            
            isMoving = false;
            // ActivatePlayer reads storedIndex, so it runs before any new walk can overwrite it.
            ActivatePlayer();
        }
    }

    /// <summary>
    /// Leaves no borders behind, so later placements start with none.
    /// </summary>
    void DeleteStartingBorders()
    {
        foreach (GameObject tile in tempBorders)
        {
            Destroy(tile);
        }
        tempBorders.Clear();
    }

    /// <summary>
    /// Removes the placed cell from the free set, enables the member's movement, attack and combat
    /// menu components, and counts it. With three members the count drops to 2, 1, then 0, and only
    /// the third call starts the TurnManager; the first two bring the next spawned member to the
    /// front.
    /// </summary>
    void ActivatePlayer()
    {
        //activate player components
        startingPositions.Remove(currentGridGenerator.cellArray[storedIndex]);
        player.GetComponent<PlayerMovement>().enabled = true;
        player.GetComponent<PlayerAttacks>().enabled = true;
        player.GetComponent<CombatMenu>().enabled = true;

        numberOfPartyMembers--;

        if (numberOfPartyMembers == 0)
        {
            DeleteStartingBorders();
            tManager.enabled = true;
            tManager.combatManager = this;

            // A copy of cameraPoint is left at its current spot as staticPoint before turns begin.
            staticPoint = Instantiate(cameraPoint, cameraPoint.transform.position, Quaternion.identity);

            tManager.InvokeTurnManager();

        }
        else
        {
            // The placed member leaves the front, so entry 0 becomes the next to place; once the
            // count hits zero the last member stays in the list.
            spawnedPartyMembers.Remove(spawnedPartyMembers[0]);
            player = spawnedPartyMembers[0];
            MouseInput.instance.currentPlayerHighlighter = Instantiate(MouseInput.instance.partyHighlighter,
            player.transform.position, Quaternion.identity);

            waitingForPlayerInput = true;
        }
    }

    /// <summary>
    /// Undoes what BeginCombat changed, restoring inventory, stats screen, overworld player and
    /// followers after clearing the TurnManager's abilities and combat UI and copying battle health
    /// back.
    /// </summary>
    public void EndCombat()
    {
        //badgers
        if(combatTrigger.GetComponent<EnterCombatTrigger>().fightIndex == 10)
        {
            // BadgerRevert must sit on this same object for fight index 10.
            gameObject.GetComponent<BadgerRevert>().ReactivateBadgers();

            for (int i = 0; i < GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().buttons.Length; i++)
            {
                GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().buttons[i].SetActive(true);
            }
        }

        TurnManager.instance.partyMemberAbilities.Clear();
        TurnManager.instance.combatInterface.ResetCombatUI();

        GameObject.Find("UI Button Canvas").GetComponent<ButtonManager>().CanOpenInventory();
        InventoryManager.instance.stopManualOpen = false;
        InventoryManager.instance.inCombat = false;
        ToggleStatsScreen.instance.inCombat = false;
        SaveManager.instance.DeleteTempSave();

        // The agent is enabled before its destination is set, and the destination is its own
        // position so the player stays put when control returns.
        overworldPlayer.GetComponent<NavMeshAgent>().enabled = true;
        overworldPlayer.GetComponent<NavMeshAgent>().destination = overworldPlayer.transform.position;
        overworldPlayer.transform.GetChild(0).gameObject.SetActive(true);
        overworldPlayer.GetComponent<NavMeshMovement>().enabled = true;

        MusicManager.instance.BattleEnd();

        //takes the current health values for each party member from the members in the battle
        //and saves it to the party member in the overworldplayer's followers
        //(This is done so the character does not have to be loaded through a save just to save
        //their current health in between battles)
        foreach (PartyMemberClass memberInBattle in TurnManager.instance.partyMembersInBattle)
        {
            memberInBattle.UpdateCurrentHealth();
        }

        foreach (GameObject ob in overworldPlayer.GetComponent<OverworldFollowers>().followers)
        {
            ob.SetActive(true);
        }

        //This should trigger after the first battle

        if (isTutorialFight)
        {
            wolfPup.GetComponent<NavMeshAgent>().enabled = true;
            wolfPup.GetComponent<OverworldPartyMovement>().enabled = true;
            // The cub joins the followers list, so later fights hide and reshow it with the
            // others.
            overworldPlayer.GetComponent<OverworldFollowers>().followers.Add(wolfPup);

            PartyNotification.instance.SendCustomNotification("The Wolf Cub is now following you!",
                MouseInput.instance.wolfCubPortrait);
        }

        inCombat = false;
    }
}
