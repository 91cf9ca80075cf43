/*
 * Contract for objects the player can pick up through Pickup.
 */
using UnityEngine;

public interface ICollectable
{
    void Pickup();
}
