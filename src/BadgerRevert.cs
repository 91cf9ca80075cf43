/*
 * Reactivates every GameObject listed in badgers when ReactivateBadgers is called.
 */
using UnityEngine;

public class BadgerRevert : MonoBehaviour
{
    public GameObject[] badgers;
    public void ReactivateBadgers()
    {
        foreach(GameObject badger in badgers)
        {
            badger.SetActive(true);
        }
    }
}
