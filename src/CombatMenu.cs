/*
 * Opens the party combat menu for the unit this component sits on: the combat camera point is
 * moved to this unit's own camera point, the menu is handed this unit and shown, and special tiles
 * under the unit are then checked.
 */
using UnityEngine;

public class CombatMenu : MonoBehaviour
{
    public GameObject combatMenu;
    public Transform cameraPoint;

    [HideInInspector]
    public bool actionPhase;

    void Start()
    {
        // Takes the first child of the object tagged PartyMenu, so that tag and child order must
        // exist when Start runs.
        combatMenu = GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject;
    }

    public void ActionPhase()
    {
        HexCombatMenu menuScript = combatMenu.GetComponent<HexCombatMenu>();
        TurnManager.instance.combatManager.cameraPoint.transform.position = cameraPoint.transform.position;

        menuScript.currentPlayer = gameObject;
        menuScript.menuUp = true;
        combatMenu.SetActive(true);

        GetComponent<PlayerMovement>().CheckForSpecialTiles();
    }
}
