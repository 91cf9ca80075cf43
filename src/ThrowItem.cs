/*
 * Discards the selected slot's item. It clears the slot's highlight, empties the matching
 * inventory entry, refreshes the inventory display and hides the use panel.
 */
using UnityEngine;

public class ThrowItem : MonoBehaviour {

	public void OnButtonPressed(){
		InventorySlot slot = GetComponentInParent<UpdateStatsScreen>().selectedSlot;
		slot.GetComponent<HoverItem>().highlighting = false;
		GetComponentInParent<UpdateStatsScreen>().highLightedSlotSprite.SetActive(false);

		InventorySlot[] slots = GetComponentInParent<UpdateStatsScreen>().GetComponentsInChildren<InventorySlot>();

		// The child slot at each index up to inventoryLimit is matched by slotId, so the child
		// order has to line up with the inventory's lists.
		for (int i=0; i<CurrentInventory.instance.inventoryLimit; i++){
			if (slots[i].slotId==slot.slotId){
				slot.heldItem=null;
				CurrentInventory.instance.slotFilled[i]=false;
				CurrentInventory.instance.currentItems[i]=null;
			}	
		
		}
		
		CurrentInventory.instance.ShowInventory();
		GetComponentInParent<UpdateStatsScreen>().useItemPanel.SetActive(false);



	}


}
