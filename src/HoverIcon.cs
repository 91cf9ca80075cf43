/*
 * Party-member portrait on the stats screen. Each frame it tests the mouse against its
 * PolygonCollider2D. While hovered, it scales up and pushes its sprite and id to the parent
 * StatsBanner and ability text. In heal mode, which UpdateStatsScreen sets, a left click calls
 * HealPartyMember to apply the selected berry and remove it from the slot and the inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverIcon : MonoBehaviour {
   
    private PolygonCollider2D coll;
    private float hoverScale = 1.2f;
    private float scaleTime = 0.3f;
    public int id;
    public bool healMode;
    public Vector3 originalPosition;
    void Start ()
    {
        originalPosition = transform.position;
        coll = GetComponent<PolygonCollider2D>();
    }
	
	void Update ()
    {
        // Input.mousePosition is in screen pixels, so the collider is tested against screen
        // coordinates.
        if(coll.OverlapPoint(Input.mousePosition))
        {
            HighLightIcon();
            GetComponentInParent<StatsBanner>().UpdateBanner(coll.GetComponent<Image>().sprite, id);
            GetComponentInParent<UpdateStatsScreen>().UpdateAbilityDesc(id);
            if(healMode == true)
            {
                if(Input.GetMouseButtonDown(0))
                {
                    HealPartyMember(GetComponentInParent<UpdateStatsScreen>(), id);
                }
                
            }
        }
        else
        {
            LowLightIcon();
        }
        
	}


    private void HighLightIcon()
    {
        if (transform.localScale.x <= hoverScale)
        {
            // Lerp(1.2, 1, 0.3) is a constant 1.14, so hovering sets the scale straight to 1.14
            // rather than easing toward 1.2.
            transform.localScale = new Vector3(Mathf.Lerp(hoverScale, 1f, scaleTime), Mathf.Lerp(hoverScale, 1f, scaleTime), 1);

        }
    }

    private void LowLightIcon()
    {
        if (transform.localScale.x >= 1f)
        {
            // Lerp(1, 1.2, 0.3) is 1.06, so an icon that is not hovered sits at 1.06 once its
            // scale is at least 1.
            transform.localScale = new Vector3(Mathf.Lerp(1f, hoverScale, scaleTime), Mathf.Lerp(1f, hoverScale, scaleTime), 1);

        }
    }

    /// <summary>
    /// Applies the berry selected on the stats screen to member id, consumes it from the slot and
    /// the inventory, then refreshes the screen. Also used by InventoryManager.
    /// </summary>
    public static void HealPartyMember(UpdateStatsScreen screen, int id)
    {

        // Item 0 sets health to the maximum whatever its current value. Item 1 adds 5 and clamps,
        // e.g. 18 of 20 becomes 23, then 20.
        if(screen.selectedSlot.heldItem.itemID == 0)
        {
            //full heal the party member
            PartyDatabase.instance.members[id].memberCurrentHealth = PartyDatabase.instance.members[id].memberHealth;
        } 

        if(screen.selectedSlot.heldItem.itemID == 1)
        {
            PartyDatabase.instance.members[id].memberCurrentHealth += 5;
            if(PartyDatabase.instance.members[id].memberCurrentHealth >= PartyDatabase.instance.members[id].memberHealth)
            {
                PartyDatabase.instance.members[id].memberCurrentHealth = PartyDatabase.instance.members[id].memberHealth;
            }
        }


        screen.highLightedSlotSprite.SetActive(false);
        screen.selectedItemSprite.SetActive(false);
        // The slot and the matching inventory entry, found by slotId, are both cleared, so the
        // berry is used up once.
        screen.selectedSlot.heldItem = null;

        CurrentInventory.instance.currentItems[screen.selectedSlot.slotId] = null;
        CurrentInventory.instance.slotFilled[screen.selectedSlot.slotId] =  false;
        //when clicking refresh as if u just opened the stats screen
        screen.OpenStatsScreen();


    }
}
