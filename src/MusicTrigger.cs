using UnityEngine;

/// <summary>
/// Entering the zone with a Player tagged collider switches to the badger theme, and leaving it
/// switches back.
/// </summary>
public class MusicTrigger : MonoBehaviour
{
    /// <summary>
    /// A trigger collider is needed, along with a Rigidbody on one of the two objects, for these
    /// calls to fire.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            //booleans on the music manager to crossfade music; a fade back still running stops, as both pull the other track down
            MusicManager.instance.switchToMainMusic = false;
            MusicManager.instance.switchToBadgerTheme = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            //booleans on the music manager to crossfade music; a badger fade still running stops
            MusicManager.instance.switchToBadgerTheme = false;
            MusicManager.instance.switchToMainMusic = true;
        }
    }
}
