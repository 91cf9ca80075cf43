/*
 * One triangle of the hex combat menu. Each frame it sets its colour from hasBeenPressed, and
 * button 2 shows the current ability's name. On hover, buttons 1 to 4 update the shared
 * description panel. A left click goes to a sibling component chosen by buttonID. A pressed button
 * keeps the hover colour and ignores the mouse until something clears hasBeenPressed, as
 * CurrentInventory.UseItem does when it sets the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriangleButton : MonoBehaviour
{
    public int buttonID;
    PolygonCollider2D myCollider;
    Image buttonSprite;
    Color32 baseColor;
    public Color32 hoverColor;
    public bool hasBeenPressed;

    // Start is called before the first frame update
    void Start()
    {
        myCollider = GetComponent<PolygonCollider2D>();
        buttonSprite = GetComponent<Image>();
        baseColor = buttonSprite.color;
    }

    // Update is called once per frame
    void Update()
    {
        if(hasBeenPressed == true)
        {
            // Hover colour is set again below when the mouse is over an unpressed button, so
            // hovering wins for that frame.
            buttonSprite.color = hoverColor;
        }
        else
        {
            buttonSprite.color = baseColor;
        }
        

        if(buttonID == 2)
        {
            //update ability name on button
            transform.GetChild(1).GetComponent<Text>().text = GetComponentInParent<HexCombatMenu>().currentPlayer.GetComponent<BaseAbility>().abilityName;
        }

        // The focus button becomes pressed when the current player has no focus left, which blocks
        // it.
        if(TurnManager.instance.currentPlayer.GetComponent<FocusCounter>().currentFocus <= 0 && buttonID == 4)
        {
            hasBeenPressed = true;
        }

        // Only unpressed buttons react, so a pressed button can neither be hovered nor clicked
        // again.
        if(myCollider.OverlapPoint(Input.mousePosition) && hasBeenPressed == false)
        {
            buttonSprite.color = hoverColor;
            if(buttonID == 2)
            {
                GetComponentInParent<HexCombatMenu>().tileDescriptionPanel.SetActive(true);
                GetComponentInParent<HexCombatMenu>().tileDescriptionText.text = PartyManager.instance.GetComponent<AbilityManager>().GetAbilityDescription(GetComponentInParent<HexCombatMenu>().currentPlayer.GetComponent<BaseAbility>().abilityName);
            }
            else if(buttonID > 0 && buttonID < 5)
            {
                // Buttons 1, 3 and 4 hide the ability description. Buttons 0 and 5 to 9 leave the
                // panel as it is.
                GetComponentInParent<HexCombatMenu>().tileDescriptionPanel.SetActive(false);
            }

            if (Input.GetMouseButtonDown(0))
            {
                //move
                if(buttonID == 0)
                {
                    // Move is the only action here that marks its own button pressed. Any other
                    // button gets the flag from outside.
                    hasBeenPressed = true;
                    GetComponent<MovePlayerButton>().MoveThePlayer();
                    
                }
                //attack
                if(buttonID == 1)
                {
                    GetComponent<AttackButton>().Attack();
                }
                //ability
                if (buttonID == 2)
                {
                    GetComponent<UseAbilityButton>().CallAbility();
                }
                //end
                if (buttonID == 3)
                {
                    GetComponent<EndTurnButton>().FinishTurn();
                }
                //focus
                if (buttonID == 4)
                {
                    GetComponent<FocusHexButton>().OpenFocusMenu();
                }
                //item
                if (buttonID == 5)
                {
                    GetComponent<UseItemButton>().UseItem();
                }
                //back
                if (buttonID == 6)
                {
                    GetComponent<CombatBackButton>().GoBack();
                }
                //add attack
                if (buttonID == 7)
                {
                    // Buttons 7 to 9 pass 0, 1 or 2 to FocusBoost for attack, defence or speed.
                    GetComponent<FocusBoost>().StatToBoost(0);
                }
                //add defence
                if (buttonID == 8)
                {
                    GetComponent<FocusBoost>().StatToBoost(1);
                }
                //add speed
                if (buttonID == 9)
                {
                    GetComponent<FocusBoost>().StatToBoost(2);
                }
            }
        }
    }
}
