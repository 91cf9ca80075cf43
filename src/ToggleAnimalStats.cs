/*
 * Activates only the stats object at index thisAnimalID and hides every other one. With four
 * entries and an ID of 2, only entry 2 shows; an out-of-range ID hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleAnimalStats : MonoBehaviour {

    public int thisAnimalID;
    public List<GameObject> animalStats = new List <GameObject>();

    public void ToggleCurrentAnimal()
    {
        for(int i = 0; i < animalStats.Count; i++)
        {
            if(i != thisAnimalID)
            {
                animalStats[i].SetActive(false);
            }

            else if (i == thisAnimalID)
            {
                animalStats[i].SetActive(true);
            }
        }
    }
}
