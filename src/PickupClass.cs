/*
 * A collectable in the world. While the player is within pickupDistance it shows a prompt, and
 * pressing E calls Pickup. Pickup starts the parent bush's search, then, if any inventory slot is
 * empty, adds pickupID once and hides the mesh and prompt. It also disables this script, so the
 * object cannot be picked up again.
 */
using UnityEngine;

public class PickupClass : MonoBehaviour, ICollectable {
	
	public GameObject parentBush;
	GameObject player;
	public float pickupDistance = 5f;
	public Canvas pickupUI;
	public int pickupID;
	public int sceneID;
	SearchBush search;


	// Use this for initialization
	void Start () {
		search = parentBush.GetComponent<SearchBush>();
		player = GameObject.FindWithTag("Player");
		pickupUI.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		//only show text prompt if in range of the player
		if (Vector3.Distance(transform.position, player.transform.position) <= pickupDistance){
			pickupUI.enabled = true;
			if (Input.GetKeyDown(KeyCode.E)){
				Pickup();
			}
		}
		else if (Vector3.Distance(transform.position, player.transform.position) > pickupDistance){
			if (pickupUI.enabled){
				pickupUI.enabled=false;
			}
		}
	}

	public void Pickup(){

		// The search starts even when every slot is full and nothing is collected.
		search.StartSearch();

		for (int i=0; i<CurrentInventory.instance.slotFilled.Count; i++){
			if (!CurrentInventory.instance.slotFilled[i]){
				CurrentInventory.instance.AddItemToInventory(pickupID);
				GetComponentInChildren<MeshRenderer>().enabled = false;
				pickupUI.enabled = false;
				GetComponent<PickupClass>().enabled = false;
				break;
			}
		
		}


	
	}
}
