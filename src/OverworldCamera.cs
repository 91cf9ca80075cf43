using UnityEngine;

/// <summary>
/// Copies the player's x and y each frame and keeps the camera's z, so depth never changes.
/// </summary>
public class OverworldCamera : MonoBehaviour
{

    //player object
    public GameObject foxPortrait;

    // Update is called once per frame
    void Update()
    {
        //updates the camera position as the player moves
        gameObject.transform.position = new Vector3(foxPortrait.transform.position.x,
        foxPortrait.transform.position.y,
        gameObject.transform.position.z);
    }


}
