using UnityEngine;

/// <summary>
/// A party animal whose stats come from PartyManager, so they carry over between battles.
/// </summary>
public class PartyMemberClass : BaseAnimalClass
{
    PlayerMovement pMovement;
    public bool wolfSpeedBuffed;

    private void Start()
    {
        pMovement = GetComponent<PlayerMovement>();
        //these will pull the stats from a list at run time, rather than specifying each player stat manually here. That way, the stats wll
        //stay when progressing through the story.


        animalName = PartyManager.instance.allAnimals[animalID].memberName;
        maxHealth = PartyManager.instance.allAnimals[animalID].memberHealth;
        currentHealth = PartyManager.instance.allAnimals[animalID].memberCurrentHealth;
        attack = PartyManager.instance.allAnimals[animalID].memberAttack;
        defence = PartyManager.instance.allAnimals[animalID].memberDefence;
        focus = PartyManager.instance.allAnimals[animalID].memberFocus;
        speed = PartyManager.instance.allAnimals[animalID].memberSpeed;



    }



    /// <summary>
    /// Writes health back so damage persists after the battle.
    /// </summary>
    public void UpdateCurrentHealth()
    {
        PartyManager.instance.allAnimals[animalID].memberCurrentHealth = currentHealth;
    }

    public void CheckMouseDownRange(int clickedIndex)
    {
        pMovement.CheckClickedRange(clickedIndex);
    }
}
