/*
 * Each frame, finds the first highlighted CombatItem under this object and shows the shared combat
 * description panel with that item's text. The panel is placed 150 px left of and 60 px below the
 * mouse.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionPanel : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        CombatItem[] items = GetComponentsInChildren<CombatItem>();

        foreach(CombatItem item in items)
        {
            if(item.highLighted)
            {
                CurrentInventory.instance.combatDescPanel.SetActive(true);
                CurrentInventory.instance.combatDescPanel.transform.position = new Vector3(Input.mousePosition.x - 150, Input.mousePosition.y - 60, 1);
                CurrentInventory.instance.combatDescPanel.GetComponentInChildren<Text>().text = item.GetComponent<InventorySlot>().heldItem.itemDesc;
                break;
            }
            else
            {
                // A non-highlighted item hides the panel, but a highlighted item later in the list
                // shows it again in the same frame. The panel stays hidden only when nothing is
                // highlighted.
                CurrentInventory.instance.combatDescPanel.SetActive(false);
            }
        }
    }
}
