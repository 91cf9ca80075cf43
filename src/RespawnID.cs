/*
 * A component whose only job is to carry an integer id, set in the inspector, on its object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RespawnID : MonoBehaviour {

    public int id;
}
