/*
 * Makes an inventory slot react to the mouse while its 2D collider is enabled. Hovering resizes
 * the icon and sets highlighting. A left click opens the parent stats screen's use panel if it is
 * hidden, placing the highlight sprite on this slot and recording the slot and its item as the
 * current selection.
 */
using UnityEngine;

public class HoverItem : MonoBehaviour {

	private PolygonCollider2D coll;
	private float hoverScale = 0.25f;
	public bool highlighting;
	private float scaleTime = 0.3f;

	// Use this for initialization
	void Start () {

		coll = GetComponent<PolygonCollider2D>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if (coll.enabled){ 
			// The mouse position is tested in raw screen pixels, without conversion to world
			// space.
			if (coll.OverlapPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y))){
			
				HighlightIcon();
				highlighting = true;
				if (Input.GetMouseButtonDown(0)){
					if (GetComponentInParent<UpdateStatsScreen>().useItemPanel.activeSelf==false){
						ShowUsePanel();
						
					}
				}
			}
			else {
				LowLightIcon();
				highlighting = false;

			
			}
		
		}
	
	}

	//Shows a panel to allow use or discard
	private void ShowUsePanel(){
		GetComponentInParent<UpdateStatsScreen>().highLightedSlotSprite.SetActive(true);
		GetComponentInParent<UpdateStatsScreen>().highLightedSlotSprite.transform.position = transform.position;


		GameObject usePanel = GetComponentInParent<UpdateStatsScreen>().useItemPanel;
		usePanel.SetActive(true);
		CurrentInventory.instance.selectedItem = GetComponent<InventorySlot>().heldItem;
		// The panel appears 70 pixels right of and 30 pixels below the pointer.
		usePanel.transform.position = new Vector3(Input.mousePosition.x + 70, Input.mousePosition.y - 30, Input.mousePosition.z);
		GetComponentInParent<UpdateStatsScreen>().selectedSlot = GetComponent<InventorySlot>();

		// The use button is enabled for item IDs 0 and 1 and disabled for any other ID.
		if (GetComponent<InventorySlot>().heldItem.itemID == 0 || GetComponentInChildren<InventorySlot>().heldItem.itemID == 1){
			usePanel.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
		}
		else {
			usePanel.GetComponentInChildren<UnityEngine.UI.Button>().interactable = false;
		}

	}

		
	private void HighlightIcon () 
	{
		// Each branch sets one fixed scale rather than animating. Lerp(0.25, 0.1, 0.3) gives 0.205
		// here, and Lerp(0.1, 0.25, 0.3) gives 0.145 when the pointer leaves.
		if (transform.localScale.x <= hoverScale)
		{
			transform.localScale = new Vector3(
				Mathf.Lerp(hoverScale, .1f,scaleTime), 
				Mathf.Lerp(hoverScale, .1f,scaleTime), 
				1f);
			
		}
	}

	private void LowLightIcon ()
	{
		if (transform.localScale.x >= .1f)
		{
			transform.localScale = new Vector3(
				Mathf.Lerp(.1f,hoverScale, scaleTime), 
				Mathf.Lerp(.1f,hoverScale,scaleTime), 
				1f);
		}
	}
}
