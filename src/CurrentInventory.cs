/*
 * Keeps a fixed-size inventory as two parallel lists, one for items and one for filled flags, and
 * copies them onto the InventorySlot and CombatItem children of currentUI by index. Items go into
 * the first free slot, and pickups made within 0.1 s of each other are reported in one
 * notification. During combat, ShowUsableItems marks which berries the current player can use.
 * UseItem then applies the berry to TurnManager's current player, empties the slot and returns
 * control to the hex combat menu. A ressberry is the exception: it opens a selection screen, and
 * its slot is emptied only later, when UsedCombatRessberry is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentInventory : MonoBehaviour
{
    public GameObject inventoryUI, combatInventoryUI, currentUI, combatDescPanel;
    public GameObject[] slotBlockers;
    public Sprite[] berrySprites;
    public List<Item> currentItems;
    public List<bool> slotFilled;
    /// <summary>
    /// The number of entries in currentItems and slotFilled, and of UI slots read. Index i of both
    /// lists and the i-th slot child of currentUI all describe the same slot.
    /// </summary>
    public int inventoryLimit = 12;
    /// <summary>
    /// Holds the slot whose ressberry is waiting on the ressberry screen, until UsedCombatRessberry
    /// empties it.
    /// </summary>
    InventorySlot usingItem;
    public Item selectedItem;

    /// <summary>
    /// Counts the pickups made since the last notification was sent.
    /// </summary>
    int itemsCollected = 0;

    public static CurrentInventory instance;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
        itemsCollected = 0;
        currentItems = new List<Item>();
        // Pads both lists to inventoryLimit entries so that every slot index can be read, with
        // null and false meaning an empty slot.
        for (int i = 0; i < inventoryLimit; i++)
        {
            currentItems.Add(null);
            slotFilled.Add(false);
        }
    }

    public void ShowInventory()
    {
        InventorySlot[] slots = currentUI.GetComponentsInChildren<InventorySlot>();

        for (int i = 0; i < inventoryLimit; i++)
        {
            if (slotFilled[i])
            {
                slots[i].heldItem = currentItems[i];
                // The sprite index is the itemID, so berrySprites needs one entry for each ID plus
                // index 4, which is used for an empty slot.
                slots[i].GetComponent<Image>().sprite = berrySprites[currentItems[i].itemID];
                slots[i].GetComponent<PolygonCollider2D>().enabled = true;
            }
            else
            {
                slots[i].heldItem = null;
                slots[i].GetComponent<Image>().sprite = berrySprites[4];
                // A disabled collider makes CombatItem.Update skip this slot, so an empty slot
                // can't be hovered or clicked.
                slots[i].GetComponent<PolygonCollider2D>().enabled = false;
            }
        }
    }

    public void LoadItemToInventory(int itemId)
    {
        //add to Item to inventory without showing notification
        for (int i = 0; i < inventoryLimit; i++)
        {
            // Takes the first free slot. When all slots are filled the loop ends without storing
            // anything and the item is dropped.
            if (!slotFilled[i])
            {
                slotFilled[i] = true;
                currentItems[i] = GetComponent<ItemDatabase>().items[itemId];
                break;
            }
        }
    }

    public void AddItemToInventory(int itemId)
    {
        //add to Item to inventory
        for (int i = 0; i < inventoryLimit; i++)
        {
            if (!slotFilled[i])
            {
                slotFilled[i] = true;
                currentItems[i] = GetComponent<ItemDatabase>().items[itemId];
                break;
            }
        }

        //only show item notification once per frame
        StartCoroutine(QueueNotification(itemId));
    }

    /// <summary>
    /// Every pickup starts one of these coroutines and increments the shared count. The first
    /// coroutine to finish its 0.1 s wait reports the total. For example, three pickups in one
    /// frame give "Picked Up x3" followed by the plural name of the item from that first call.
    /// </summary>
    IEnumerator QueueNotification(int _itemId)
    {
        itemsCollected++;
        yield return new WaitForSeconds(0.1f);
        if (itemsCollected > 1)
        {
            ActionNotification.instance.SendNotification("Picked Up x" + itemsCollected + " " + GetComponent<ItemDatabase>().items[_itemId].pluralItemName);
        }
        else
        {
            ActionNotification.instance.SendNotification("Picked Up x" + itemsCollected + " " + GetComponent<ItemDatabase>().items[_itemId].itemName);
        }
        itemsCollected = 0;
        // Cancels the other coroutines still waiting, so a batch of pickups produces a single
        // message.
        StopAllCoroutines();
    }

    public void ShowUsableItems()
    {
        foreach (GameObject mask in slotBlockers)
        {
            mask.SetActive(false);
        }

        // This relies on the CombatItem children being in the same order as currentItems, and on
        // there being at least as many of them as items.
        CombatItem[] slots = currentUI.GetComponentsInChildren<CombatItem>();
        foreach (CombatItem slot in slots)
        {
            // Clears every flag first, so only the checks below can make a slot usable.
            slot.usable = false;
        }

        for (int i = 0; i < currentItems.Count; i++)
        {
            if (currentItems[i] != null)
            {
                PartyMemberClass pmc = TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>();
                //ressberry
                if (currentItems[i].itemID == 0)
                {
                    // A ressberry is always offered, whatever the current player's state.
                    slots[i].usable = true;
                }

                //wig berry
                if (pmc.currentHealth < pmc.maxHealth && currentItems[i].itemID == 1)
                {
                    slots[i].usable = true;
                }

                //elder berry
                if (pmc.currentHealth < pmc.maxHealth && currentItems[i].itemID == 2 && !TurnManager.instance.currentPlayer.GetComponent<Elderberry>())
                {
                    // An elderberry is offered only when the current player is hurt and has no
                    // Elderberry component yet, so two of them can't heal over the same turns.
                    slots[i].usable = true;
                }

                //fizz berry
                if (pmc.GetComponent<FocusCounter>().currentFocus < pmc.focus && currentItems[i].itemID == 3)
                {
                    // A fizz berry is offered only when the player's current focus is below their
                    // focus maximum.
                    slots[i].usable = true;
                }
            }
        }
    }

    /// <summary>
    /// Callers must pass a filled slot, because heldItem.itemID is read before any check.
    /// </summary>
    public void UseItem(InventorySlot usedSlot)
    {
        //ressberry
        if (usedSlot.heldItem.itemID == 0)
        {
            PauseMenu.instance.ressberryScreen.SetActive(true);
            PauseMenu.instance.ressberryScreenUp = true;
            usingItem = usedSlot;
            SetUpRessberryScreen();
            // Returns before the slot-clearing steps below, so the ressberry stays in the
            // inventory until UsedCombatRessberry runs.
            return;
        }
        //wig berry
        else if (usedSlot.heldItem.itemID == 1)
        {
            PartyMemberClass temp = TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>();

            temp.currentHealth += 5;
            // Heals 5 and clamps to the maximum. For example, 8 of 10 becomes 13 and is then
            // clamped to 10.
            if (temp.currentHealth >= temp.maxHealth)
            {
                temp.currentHealth = temp.maxHealth;
            }

            TurnManager.instance.UpdateUI();

            StartCoroutine(PlayParticleEffect());
        }
        //elder berry
        else if (usedSlot.heldItem.itemID == 2)
        {
            // Adds the component and runs its first heal immediately. The Elderberry then counts
            // its remaining heals on its own.
            Elderberry elder = TurnManager.instance.currentPlayer.AddComponent<Elderberry>();
            elder.Heal();
        }
        //fizz berry
        else if (usedSlot.heldItem.itemID == 3)
        {
            FocusCounter temp = TurnManager.instance.currentPlayer.GetComponent<FocusCounter>();
            // Refills focus to the player's full focus value.
            temp.currentFocus = TurnManager.instance.currentPlayer.GetComponent<PartyMemberClass>().focus;
        }

        // 'null' and 'false' are default value for items, showing empty slot
        currentItems[usedSlot.slotId] = null;
        slotFilled[usedSlot.slotId] = false;
        // Closes the item UI and reopens the first child of the PartyMenu object with its backHex
        // hidden.
        combatDescPanel.SetActive(false);
        currentUI.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
        // Marks the TriangleButton on that menu's fifth child as pressed. TriangleButton then
        // draws it in its hover colour and ignores hovering and clicks on it.
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(4).GetComponent<TriangleButton>().hasBeenPressed = true;
    }

    /// <summary>
    /// Finishes a ressberry started in UseItem, using the slot stored in usingItem. It repeats
    /// UseItem's clear-and-return steps.
    /// </summary>
    public void UsedCombatRessberry()
    {
        // 'null' and 'false' are default value for items, showing empty slot
        currentItems[usingItem.slotId] = null;
        slotFilled[usingItem.slotId] = false;
        combatDescPanel.SetActive(false);
        currentUI.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().backHex.SetActive(false);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(4).GetComponent<TriangleButton>().hasBeenPressed = true;
    }

    IEnumerator PlayParticleEffect()
    {
        // Sets the player's FocusParticles focus to 4 for one second and then back to 0.
        TurnManager.instance.currentPlayer.GetComponentInChildren<FocusParticles>().focus = 4;
        yield return new WaitForSeconds(1f);
        TurnManager.instance.currentPlayer.GetComponentInChildren<FocusParticles>().focus = 0;
    }

    void SetUpRessberryScreen()
    {
        //get how many characters to display ready
        int numShownMembers = VictoryScreen.instance.savedMembers.Count;

        // Members not found among partyMembersInBattle keep a health of 0.
        int[] healthOfCharacters = new int[VictoryScreen.instance.savedMembers.Count];

        //turn saved members to portraits
        for (int i = 0; i < numShownMembers; i++)
        {
            FindObjectOfType<CombatInterface>().SelectPortrait(PauseMenu.instance.ressberryScreen.GetComponent<RessberryScreen>().portraitTemplates[i],
                VictoryScreen.instance.savedMembers[i].animalName, VictoryScreen.instance.savedMembers[i]);
        }

        //set healths
        for (int i = 0; i < numShownMembers; i++)
        {
            healthOfCharacters[i] = 0;

            for(int j = 0; j < TurnManager.instance.partyMembersInBattle.Count; j++)
            {
                // Matches the saved member and the battle member by reference, taking the health
                // of the battle member that matches.
                if(VictoryScreen.instance.savedMembers[i] == TurnManager.instance.partyMembersInBattle[j])
                {
                    healthOfCharacters[i] = TurnManager.instance.partyMembersInBattle[j].currentHealth;
                }
            }
        }

        //reset healthbars
        GameObject[] healthbars = PauseMenu.instance.ressberryScreen.GetComponent<RessberryScreen>().healthbars;

        Text[] nameHealthtext = PauseMenu.instance.ressberryScreen.GetComponent<RessberryScreen>().nameHealthText;

        // Hides every bar first, so bars beyond the number of saved members stay hidden.
        for(int i = 0; i < healthbars.Length; i++)
        {
            healthbars[i].SetActive(false);
        }

        //set characters to display
        int nameHealthCounter = 0;
        for(int i = 0; i < numShownMembers; i++)
        {
            healthbars[i].SetActive(true);
            // Names and health strings are interleaved in nameHealthText: member i uses entry 2i
            // for its name and entry 2i+1 for its health. This needs twice as many texts as saved
            // members.
            nameHealthtext[nameHealthCounter].text = VictoryScreen.instance.savedMembers[i].animalName;

            nameHealthCounter++;

            nameHealthtext[nameHealthCounter].text = healthOfCharacters[i] + "/" + VictoryScreen.instance.savedMembers[i].maxHealth;

            nameHealthCounter++;

            // The float cast keeps the division fractional. For example, a member with 3 of 10
            // health shows "3/10" and a ring filled to 0.3.
            float currentHealth = (float)healthOfCharacters[i];
            PauseMenu.instance.ressberryScreen.GetComponent<RessberryScreen>().healthRings[i].fillAmount = currentHealth / VictoryScreen.instance.savedMembers[i].maxHealth;
        }
    }
}
