using UnityEngine;

/// <summary>
/// Scrolls the main texture of the first material each frame to animate the water.
/// </summary>
public class Water : MonoBehaviour
{
    private Vector2 uvOffset;
    public Vector2 animationRate = new Vector2(1.0f, 0.0f);


    // Start is called before the first frame update
    void Start()
    {
        uvOffset = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        uvOffset += (animationRate * Time.deltaTime);
        // The offset keeps growing while the renderer is disabled, so the water is at a later
        // point when it shows again.
        if (GetComponent<MeshRenderer>().enabled)
        {
            GetComponent<MeshRenderer>().materials[0].SetTextureOffset("_MainTex", uvOffset);
        }
    }
}
