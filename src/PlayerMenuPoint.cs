/*
 * Declares no members; it is only a component type attached to objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMenuPoint : MonoBehaviour
{
}
