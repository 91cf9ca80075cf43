/*
 * Holds an index that marks a combat menu entry.
 */
using UnityEngine;

public class CombatMenuItems : MonoBehaviour
{

    public int menuIndex;
}
