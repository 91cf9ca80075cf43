/*
 * Stores the saved musicVolume setting scaled by 0.01, so 80 becomes 0.8.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    [HideInInspector]
    public float volumeLimit;
    void Start()
    {
        volumeLimit = PlayerPrefs.GetInt("musicVolume");
        volumeLimit *= 0.01f;
    }
}
