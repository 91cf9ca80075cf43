/*
 * Builds and refreshes the combat health bar panel for party members and enemies. The party and
 * enemy lists must be filled through GetPartyList and GetEnemyList before OrderHealthbars or
 * UpdateAllHealthbars run. Each bar slot i is matched to the combatant whose turnIndex is i + 1,
 * so bars follow turn order rather than list order. SetUpHealthBar fills portrait, team sprite,
 * name, health text and hidden focus points once; UpdateHealthbar later recolours the turn image
 * and redraws fill, health text and focus. ResetCombatUI restores every focus point and empties
 * both lists for the next fight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CombatInterface : MonoBehaviour {

    /// <summary>
    /// Index layout as used below: 0 to 8 are party portraits, 9 to 16 enemy portraits, and 17 and
    /// 18 the team sprites for party and enemy bars.
    /// </summary>
    public Sprite[] portraits;
    public Color usedTurnColour;
    public Color freeTurnColour;

    public Color partyColor;
    public Color enemyColor;

    public List<PartyMemberClass> partyMembers = new List<PartyMemberClass>();
    /// <summary>
    /// After GetEnemyList this refers to the caller's list itself, so ResetCombatUI clearing it
    /// also empties that list.
    /// </summary>
    List<EnemyClass> enemies = new List<EnemyClass>();
    public GameObject[] playerHealthbars;
    public GameObject[] enemyHealthbars;

    /// <summary>
    /// Bar i shows the combatant with turnIndex i + 1; child 0 is the turn marker, 1 the portrait,
    /// 3 the team or fill image, 4 the name and 5 the health text.
    /// </summary>
    public GameObject[] healthbars;

    /// <summary>
    /// Appends without clearing, so calling twice without ResetCombatUI in between adds every
    /// member twice.
    /// </summary>
    public void GetPartyList(List<PartyMemberClass> partyInfo)
    {
        // Reverse works in place, so the caller's list is left reversed too.
        partyInfo.Reverse();
        
        foreach (var player in partyInfo)
        {
            partyMembers.Add(player);
        }
    }

    public void GetEnemyList(List<EnemyClass> enemyInfo)
    {
        enemies = enemyInfo;

    }

    public void OrderHealthbars()
    {
        // Each pass scans both lists for the one combatant whose 1-based turnIndex equals i + 1;
        // with 2 party members and 3 enemies, slots 0 to 4 are filled.
        for (int i = 0; i < partyMembers.Count + enemies.Count; i++)
        {
            foreach (var playerMember in partyMembers)
            {
                if (playerMember.GetComponent<PlayerMovement>().turnIndex == i + 1)
                {
                    SetUpHealthBar(playerMember.GetComponent<BaseAnimalClass>(), healthbars[i]);
                }
            }

            foreach (var enemy in enemies)
            {

                if (enemy.GetComponent<EnemyMovement>().turnIndex == i + 1)
                {
                    SetUpHealthBar(enemy.GetComponent<BaseAnimalClass>(), healthbars[i]);
                }  
            }
        }
    }

    /// <summary>
    /// Child 3 gets a team sprite here, and UpdateHealthbar later sets the fill amount on that same
    /// image.
    /// </summary>
    void SetUpHealthBar(BaseAnimalClass currentAnimalClass, GameObject currentHealthbar)
    {
        currentHealthbar.SetActive(true);

        //change the colour and image to whose turn it is, uses that players turn index to work it out
        Transform imageTransform = currentHealthbar.transform.GetChild(1);
        Image currentTurn = imageTransform.GetComponent<Image>();
        string playerName = currentAnimalClass.animalName;

        //Select the animal portrait per AnimalName
        SelectPortrait(currentTurn, playerName, currentAnimalClass);

        Transform teamColourTransform = currentHealthbar.transform.GetChild(3);
        Image teamColour = teamColourTransform.GetComponent<Image>();

        if(currentAnimalClass.tag == "Enemy")
        {
            teamColour.sprite = portraits[18];
        }

        else
        {
            teamColour.sprite = portraits[17];
        }
        

        Transform textTransform = currentHealthbar.transform.GetChild(4);
        Text aName = textTransform.GetComponent<Text>();

        aName.text = currentAnimalClass.animalName;

        Transform healthTransform = currentHealthbar.transform.GetChild(5);
        Text healthValue = healthTransform.GetComponent<Text>();

        healthValue.text = currentAnimalClass.currentHealth + "/" + currentAnimalClass.maxHealth;

        FocusPoint[] focus = currentHealthbar.GetComponentsInChildren<FocusPoint>();

        // Hides the first (4 - focus) points; with focus 1, points 0, 1 and 2 are turned off and
        // one stays visible.
        int differenceFocus = 4 - currentAnimalClass.focus;

        if (differenceFocus != 0)
        {
            for (int f = 0; f < differenceFocus; f++)
            {
                focus[f].TurnOff();
            }
        }

    }

    //update all healthbars
    public void UpdateAllHealthbars()
    {
        // Uses the same turnIndex to slot mapping as OrderHealthbars, so each bar is redrawn for
        // the combatant it was set up for.
        for (int i = 0; i < partyMembers.Count + enemies.Count; i++)
        {
            foreach (var playerMember in partyMembers)
            {
                if (playerMember.GetComponent<PlayerMovement>().turnIndex == i + 1)
                {
                    UpdateHealthbar(playerMember.GetComponent<BaseAnimalClass>(), healthbars[i]);
                }
            }

            foreach (var enemy in enemies)
            {

                if (enemy.GetComponent<EnemyMovement>().turnIndex == i + 1)
                {
                    UpdateHealthbar(enemy.GetComponent<BaseAnimalClass>(), healthbars[i]);
                }
            }
        }
    }

    void UpdateHealthbar(BaseAnimalClass currentAnimal, GameObject currentHealthbar)
    {
        //prevents negative health
        if (currentAnimal.currentHealth < 0)
        {
            // The clamp is written back to the animal, so anything reading currentHealth
            // afterwards also sees 0.
            currentAnimal.currentHealth = 0;
        }

        if (currentAnimal.tag == "Player")
        {
            PlayerMovement player = currentAnimal.GetComponent<PlayerMovement>();
            Transform imageTransform = currentHealthbar.transform.GetChild(1);
            Image currentTurn = imageTransform.GetComponent<Image>();

            // A player counts as used if it has moved or its turn lies more than one slot behind
            // the current one; with currentTakingTurn 4, turnIndex 2 is used and turnIndex 3 is
            // not.
            if (player.hasMoved == true || player.turnIndex < TurnManager.instance.currentTakingTurn - 1)
            {
                currentTurn.color = usedTurnColour;
            }

            else
            {
                currentTurn.color = freeTurnColour;
            }
        }

        else if (currentAnimal.tag == "Enemy")
        {
            EnemyMovement enemy = currentAnimal.GetComponent<EnemyMovement>();
            Transform imageTransform = currentHealthbar.transform.GetChild(1);
            Image currentTurn = imageTransform.GetComponent<Image>();

            // Enemies are judged by hasMoved alone, with no turn order check.
            if (enemy.hasMoved == true)
            {
                currentTurn.color = usedTurnColour;
            }

            else
            {
                currentTurn.color = freeTurnColour;
            }
        }



        //fill amount
        Transform healthImageTransform = currentHealthbar.transform.GetChild(3);
        Image healthImage = healthImageTransform.GetComponent<Image>();
        // Casting both sides to float keeps the ratio fractional; 15 of 20 health gives 0.75
        // rather than 0.
        healthImage.fillAmount = (float)currentAnimal.currentHealth / (float)currentAnimal.maxHealth;

        Transform healthTransform = currentHealthbar.transform.GetChild(5);
        Text healthValue = healthTransform.GetComponent<Text>();

        healthValue.text = currentAnimal.currentHealth + "/" + currentAnimal.maxHealth;

        //update focus plus regain
        FocusPoint[] focus = currentHealthbar.GetComponentsInChildren<FocusPoint>();

        // Every point is recoloured active first so points left inactive from an earlier update
        // are reset before the new count is applied.
        foreach (var point in focus)
        {
            point.Activate();
        }

        // With currentFocus 3 only focus[0] is recoloured inactive; this changes colour only,
        // unlike the hiding done in SetUpHealthBar.
        int differenceFocus = 4 - currentAnimal.gameObject.GetComponent<FocusCounter>().currentFocus;

        for (int i = 0; i < differenceFocus; i++)
        {
            focus[i].Deactivate();
        }

    }

    /// <summary>
    /// Moves the turn marker: all markers are hidden, then only the bar for the current turn shows
    /// its marker.
    /// </summary>
    public void UpdateActiveTurn()
    {
        foreach (var healthbar in healthbars)
        {
            Transform markerTransform = healthbar.transform.GetChild(0);
            markerTransform.gameObject.SetActive(false);
        }

        // currentTakingTurn is 1-based, so turn 1 maps to healthbars[0].
        Transform toChangeTransform = healthbars[TurnManager.instance.currentTakingTurn - 1].transform.GetChild(0);
        toChangeTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Picks the portrait by tag and exact name; a name that matches no branch leaves the sprite as
    /// it was.
    /// </summary>
    public void SelectPortrait(Image portraitTemplate, string name, BaseAnimalClass aClass)
    {
        //Select the animal portrait per AnimalName

        if (aClass.gameObject.tag == "Enemy")
        {
            if (name == "Wolf" || name == "Lesser Wolf" || name == "Pack Alpha" || name == "Greater Wolf")
            {
                portraitTemplate.sprite = portraits[9];
            }

            if (name == "Hawk" || name == "Lesser Hawk" || name == "Greater Hawk")
            {
                portraitTemplate.sprite = portraits[10];
            }

            if (name == "Badger" || name == "Lesser Badger" || name == "Jim" || name == "Sam" || name == "Ben" || name == "Suzy" || name == "Jade" || name == "Greater Badger")
            {
                portraitTemplate.sprite = portraits[11];
            }

            if (name == "Owl" || name == "Lesser Owl" || name == "Greater Owl")
            {
                portraitTemplate.sprite = portraits[12];
            }

            if (name == "Viper" || name == "Lesser Viper" || name == "Greater Viper")
            {
                portraitTemplate.sprite = portraits[13];
            }

            if (name == "Mole" || name == "Lesser Mole" || name == "Greater Mole")
            {
                portraitTemplate.sprite = portraits[14];
            }

            if (name == "Roe" || name == "Lesser Roe" || name == "Greater Roe")
            {
                portraitTemplate.sprite = portraits[15];
            }

            if (name == "Hedgehog" || name == "Lesser Hog" || name == "Greater Hog")
            {
                portraitTemplate.sprite = portraits[16];
            }
        }

        else
        {
            // Party members match one exact name each, so a party name such as "Lesser Wolf" gets
            // no portrait here.
            if (name == "Fox")
            {
                portraitTemplate.sprite = portraits[0];
            }

            if (name == "Wolf")
            {
                portraitTemplate.sprite = portraits[1];
            }

            if (name == "Hawk")
            {
                portraitTemplate.sprite = portraits[2];
            }

            if (name == "Badger")
            {
                portraitTemplate.sprite = portraits[3];
            }

            if (name == "Owl")
            {
                portraitTemplate.sprite = portraits[4];
            }

            if (name == "Viper")
            {
                portraitTemplate.sprite = portraits[5];
            }

            if (name == "Mole")
            {
                portraitTemplate.sprite = portraits[6];
            }

            if (name == "Roe")
            {
                portraitTemplate.sprite = portraits[7];
            }

            if (name == "Hedgehog")
            {
                portraitTemplate.sprite = portraits[8];
            }
        }
    }

    /// <summary>
    /// Hides every bar, then shows the first (party + enemy) bars; with 5 combatants, bars 0 to 4
    /// are active.
    /// </summary>
    public void RefreshHealthbars()
    {
        int amountOfMembers = partyMembers.Count + enemies.Count;


        foreach (var box in healthbars)
        {
            box.SetActive(false);
        }

        for (int i = 0; i < amountOfMembers; i++)
        {
            healthbars[i].SetActive(true);
        }
    }

    /// <summary>
    /// Undoes both kinds of focus change, the hiding from SetUpHealthBar and the recolouring from
    /// UpdateHealthbar.
    /// </summary>
    public void ResetCombatUI()
    {
        foreach (var healthbar in healthbars)
        {
            FocusPoint[] focus = healthbar.GetComponentsInChildren<FocusPoint>();

            foreach (var point in focus)
            {
                point.TurnOn();
                point.Activate();
            }
        }

        // Clearing here lets the next GetPartyList start from an empty list.
        partyMembers.Clear();
        enemies.Clear();
    }
}
