/*
 * Fills a list with four berry items in Awake, so other components read it only after this object
 * wakes. Each item is a consumable with a healing value of 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour {

	public List<Item> items = new List<Item>();

	void Awake(){
		// Each item's ID equals its index in the list, from 0 to 3. The description text, not the
		// healing field, states each berry's effect.
		items.Add(new Item ("Ressberry", 0, "Ressberry: Brings a fainted animal back to life. Its powerful effect results in a very sour taste. ", 2, Item.ItemType.Consumable, "Ressberries"));
		items.Add (new Item ("Strawberry",1, "Strawberry: Heals 5HP. Particularly sweet, a favourite of foxes and hedgehogs.", 2, Item.ItemType.Consumable, "Strawberries"));
		items.Add (new Item ("Elderberry", 2, "Elderberry: Heals 2HP over 3 turns in combat. While they dont taste the best, they can still provide strength.", 2, Item.ItemType.Consumable, "Elderberries"));
		items.Add (new Item ("Blackberry", 3, "Blackberry: Fully restores an animal's focus. These ripe berries help keep even the most distracted animals focused.", 2, Item.ItemType.Consumable, "Blackberries"));
	}


}
