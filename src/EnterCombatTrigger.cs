/*
 * Starts this trigger's fight the first time a Player-tagged collider enters: it flags the stats
 * screen as in combat, quick-saves, stops overworld movement, closes and locks the inventory,
 * closes stats, then calls BeginCombat on the linked CombatManager.
 */
using UnityEngine;

public class EnterCombatTrigger : MonoBehaviour {
    
    public int fightIndex;
    public CombatManager combatManager;
    public bool combatTriggered;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !combatTriggered)
        {
            ToggleStatsScreen.instance.inCombat = true;
            SaveManager.instance.QuickSave();
            print("Entering Combat");

            NavMeshMovement movement = other.GetComponent<NavMeshMovement>();
            movement.enabled = false;
            InventoryManager.instance.CloseInventory();
            InventoryManager.instance.stopManualOpen = true;
            ToggleStatsScreen.instance.CloseStats();
            combatManager.BeginCombat();
            combatTriggered = true;
        }
    }
}
