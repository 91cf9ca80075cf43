/*
 * Holds the index and name of the last checkpoint reached.
 */
using UnityEngine;

public class LastCheckpointEncountered : MonoBehaviour
{
    public int lastCheckpointVisited;
    public string lastCheckpointName;

    void Start()
    {
        lastCheckpointVisited = 0;
    }
}
