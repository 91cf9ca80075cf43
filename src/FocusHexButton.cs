/*
 * Closes the first child of the object tagged PartyMenu, along with that menu's special tile
 * button and cooldown indicator, and then shows the focus hex.
 */
using UnityEngine;

public class FocusHexButton : MonoBehaviour
{
    public GameObject focusHex;

    public void OpenFocusMenu()
    {
        //closing the move menu when you click focus
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().specialTileButton.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(false);

        focusHex.SetActive(true);
    }
}
