/*
 * Runs the party selection screen shown before combat. CheckAvailablePartyMembers shows only icons
 * for members in the party and tints those at 0 health; DragIcon moves icons into slots through
 * WithinSnapDistance and SnapIcon. CheckFilledSlots records which slots are filled and enables the
 * enter button by the current fight's rule. SelectPartyMembers passes the chosen members' combat
 * prefabs to the current CombatManager and resets the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnterCombatMenu : MonoBehaviour
{

    //list of party members
    public Sprite defaultIcon;
    [HideInInspector]
    public Transform heldIcon;
    public int snapDistance;
    public Button enterCombatButton;
    [HideInInspector]
    public CombatManager currentCombatManager;
    public Color diedColour;
    //only takes the prefabs of the party members selected,
    //list clears when new combat menu opens

    public List<int> partyIdList;

    [HideInInspector]
    public Transform closestSlot;

    public GameObject[] slots = new GameObject[3];
    /// <summary>
    /// Entries follow the order GetComponentsInChildren returns slots, which SelectPartyMembers
    /// treats as the order of the slots array.
    /// </summary>
    public bool[] slotFilled = new bool[3];

    void Start()
    {
        //display the first icon
        TriggerBannerUpdate(defaultIcon, 0);
        partyIdList = new List<int>();
    }

    // Update is called once per frame
    void Update()
    {
        if(heldIcon != null)
        {
            // Keeps the dragged icon under the cursor each frame.
            heldIcon.position = Input.mousePosition;
        }
    }

    public void CheckAvailablePartyMembers()
    {
        //checks which members can be selected for combat
        DragIcon[] icons = GetComponentsInChildren<DragIcon>();

        foreach (var icon in icons)
        {
            foreach (var partyMember in PartyDatabase.instance.members)
            {
                // Icons are matched by memberID here, whereas DragIcon and SelectPartyMembers use
                // the id directly as an index into members.
                if (partyMember.memberID == icon.id)
                {
                    if (!partyMember.inParty)
                    {
                        icon.GetComponent<PolygonCollider2D>().enabled = false;
                        icon.GetComponent<Image>().enabled = false;
                    }

                    else
                    {
                        icon.GetComponent<PolygonCollider2D>().enabled = true;
                        icon.GetComponent<Image>().enabled = true;
                    }

                    if (partyMember.memberCurrentHealth <= 0)
                    {
                        icon.GetComponent<Image>().color = diedColour;
                    }

                    else
                    {
                        icon.GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
    }

    public void SnapIcon()
    {
        // For an occupied slot, the new icon takes its place and the old one is sent home through
        // DropIcon, which also clears heldIcon and rechecks the slots.
        if(closestSlot.GetComponent<PartySelectionSlot>().iconHeld != null) 
        {
            closestSlot.GetComponent<PartySelectionSlot>().holdingIcon = true;
            heldIcon.position = closestSlot.position;
            Transform displacedIcon = closestSlot.GetComponent<PartySelectionSlot>().iconHeld;
            closestSlot.GetComponent<PartySelectionSlot>().iconHeld = heldIcon.transform;
            displacedIcon.GetComponent<DragIcon>().DropIcon();
        }

        else
        {
            closestSlot.GetComponent<PartySelectionSlot>().holdingIcon = true;
            heldIcon.GetComponent<DragIcon>().beingHeld = true;
            closestSlot.GetComponent<PartySelectionSlot>().iconHeld = heldIcon.transform;
            heldIcon.position = closestSlot.position;
            heldIcon = null;
        }


        CheckFilledSlots();
        
    }

    public void CheckClosestSlot()
    {
        PartySelectionSlot[] slots = GetComponentsInChildren<PartySelectionSlot>();

        foreach (var slot in slots)
        {
            if (Vector3.Distance(heldIcon.transform.position, slot.transform.position) < snapDistance)
            {
                // Only a slot that holds the lifted icon is cleared; other nearby slots are left
                // as they are.
                slot.GetComponentInParent<PartySelectionSlot>().CheckSlot();
            }
        }
    }

    /// <summary>
    /// Returns the first slot in child order that lies within snapDistance, not the nearest; with
    /// snapDistance 50 and slots at 30 and 10 away, the earlier child wins.
    /// </summary>
    public bool WithinSnapDistance(Vector3 currentIconPos)
    {
        closestSlot = null;

        PartySelectionSlot[] slots = GetComponentsInChildren<PartySelectionSlot>();

        foreach (var slot in slots)
        {
            if (Vector3.Distance(currentIconPos, slot.transform.position) < snapDistance)
            {
                closestSlot = slot.transform;
                return true;
            }
        }

        return false;
    }

    //checks which slots are currently filled to display the correct members in combat

    public void CheckFilledSlots()
    {
        PartySelectionSlot[] slots = GetComponentsInChildren<PartySelectionSlot>();
        
        // t follows the slot order and must stay below slotFilled's length of three.
        int t = 0;


        foreach (var slot in slots)
        {
            if (slot.GetComponent<PartySelectionSlot>().holdingIcon)
            {
                slotFilled[t] = true;
            }

            else
            {
                slotFilled[t] = false;
            }

            t++;
        }



        //allow to enter combat if party is not empty

        //if this is the tutorial fight, make sure the fox is selected
        if(PartyManager.instance.currentCombatManager.isTutorialFight)
        {
            // The tutorial fight opens the button only when slot 0 is filled.
            if (slotFilled[0])
            {
                enterCombatButton.interactable = true;
            }

            else
            {
                enterCombatButton.interactable = false;
            }
        }
        //check that the number is 2 for second fight
        else if (PartyManager.instance.currentCombatManager.isSecondFight)
        {
            // In the second fight only slots 0 and 1 count toward opening the button.
            if (slotFilled[0] || slotFilled[1])
            {
                enterCombatButton.interactable = true;
            }

            else
            {
                enterCombatButton.interactable = false;
            }
        }

        else
        {
            if (slotFilled[0] || slotFilled[1] || slotFilled[2])
            {
                enterCombatButton.interactable = true;
            }

            else
            {
                enterCombatButton.interactable = false;
            }
        }



        
    }

    public void SelectPartyMembers()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // Each filled slot adds its icon's id and raises the combat manager's party count by
            // one.
            if (slotFilled[i])
            {
                partyIdList.Add(slots[i].GetComponent<PartySelectionSlot>().iconHeld.GetComponent<DragIcon>().id);
                PartyManager.instance.currentCombatManager.numberOfPartyMembers++;
            }
        }

        foreach (var selectedParty in partyIdList)
        {
            // The id is used as an index into members to pick up that member's combat prefab.
            PartyManager.instance.currentCombatManager.partyMemberObjects.Add(PartyDatabase.instance.members[selectedParty].combatPrefab);
        }

        // Resetting after the ids are used returns every icon and slot to its start state for the
        // next combat menu.
        ResetSelectionCanvas();
    }

    void ResetSelectionCanvas()
    {
        DragIcon[] icons = GetComponentsInChildren<DragIcon>();

        foreach (var icon in icons)
        {
            icon.transform.position = icon.originalPosition;
        }

        PartySelectionSlot[] slots = GetComponentsInChildren<PartySelectionSlot>();

        foreach (var slot in slots)
        {
            slot.iconHeld = null;
            slot.holdingIcon = false;
            slot.gameObject.SetActive(true);
        }

        partyIdList.Clear();

        //close menu
        PauseMenu.instance.enterCombatPanel.SetActive(false);

    }


    public void TriggerBannerUpdate(Sprite spr, int id)
    {
        GetComponentInChildren<StatsBanner>().UpdateBanner(spr, id);
    }
}
