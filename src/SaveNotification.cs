using UnityEngine;

/// <summary>
/// Hides the save message a few seconds after SaveGameToSlot shows it.
/// </summary>
public class SaveNotification : MonoBehaviour
{
    private float duration = 3f;

    public void DisplayNotification()
    {
        // A second save restarts the timer, so the newest message gets its full time.
        CancelInvoke();
        Invoke("HideNotification", duration);
    }

    void HideNotification()
    {
        gameObject.SetActive(false);
    }
}
