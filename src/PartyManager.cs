using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the fights their party: the members' stats and the fight under way.
/// </summary>
public class PartyManager : MonoBehaviour
{
    /// <summary>
    /// The very list PartyDatabase holds, not a copy, so health written back after a fight shows
    /// on the stats screen and in the save.
    /// </summary>
    [HideInInspector]
    public List<Partymember> allAnimals;
    [HideInInspector]
    public CombatManager currentCombatManager;

    public static PartyManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // PartyDatabase sets its instance in its own Awake, which may run after this one, so the list
    // is taken in Start.
    void Start()
    {
        allAnimals = PartyDatabase.instance.members;
    }

    public void AddToParty(int id)
    {
        allAnimals[id].inParty = true;
    }
}
