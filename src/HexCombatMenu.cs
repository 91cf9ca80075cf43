/*
 * Holds the menu state and references that the combat menu's buttons read and toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class HexCombatMenu : MonoBehaviour
{
    public bool menuUp;
    public GameObject currentPlayer;
    public GameObject backHex;
    public GameObject tileDescriptionPanel;
    public Text tileDescriptionText;
    public GameObject specialTileButton;
    public GameObject cooldownIndicator;
}
