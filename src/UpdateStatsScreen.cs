/*
 * Drives the stats screen. Opening it refreshes which portraits are shown or tinted and displays
 * the inventory. UpdateForItemUse puts every HoverIcon into heal mode, shows an item sprite that
 * follows the cursor and enables only the members the item can target; HoverIcon then applies the
 * item. A right click cancels, and each frame the description of the hovered inventory slot is
 * shown near the mouse.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateStatsScreen : MonoBehaviour {
    
    public bool statsScreenUp;
    public GameObject useItemPanel;
    public GameObject itemDescriptionPanel;
    public GameObject abilityPanel;
    /// <summary>
    /// HoverIcon.HealPartyMember reads this slot's heldItem and slotId; a right click sets it to
    /// null.
    /// </summary>
    public InventorySlot selectedSlot;
    public GameObject selectedItemSprite;
    public GameObject highLightedSlotSprite;
    /// <summary>
    /// Tint for portraits of members whose health is 0 or less.
    /// </summary>
    public Color diedColour;
    private Text abilityDescriptionText;
    private bool delayedOff;
	
    void Start()
    {
        abilityDescriptionText = abilityPanel.GetComponentInChildren<Text>();
        // The ability text starts on description 0 until a portrait is hovered.
        abilityDescriptionText.text = PartyManager.instance.gameObject.GetComponent<AbilityManager>().abilityDescriptions[0].text;
    }
	void Update ()
    {
        // If the use panel is open, only the panel is closed, because the item sprite is hidden
        // first and the second check then fails. Otherwise, a picked item is dropped and
        // CheckAvailablePartyMembers resets the portraits.
        if(Input.GetMouseButtonDown(1))
        {
            if (useItemPanel.activeSelf == true)
            {
                highLightedSlotSprite.SetActive(false);
                selectedItemSprite.SetActive(false);
                selectedSlot = null;
                useItemPanel.SetActive(false);
            }
            if (selectedItemSprite.activeSelf == true)
            {
                highLightedSlotSprite.SetActive(false);
                selectedSlot = null;
                selectedItemSprite.SetActive(false);
                CheckAvailablePartyMembers();
            }
        }

        // Only the first HoverIcon child is read, since heal mode is set on all icons together.
        // The item sprite sits 40 pixels right of and below the cursor.
        if(GetComponentInChildren<HoverIcon>().healMode == true)
        {
            selectedItemSprite.transform.position = new Vector3(Input.mousePosition.x + 40, Input.mousePosition.y - 40, 1); 
        }

        // The panel ends up visible only if some slot is highlighted: earlier unhighlighted slots
        // hide it, and the highlighted one shows it and stops the loop. With no slots, the panel
        // keeps its state.
        InventorySlot[] slots = GetComponentsInChildren<InventorySlot>();
        foreach(InventorySlot slot in slots)
        {
            if(slot.GetComponent<HoverItem>().highlighting == true)
            {
                itemDescriptionPanel.SetActive(true);
                itemDescriptionPanel.transform.position = new Vector3(Input.mousePosition.x - 150, Input.mousePosition.y + 75, Input.mousePosition.z);
                itemDescriptionPanel.GetComponentInChildren<Text>().text = slot.heldItem.itemDesc;
               break;
            }
            else
            {
                itemDescriptionPanel.SetActive(false);
            }
        }
    }

    public void UpdateAbilityDesc(int id)
    {
        // id indexes abilityDescriptions directly, so it must be a valid index there.
        abilityDescriptionText.text = PartyManager.instance.gameObject.GetComponent<AbilityManager>().abilityDescriptions[id].text;
    }

    public void OpenStatsScreen()
    {
        //Setting screen active
		statsScreenUp = true;
        gameObject.SetActive(true);
        CheckAvailablePartyMembers();
        CurrentInventory.instance.currentUI = CurrentInventory.instance.inventoryUI;
        CurrentInventory.instance.ShowInventory();
    }

    /// <summary>
    /// Clears heal mode, hides members not yet in the party, and tints members at 0 or less health
    /// with diedColour and the rest white. Icons match members by memberID, so an icon with no
    /// match keeps its state.
    /// </summary>
    private void CheckAvailablePartyMembers()
    {
        HoverIcon[] icons = GetComponentsInChildren<HoverIcon>();

        foreach(HoverIcon icon in icons)
        {
            icon.healMode = false;
            foreach(Partymember memb in PartyDatabase.instance.members)
            {
                if(memb.memberID == icon.id)
                {
                    //if party member has not been aquired yet, make them invisible and unclickable
                    if (memb.inParty == false)
                    {
                        icon.GetComponent<PolygonCollider2D>().enabled = false;
                        icon.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        icon.GetComponent<PolygonCollider2D>().enabled = true;
                        icon.GetComponent<Image>().enabled = true;
                    }
                    //change colour if member has died
                    if(memb.memberCurrentHealth <= 0)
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

    public void CloseStatsScreen()
	{
        highLightedSlotSprite.SetActive(false);
		useItemPanel.SetActive(false);
		statsScreenUp = false;
        gameObject.SetActive(false);
    }

    public void UpdateForItemUse()
    {
        //turn off potion panel
        useItemPanel.SetActive(false);
        // Targeting follows CurrentInventory.selectedItem, while the cursor sprite and
        // HealPartyMember read selectedSlot.heldItem.
        Item item = CurrentInventory.instance.selectedItem;
        //turn on selected item sprite, so that it is drawn onto the characters you can consume the item on
        selectedItemSprite.SetActive(true);
        selectedItemSprite.GetComponent<Image>().sprite = CurrentInventory.instance.berrySprites[selectedSlot.heldItem.itemID];
        //function to toggle options ie activate item triggers and switcht behaviour
        //also has a mouse pointer follow option so the player knows what they are doing
        
        if(item.itemID == 0)
        {
            HoverIcon[] icons = GetComponentsInChildren<HoverIcon>();

            foreach(HoverIcon icon in icons)
            {
                icon.healMode = true;
                foreach(Partymember memb in PartyDatabase.instance.members)
                {
                    if (memb.memberID == icon.id)
                    {
                        //if they are dead, intereact with them
                        if(memb.memberCurrentHealth == 0)
                        {
                            icon.GetComponent<PolygonCollider2D>().enabled = true;
                            icon.GetComponent<Image>().enabled = true;
                        }
                        else
                        {
                            icon.GetComponent<PolygonCollider2D>().enabled = false;
                            icon.GetComponent<Image>().enabled = false;
                        }
                    }
                }
            }

        }

        // Item 1 targets living members below their maximum: 12 of 20 qualifies, but 20 of 20 and
        // 0 of 20 do not. Any other item ID leaves heal mode and the portraits unchanged.
        if (item.itemID == 1)
        {
            HoverIcon[] icons = GetComponentsInChildren<HoverIcon>();

            foreach (HoverIcon icon in icons)
            {
                icon.healMode = true;
                foreach (Partymember memb in PartyDatabase.instance.members)
                {
                    if (memb.memberID == icon.id)
                    {
                        //if their current health is less than max health and can actually be healed, interact with them
                        if(memb.memberCurrentHealth < memb.memberHealth && memb.memberCurrentHealth > 0)
                        {
                            icon.GetComponent<PolygonCollider2D>().enabled = true;
                            icon.GetComponent<Image>().enabled = true;
                        }
                        else
                        {
                            icon.GetComponent<PolygonCollider2D>().enabled = false;
                            icon.GetComponent<Image>().enabled = false;
                        }
                    }
                }
            }

        }
    }


}
