using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A really shit way to do the credits but it works... it just returns the player back to the main menu after a period of time
/// </summary>
public class Credits : MonoBehaviour
{
    public float creditsTime;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(ReturnToMainMenu());
	}
	
    /// <summary>
    /// The scene name must match a scene in the build settings exactly, including the space.
    /// </summary>
    IEnumerator ReturnToMainMenu()
    {
        // creditsTime is in seconds and is scaled game time, so a time scale of zero holds the
        // credits.
        yield return new WaitForSeconds(creditsTime);
        SceneManager.LoadScene("Main Menu");
    }
}
