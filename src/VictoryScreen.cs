/*
 * Builds the post-combat victory panel. GetCombatants records the battle's party members and their
 * portraits, and PartyMemberDied marks members who fell. ActivateVictoryScreen fills in names and
 * health and animates each health ring down from full. ClearVictoryScreen ends combat and empties
 * the records. savedMembers and partyMemberDied stay parallel by index, and the UI arrays use the
 * same index, so each must have a slot for every member and nameHealthText needs two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryScreen : MonoBehaviour
{
    public List<PartyMemberClass> savedMembers;
    public GameObject[] healthbars;
    public Image[] healthRings;
    public Image[] diedImage;
    public Color diedColour;
    public GameObject panelOb;
    public Text[] nameHealthText;

    public static VictoryScreen instance;
    public CombatInterface portraitReference;

    int[] finalHealthValues;
    public List<bool> partyMemberDied;

    public Text[] combatStats;

    /// <summary>
    /// Holds the Image on the first child of each health bar, at the same index as that bar, in
    /// three slots.
    /// </summary>
    Image[] portraitTemplates = new Image[3];

    public void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        partyMemberDied = new List<bool>();
        savedMembers = new List<PartyMemberClass>();
        for (int i = 0; i < healthbars.Length; i++)
        {
            portraitTemplates[i] = healthbars[i].transform.GetChild(0).GetComponent<Image>();
        }
    }

    //Call this when combat is won. Saves the combatants and their icons for displaying.
    public void GetCombatants()
    {
        for(int i = 0; i < TurnManager.instance.partyMembersInBattle.Count; i++)
        { 
            savedMembers.Add(TurnManager.instance.partyMembersInBattle[i]);
            // Each member gets a matching false flag, so both lists keep the same length.
            partyMemberDied.Add(false);
        }

        for (int i = 0; i < savedMembers.Count; i++)
        {
          portraitReference.SelectPortrait(portraitTemplates[i], savedMembers[i].animalName, savedMembers[i]);
        }
    }

    public void PartyMemberDied(PartyMemberClass pClass)
    {
        for(int i = 0; i < savedMembers.Count; i++)
        {
            // Uses == to find the member; a member that is not recorded changes nothing.
            if(savedMembers[i] == pClass)
            {
                partyMemberDied[i] = true;
            }
        }
    }

    //Activate and show all the stats and victory!
    public void ActivateVictoryScreen()
    {
        // Every portrait slot is reset to a full ring and white colour, which undoes a death tint
        // left from an earlier victory.
        for(int i = 0; i < portraitTemplates.Length; i++)
        {
            healthRings[i].fillAmount = 1;
            portraitTemplates[i].color = Color.white;
        }
        PauseMenu.instance.victoryScreenUp = true;
        panelOb.SetActive(true);
        GetFinalHealthValues();

        for (int i = 0; i < healthbars.Length; i++)
        {
            healthbars[i].SetActive(false);
        }
        int textCount = 0;
        // Text slots come in pairs per member: the name goes at 2i and final/max health at 2i+1.
        // For example, member 1 uses slots 2 and 3.
        for (int i = 0; i < savedMembers.Count; i++)
        {
            healthbars[i].SetActive(true);
            nameHealthText[textCount].text = savedMembers[i].animalName;
            textCount++;
            nameHealthText[textCount].text = finalHealthValues[i] + "/" + savedMembers[i].maxHealth;
            textCount++;
            StartCoroutine(TickDownHealth());
        }
    }

    //Gets the health that the player has after combat ends. This will update all the values.
    void GetFinalHealthValues()
    {
        finalHealthValues = new int[savedMembers.Count];
        for (int i = 0; i < savedMembers.Count; i++)
        {
            finalHealthValues[i] = 0;
            // Health is matched by animalID against the live battle list; a member missing from
            // that list keeps 0.
            for(int y = 0; y < TurnManager.instance.partyMembersInBattle.Count; y++)
            {
                if (savedMembers[i].animalID == TurnManager.instance.partyMembersInBattle[y].animalID)
                {
                    finalHealthValues[i] = TurnManager.instance.partyMembersInBattle[y].currentHealth;
                }
            }
            print(savedMembers[i].animalName + " has " + finalHealthValues[i] + " health left.");
        }
    }

    //Sets the combat stats
    public void SetCombatStats(int turnsTaken, int dmgDealt, int dmgReceived)
    {
        combatStats[0].text = turnsTaken.ToString();
        combatStats[1].text = dmgDealt.ToString();
        combatStats[2].text = dmgReceived.ToString();
    }

    //Visually shows the player how much health they lost in combat. Fill amounts are updated over time and look cool
    IEnumerator TickDownHealth() 
    {
        for (int i = 0; i < savedMembers.Count; i++)
        {
            float currentHealth = savedMembers[i].maxHealth;
            while(finalHealthValues[i] < currentHealth)
            {
                // The ring drops a quarter point every 0.025 seconds, so losing 10 health takes 40
                // steps, about one second. With integer health the ring stops exactly at
                // final/max.
                currentHealth -= 0.25f;
                healthRings[i].fillAmount = currentHealth / savedMembers[i].maxHealth;
                yield return new WaitForSeconds(0.025f);
            }

            // The death tint needs both a recorded death and zero final health, so a marked member
            // who ended above zero stays white.
            if (partyMemberDied[i] && finalHealthValues[i] == 0)
            {
                portraitTemplates[i].color = diedColour;
            }
        }
    }

    //Deactivates all victory screen stuff and closes all the combat. Important to call this at the end of victory screen.
    public void ClearVictoryScreen()
    {
        // Coroutines stop first so no ring animation keeps writing to the panel after it closes.
        StopAllCoroutines();
        panelOb.SetActive(false);
        TurnManager.instance.combatManager.EndCombat();
        TurnManager.instance.enabled = false;

        // Clearing these lists makes the next GetCombatants start empty instead of adding to this
        // battle's members.
        savedMembers.Clear();
        partyMemberDied.Clear();

        for(int i = 0; i < diedImage.Length; i++)
        {
            diedImage[i].enabled = false;
        }

        // Releases PauseMenu's guards on Escape and key 2.
        PauseMenu.instance.victoryScreenUp = false;
    }
}
