/*
 * Describes one item: singular and plural names, ID, description, healing value, kind and icon.
 */
using UnityEngine;

[System.Serializable]
public class Item  {

	public string itemName;
	public int itemID;
	public string itemDesc;
	public Texture2D itemIcon;
	public int itemHealing;
	public ItemType itemType;
	public string pluralItemName;

	public enum ItemType{
		Consumable,
		Quest
	}
		
	public Item(){
	}

	public Item(string name, int id, string desc, int heal, ItemType type, string pluralName){

		itemName = name;
		itemID = id;
		itemDesc = desc;
		itemHealing = heal; 
		// The icon is loaded from a Resources ItemIcons folder by the item's singular name, so the
		// asset name has to match it.
		itemIcon = Resources.Load<Texture2D>("ItemIcons/" + itemName);
		itemType = type;
		pluralItemName = pluralName;

	}
}
