using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds the shared combat stats and damage handling for both party members and enemies.
/// </summary>
public class BaseAnimalClass : MonoBehaviour
{
    //the name of the animal
    public string animalName;
    //the animalID
    public int animalID;
    //combat image for animal
    public Image combatSprite;
    //the maximum amount of health for an animal
    public int maxHealth;
    //how much is left
    public int currentHealth;
    //how much damage an animal deals
    public int attack;
    //how much the animal can mitigate
    public int defence;
    //how much the animal can regain health when using their ability
    public int focus;
    //speed of the animal for movement
    public int speed;
    //type of animal it is
    public int animalType;
    public string animalTypeString;

    //set basic stats for a normal animal
    public BaseAnimalClass()
    {
        // Defaults for a plain animal; party members overwrite them from PartyManager in Start.
        maxHealth = 20;
        attack = 7;
        defence = 2;
        focus = 2;
        speed = 3;
    }

    private void Awake()
    {
        //for enemies
        if (this.gameObject.tag == "Enemy")
        {
            // Enemies start at full health, while party members keep the health stored between
            // battles.
            currentHealth = maxHealth;
        }
    }

    /// <summary>
    /// Action for attackingAnimal, target animal (defendingAnimal) and attack (attackingAttack)
    /// </summary>
    /// <param name="attackingAtt"></param>
    /// <param name="defendingDef"></param>
    /// <param name="defendingHealth"></param>
    /// <returns></returns>
    public virtual int TakeDamage(int attackingAtt, int defendingDef, int defendingHealth, GameObject popupPrefab)
    {
        //damage dealt will be the attack of the attacker minus the defence of the defender. 
        int damageDealt = attackingAtt - defendingDef;

        //if the damage is lower than 1, set the damage to 1. 
        if(damageDealt < 1)
        {
            // Every hit deals at least 1, so high defence can't cancel an attack entirely.
            damageDealt = 1;
        }



        // The pop-up spawns 2 units along z and takes the grid's rotation so it lines up with the
        // board.
        GameObject popupClone = Instantiate(popupPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z + 2), TurnManager.instance.currentGridManager.transform.rotation);
        TextMesh popupText = popupClone.GetComponent<TextMesh>();
        popupText.text = "-" + damageDealt;

        //Spawns a particle on them, capping at 10 so kaiju dont kill particle systems
        Vector3 pos = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 1, this.gameObject.transform.position.z);

        GameObject newAttackParticle = Instantiate(MouseInput.instance.attackParticle, pos, Quaternion.identity);
        newAttackParticle.transform.eulerAngles = new Vector3(-90, 0, 0);
        float rateOverTime = 0;
        // Emission grows with damage: 1-2 gives 2.5, 3-4 gives 5, 5-7 gives 7.5, 8 and up gives
        // 10.
        if (damageDealt == 1 || damageDealt == 2)
            rateOverTime = 2.5f;
        else if (damageDealt > 2 && damageDealt < 5)
            rateOverTime = 5;
        else if (damageDealt > 4 && damageDealt < 8)
            rateOverTime = 7.5f;
        else if (damageDealt > 7)
            rateOverTime = 10;
        var emmission = newAttackParticle.GetComponent<ParticleSystem>().emission;
        emmission.rate = rateOverTime;

        //subtract that from the defending animal's health
        defendingHealth -= damageDealt;

        //if the Health of the defending animal goes negative, add that negative value to the attack value, to track damage dealt properly. 
        if (defendingHealth < 0)
        {
            // Overkill is trimmed from the tally: 10 damage on 4 health leaves -6, so 4 is
            // recorded.
            damageDealt += defendingHealth;
        }

        // Hits on enemies count as damage dealt and hits on anything else as damage taken.
        if (gameObject.tag == "Enemy")
            TurnManager.instance.AddDamageDealt(damageDealt);
        else
            TurnManager.instance.AddDamageTaken(damageDealt);

        //returns the defending animal's health. 
        return defendingHealth;
    }

    /// <summary>
    /// Check to see if the animal has died or not yet. 
    /// </summary>
    /// <returns></returns>
    public bool CheckForDeath()
    {
        //if health reaches 0 or below, return that the animal has died
        if (currentHealth <= 0)
        {
            return true;
        }
        return false;
    }
}
