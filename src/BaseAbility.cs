/*
 * Base class for each animal's special ability. The three virtual hooks only print a message
 * unless a subclass overrides them, and shared code handles the cooldown display and the ability
 * sound. UseAbility starts an ability. DelayedAbilityEffect receives a clicked cell for abilities
 * that wait for a target, and ClearAbilityAttempt cancels that wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseAbility : MonoBehaviour
{
    public string abilityName;
    public int cooldownLimit;
    public int cooldownTurns;

    public bool reset;

    public virtual void UseAbility()
    {
        print("No child ability script called");
    }

    public virtual void DelayedAbilityEffect(SingleCell cell)
    {
        print("No child abililty script called");
    }

    public virtual void ClearAbilityAttempt()
    {
        print("No child ability script called");
    }

    /// <summary>
    /// Shows the remaining count and then decrements it, so the button is released one call after
    /// the count reaches zero. For example, with cooldownTurns at 2, the first call shows 2 and the
    /// second shows 1. The third call hides the indicator and sets hasBeenPressed to false.
    /// </summary>
    public virtual void CheckCooldown()
    {
        if(abilityName != "Quill Shield")
        {
            if (cooldownTurns == 0)
            {
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed = false;
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(false);
            }

            else
            {
                // Marks the ability button (child 2 of PartyMenu's child 0) as pressed while a
                // cooldown runs.
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed = true;
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(true);
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.GetComponentInChildren<Text>().text = cooldownTurns.ToString();
                cooldownTurns--;
            }
        }

        else
        {
           // Quill Shield reads HedgehogAbility on the same object. While its abilityActive is
           // true, the button stays pressed and the count does not go down.
           if(GetComponent<HedgehogAbility>().abilityActive)
            {
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed = true;
            }

            else if (cooldownTurns == 0)
            {
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed = false;
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(false);
            }

            else
            {
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).transform.GetChild(2).GetComponent<TriangleButton>().hasBeenPressed = true;
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.SetActive(true);
                GameObject.FindGameObjectWithTag("PartyMenu").transform.GetChild(0).GetComponent<HexCombatMenu>().cooldownIndicator.GetComponentInChildren<Text>().text = cooldownTurns.ToString();
                cooldownTurns--;
            }
        }
    }

    public virtual void PlayAbilitySound()
    {
        GetComponent<AnimalAudio>().Special();
    }


}
