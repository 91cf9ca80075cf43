using UnityEngine;
/// <summary>
/// Used to deactivate the animal that has given the item to the bear
/// </summary>
public class DeactivateCutsceneAnimal : MonoBehaviour
{
    public GameObject[] cutsceneAnimals;

    /// <summary>
    /// Every entry must be assigned. A null entry throws and stops the loop.
    /// </summary>
    public void Deactivate()
    {
        foreach(var item in cutsceneAnimals)
        {
            item.SetActive(false);
        }
    }

}
