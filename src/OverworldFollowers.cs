/*
 * Holds the list of follower objects in the overworld.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverworldFollowers : MonoBehaviour
{
    public List<GameObject> followers;

}
