using UnityEngine;

/// <summary>
/// Plays a particle burst on this object and then destroys it.
/// </summary>
public class DeathEffect : MonoBehaviour
{
    ParticleSystem system;
    // Start is called before the first frame update
    void Start()
    {
        system = gameObject.GetComponent<ParticleSystem>();
    }

    

    public void DeadEffect()
    {
        system.Play();
        // The object is destroyed after 0.5 seconds, which can cut off particles that last longer.
        Invoke("DestroyThis", 0.5f);
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }




    
}
