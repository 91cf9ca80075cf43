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
            //booleans on the music manager to crossfade music
            MusicManager.instance.switchToBadgerTheme = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            //booleans on the music manager to crossfade music
            MusicManager.instance.switchToMainMusic = true;
        }
    }
}
