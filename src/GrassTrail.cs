using UnityEngine;

/// <summary>
/// Emits grass particles only while this object's Animator has isMoving set.
/// </summary>
public class GrassTrail : MonoBehaviour
{
    public GameObject grassParticleSystem;

    //bool to determine when to emit particle
    public bool movingTrail, cutscene;

    //component references
    ParticleSystem particleGenerator;
    Animator anim;
    ParticleSystem.EmissionModule em;

    // Start is called before the first frame update
    void Start()
    {
        // An Animator with an isMoving bool is needed on this object itself, not on a child.
        anim = gameObject.GetComponent<Animator>();

        particleGenerator = grassParticleSystem.GetComponent<ParticleSystem>();
        em = particleGenerator.emission;


    }

    // Update is called once per frame
    void Update()
    {
        //checks to see if the animal is moving through the isMoving bool set in the animal controller, bool set to moving or not
        if (anim.GetBool("isMoving") == true)
        {
            movingTrail = true;
        }
        else
        { 
            movingTrail = false;
        }

        //if moving emit the particles
        if (movingTrail == true)
        {
            em.enabled = true;
        }

        if (movingTrail == false)
        {
            em.enabled = false;
        }
    }

   
}
