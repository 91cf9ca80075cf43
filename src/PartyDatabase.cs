using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// Various stats for the animals
/// </summary>
[Serializable]
public class Partymember
{
    public string memberName;
    public int memberID;
    public int memberHealth;
    public int memberCurrentHealth;
    public int memberAttack;

    public int memberDefence;
    public int memberFocus;
    public int memberSpeed;

    public AnimalType animalType;

    //To check whether they are in the players party
    public bool inParty;

    public enum AnimalType
    {
        Predator,
        Consumer,
        Forager
    }
    public GameObject combatPrefab;
    public Partymember(string name, int id, int health, int attack, int defence, int focus, int speed, bool inP, AnimalType type)
    {
        memberName = name;
        memberID = id;
        memberHealth = health;
        memberCurrentHealth = health;
        memberAttack = attack;
        memberDefence = defence;
        memberFocus = focus;
        memberSpeed = speed;
        inParty = inP;
        animalType = type;
        // Loads the combat prefab by memberName, so the name must match an asset under
        // Resources/CombatPrefabs. A missing asset leaves combatPrefab null.
        combatPrefab = Resources.Load<GameObject>("CombatPrefabs/" + memberName);
    }
}

/// <summary>
/// Database script for the animals various stats and parameters.
/// </summary>
public class PartyDatabase : MonoBehaviour
{
    /// <summary>
    /// The singleton
    /// </summary>
    public static PartyDatabase instance;

    /// <summary>
    /// List of members and their stats
    /// </summary>
    public List<Partymember> members = new List<Partymember>();

    /// <summary>
    /// Prefabs are reloaded here because members filled in through the inspector skip the
    /// constructor.
    /// </summary>
    private void Awake()
    {
        foreach (var item in members)
        {
            item.combatPrefab = Resources.Load<GameObject>("CombatPrefabs/" + item.memberName);
        }
        // The first instance wins. A later duplicate removes only this component, not its
        // GameObject, and it has already reloaded its own prefabs.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
}
