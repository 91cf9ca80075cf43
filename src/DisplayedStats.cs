/*
 * Each frame, activates its own object once any ShowCombatUI under the parent CombatInterface
 * reports that it is highlighting.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayedStats : MonoBehaviour
{

    
    void Update()
    {
        ShowCombatUI[] combat = GetComponentInParent<CombatInterface>().GetComponentsInChildren<ShowCombatUI>();

        foreach (var healthbar in combat)
        {
            if (healthbar.highlighting)
            {
                gameObject.SetActive(true);
                break;

            }
        }
    }
}
