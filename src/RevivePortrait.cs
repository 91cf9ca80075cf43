/*
 * A left click over its 2D collider revives the party member at index id, but only if the victory
 * screen recorded that member as dead. It adds the saved member's animal ID back to the party,
 * then closes the revive screen.
 */
using UnityEngine;

public class RevivePortrait : MonoBehaviour {

	public int id;
	private PolygonCollider2D coll;

	// Use this for initialization
	void Start () {
		coll = GetComponent<PolygonCollider2D>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if (coll.enabled){
			if (coll.OverlapPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y))){
				if (Input.GetMouseButtonDown(0)){

					if (VictoryScreen.instance.partyMemberDied[id]){
						TurnManager.instance.AddPartyMember(VictoryScreen.instance.savedMembers[id].animalID);
						PauseMenu.instance.ressberryScreenUp = false;
						PauseMenu.instance.ressberryScreen.SetActive(false);
					}

				}
			}
		}
	
	}
}
