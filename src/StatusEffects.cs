/*
 * Copies an animal's attack, defence, focus and speed into baseStats at Start. It keeps effect
 * labels with up to five shown in currentEffects and the rest waiting in overflowEffects.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusEffects : MonoBehaviour
{
    //0 is Attack, 1 is defence, 2 is focus, 3 is speed
    public int[] baseStats;
    public List<string> currentEffects = new List<string>();
    public List<string> overflowEffects = new List<string>();
    
    void Start()
    {
        BaseAnimalClass animalbase = GetComponent<BaseAnimalClass>();
        baseStats = new int[4];
        baseStats[0] = animalbase.attack;
        baseStats[1] = animalbase.defence;
        baseStats[2] = animalbase.focus;
        baseStats[3] = animalbase.speed;
    }

    public void AddEffect(string buffText) {
        if (currentEffects.Count>=5) {
            overflowEffects.Add(buffText);
        }
        else {
            currentEffects.Add(buffText);
        }
    }

    /// <summary>
    /// Matches labels by string. A label missing from currentEffects is dropped from
    /// overflowEffects instead. Freeing a visible place promotes the oldest overflow label: after
    /// six labels are added, five are shown, and removing one shows the sixth.
    /// </summary>
    public void RemoveEffect(string buffText) {
        int indexToRemove = -1;

        for (int i = 0; i < currentEffects.Count; i++)
        {
            if (currentEffects[i] == buffText) {
                indexToRemove = i;
            }
        }

        if (indexToRemove < 0) {
            overflowEffects.Remove(buffText);
            return;
        }

        currentEffects.Remove(currentEffects[indexToRemove]);
 
        if (overflowEffects.Count>0) {
            currentEffects.Add(overflowEffects[0]);
            overflowEffects.Remove(overflowEffects[0]);
        }
    }
}
