/*
 * Asks the inventory manager to heal the party member with this ID.
 */
using UnityEngine;

public class SelectForHealing : MonoBehaviour {

	public int partyMemberID;

	public void CallForHealing(){

		InventoryManager.instance.HealSelectedPartyMember(partyMemberID);
	
	}
}
