/*
 * Gives the object it sits on a public integer id.
 */
using UnityEngine;

public class PawID : MonoBehaviour
{
    GameObject fox;
    public int id;
}
