using UnityEngine;

/// <summary>
/// Marks a combat health bar as highlighted while the mouse is over it; DisplayedStats reads the
/// flag.
/// </summary>
public class ShowCombatUI : MonoBehaviour
{
    public bool highlighting;
    PolygonCollider2D myCollider;

    void Start()
    {
        myCollider = GetComponent<PolygonCollider2D>();
    }

    void Update()
    {
        // Same screen-pixel hover test as TriangleButton and HoverIcon.
        highlighting = myCollider.OverlapPoint(Input.mousePosition);
    }
}
