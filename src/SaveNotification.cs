using UnityEngine;

/// <summary>
/// Hides the save message a few seconds after SaveGameToSlot shows it.
/// </summary>
public class SaveNotification : MonoBehaviour
{
    private float duration = 3f;
    private float shownFor;

    public void DisplayNotification()
    {
        // A second save restarts the timer, so the newest message gets its full time.
        shownFor = 0;
    }

    // Counts real time: the message shows on the rest panel, where the game is paused.
    void Update()
    {
        shownFor += Time.unscaledDeltaTime;
        if (shownFor >= duration)
        {
            gameObject.SetActive(false);
        }
    }
}
