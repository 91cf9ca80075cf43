/*
 * Holds one inventory slot's number and the item placed in it.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour {

	public int slotId;
	public Item heldItem;
}
