/*
 * Shows a text notification that drifts upward and destroys its own object after 1.5 seconds.
 */
using UnityEngine;


public class CombatNotification : MonoBehaviour
{
    private TextMesh combatNote;


    void Start()
    {
        Invoke("DestroyNotification", 1.5f);
    }



    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 2f);
    }

    public void SetCombatNotification(string notification)
    {
        // Fetched here rather than in Start, so setting the text works straight after the object
        // is created.
        combatNote = GetComponent<TextMesh>();
        //diplay what the notification is
        combatNote.text = notification;
    }

    void DestroyNotification()
    {
        Destroy(gameObject);
    }

}
