using UnityEngine;

/// <summary>
/// Holds the focus colours and materials that FocusParticles reads through the static instance.
/// </summary>
public class FocusColours : MonoBehaviour
{
    //colours for the focus particles player gains during battle
    public Color attackColor, defenceColor, speedColor;

    //materials and object for the particles affected by their focus
    public Material[] focusMaterials;

    /// <summary>
    /// The first instance to run Start wins, and any later one removes only this component.
    /// </summary>
    public static FocusColours instance;

    // Start is called before the first frame update
    void Start()
    {
        //initializes the instance
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }


    }

    
}
