/*
 * Passes the use-button press to the parent stats screen's item-use handler.
 */
using UnityEngine;

public class UseBerry : MonoBehaviour {
	
	public void ButtonPressed(){
		GetComponentInParent<UpdateStatsScreen>().UpdateForItemUse();		
	}
}
