/*
 * Drifts its object upward at two units per second and destroys it after 1.5 seconds.
 */
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    void Start()
    {
        Invoke("DestroyPopup", 1.5f);
    }

    
    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 2f);
    }

    void DestroyPopup()
    {
        Destroy(gameObject);
    }
}
