using UnityEngine;

/// <summary>
/// Chooses buff or debuff particles from the focus number each frame.
/// </summary>
public class FocusParticles : MonoBehaviour
{
    //sets int when taking focus to change the colour and effects of the particles
    public int focus;
    #region components
    //colours to check which colour targeted material to use
    public Color attackColor;
    public static Color defenceColor;
    public static Color speedColor;
    //reference to the component attached
    ParticleSystem particleGenerator;
    /// <summary>
    /// EmissionModule is a handle to the particle system, so setting enabled on the cached copy
    /// changes the real emitter.
    /// </summary>
    ParticleSystem.EmissionModule em;
    ParticleSystem debuffParticle;
    ParticleSystem.EmissionModule ed;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        //initializes the component
        particleGenerator = gameObject.GetComponent<ParticleSystem>();
        em = particleGenerator.emission;
        // Debuff particles must sit on child 0, otherwise Start throws.
        debuffParticle = transform.GetChild(0).transform.GetComponent<ParticleSystem>();
        ed = debuffParticle.emission;

    }


    // Update is called once per frame
    void Update()
    {
        //checks which focus int to determine which changes to make
        if (focus == 0)
        {
            // Focus 0 turns off both emitters. Values above 7 change nothing and keep the last
            // state.
            em.enabled = false;
            ed.enabled = false;
        }
        else if (focus == 1)
        {
            // Focus 1 to 4 use materials 0 to 3 on the buff emitter, and the debuff emitter is
            // left as it was.
            em.enabled = true;
            //turns on and sets material
            particleGenerator.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[0];
        }
        else if (focus == 2)
        {
            em.enabled = true;
            //turns on and sets material
            particleGenerator.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[1];
        }
        else if (focus == 3)
        {
            em.enabled = true;
            //turns on and sets material
            particleGenerator.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[2];
        }
        else if (focus == 4)
        {
            em.enabled = true;
            //turns on and sets material
            particleGenerator.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[3];
        }
        else if (focus == 5)
        {
            //turns off and set material
            em.enabled = false;
            // Focus 5 to 7 use materials 4 to 6 on the debuff emitter, so focusMaterials needs
            // seven entries.
            ed.enabled = true;
            debuffParticle.GetComponent<Renderer>().material =
                FocusColours.instance.focusMaterials[4];
        }
        else if (focus == 6)
        {
            //turns off and sets material
            em.enabled = false;
            ed.enabled = true;
            debuffParticle.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[5];
        }
        else if (focus == 7)
        {
            //turns off and sets material
            em.enabled = false;
            ed.enabled = true;
            debuffParticle.GetComponent<Renderer>().material =
            FocusColours.instance.focusMaterials[6];
        }
    }

   


}
