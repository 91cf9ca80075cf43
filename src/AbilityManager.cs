/*
 * Maps an ability name to the text of one entry in abilityDescriptions by checking nine exact,
 * case-sensitive names in turn. Any other name returns a fixed message instead of a lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least nine entries, because the highest index read is 8. A shorter array throws for
    /// any name that maps past its end.
    /// </summary>
    public TextAsset[] abilityDescriptions;

    public string GetAbilityDescription (string abilityName)
    {
        if (abilityName == "Stealth")
        {
            return abilityDescriptions[0].text;
        }

        if(abilityName == "Alpha Howl")
        {
            return abilityDescriptions[1].text; 
        }

        if(abilityName == "Deadly Swoop")
        {
            return abilityDescriptions[2].text;
        }

        if(abilityName == "Burrow")
        {
            return abilityDescriptions[3].text;
        }

        if(abilityName == "Clear Mind")
        {
            return abilityDescriptions[4].text;
        }

        if(abilityName == "Poison")
        {
            return abilityDescriptions[5].text;
        }

        if(abilityName == "Tunnel")
        {
            return abilityDescriptions[6].text;
        }

        // Shrill Bark reads entry 8 and Quill Shield reads entry 7, so the array order does not
        // follow the order of these checks.
        if(abilityName == "Shrill Bark")
        {
            return abilityDescriptions[8].text;
        }

        if(abilityName == "Quill Shield")
        {
            return abilityDescriptions[7].text;
        }



        return "Animal ability not recognise, please change the ability name";
    }
}
