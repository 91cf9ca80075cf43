/*
 * Watches key presses for the six-key sequence B, A, D, G, E, R and loads the AnimationTest scene
 * when the sequence is finished. secret counts how many keys of the sequence have matched so far.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Watch, do not touch.
/// </summary>
public class SuperSecret : MonoBehaviour {

    int secret;

	// Use this for initialization
	void Start ()
    {
        secret = 0;	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // CheckKey runs only on frames when a key went down, so frames with no input never reset
        // progress.
        if(Input.anyKeyDown)
        {
            CheckKey();
        }
    }

    void CheckKey()
    {
        if (secret == 0)
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                secret++;
                return;
            }
            else
            {
                secret = 0;
            }
        }
        if (secret == 1)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                secret++;
                return;
            }
            else
            {
                secret = 0;
            }
        }
        if (secret == 2)
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                secret++;
                return;
            }
            else
            {
                // A wrong key resets the count and is not tested again as a new start. After B, A,
                // pressing B gives 0, so B must be pressed once more.
                secret = 0;
            }
        }
        if(secret == 3)
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                secret++;
                return;
            }
            else
            {
                secret = 0;
            }
        }
        if (secret == 4)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                secret++;
                return;
            }
            else
            {
                secret = 0;
            }
        }
        // Only the final key triggers the load; on a match the count is neither advanced nor
        // reset.
        if (secret == 5)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene("AnimationTest");
            }
            else
            {
                secret = 0;
            }
        }
    }
}
