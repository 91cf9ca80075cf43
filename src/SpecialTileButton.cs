using UnityEngine;
using UnityEngine.UI;

public class SpecialTileButton : MonoBehaviour
{
    private int currentTileIndex;
    private string effectText;

    //for mushroom 
    SingleCell markedCell;

    /// <summary>
    /// tileIndex 0 is a mushroom and 2 a tunnel. Any other index keeps the old label, and
    /// ButtonPushed then does nothing.
    /// </summary>
    public void ActivateButton(int tileIndex)
    {
        //store the index for the event
        currentTileIndex = tileIndex;

        // Re-enables the Button component, which UseMushroom disables; interactable is a separate
        // flag used by tunnels.
        gameObject.GetComponent<Button>().enabled = true;

        //turn it on first
        gameObject.SetActive(true);

        //set the text depending on the tile
        if(tileIndex == 0) //mushroom
        {
            GetComponentInChildren<Text>().text = "Eat Mushroom";
        }

        if (tileIndex == 2) //tunnel
        {
            GetComponentInChildren<Text>().text = "Use Tunnel";
        }
    }

    public void ButtonPushed()
    {
        //depending on the tile, have to do different things

        if(currentTileIndex == 0)
        {
            UseMushroom();
        }

        if(currentTileIndex == 2)
        {
            UseTunnel();
        }
    }


    //check the tile

    void UseMushroom()
    {
        //you can only use a mushroom once
        gameObject.GetComponent<Button>().enabled = false;

        //destroying the mushroom sprite thats on the tile

        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Finds the cell under the current player by matching cellIndex.
            if(cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex)
            {
                markedCell = cell;
                break;
            }
        }

        // The ray starts at the cell centre and points up, so the mushroom object must sit above
        // the cell within 5 units.
        Ray ray = new Ray(markedCell.transform.position, Vector3.up);

        RaycastHit hit;

        //check around at over 5 in height to find the mushroom icon and destroy it
        if (Physics.Raycast(ray, out hit, 5f))
        {
            if (hit.transform.tag == "CombatMushroom")
            {
                Destroy(hit.transform.gameObject);
            }
        }

        //make is so a mushroom cant be used more than once
        markedCell.isMushroom = false;

        //activating the mushroom effect from the mushroom effect script
        TurnManager.instance.GetComponent<MushroomEffect>().DelayedMushroomEffect(TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>(), markedCell);
    }
    //change the player
    void UseTunnel()
    {
        


        // The old cell is found first, while currentIndex still names it, because currentIndex is
        // overwritten during the move.
        foreach (var cell in TurnManager.instance.currentGridManager.cellArray)
        {
            if (cell.cellIndex == TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex)
            {
                markedCell = cell;
                break;
            }
        }

        foreach (var tunnelCell in TurnManager.instance.currentGridManager.cellArray)
        {
            // Takes the first other tunnel in cellArray order; with several tunnels the rest are
            // never chosen.
            if (tunnelCell.cellIndex != TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex && tunnelCell.isTunnel == true)
            {
                //move the player to this position
                TurnManager.instance.currentPlayer.transform.position = tunnelCell.transform.position;
                TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().positionHighlighter.transform.position = tunnelCell.transform.position;
                TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>().currentIndex = tunnelCell.cellIndex;

                TurnManager.instance.currentPlayer.GetComponent<CombatMenu>().ActionPhase();

                //assign the cell new values
                tunnelCell.partySlot = TurnManager.instance.currentPlayer.GetComponent<PlayerMovement>();
                // The button goes non-interactable after one use until MakeInteractable turns it
                // back on.
                gameObject.GetComponent<Button>().interactable = false;

                //make sure mouse highlighter updates to the right one
                MouseInput.instance.currentPlayerHighlighter.transform.position = tunnelCell.transform.position;

                break;
            }
        }
        
        //remove member from the cell that they were just on
        markedCell.partySlot = null;
    }

    public void MakeInteractable()
    {
        gameObject.GetComponent<Button>().interactable = true;
    }

    public void MakeUninteractable()
    {
        gameObject.GetComponent<Button>().interactable = false;
    }
}
