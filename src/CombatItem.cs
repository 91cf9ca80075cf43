/*
 * Makes a combat inventory icon react to the mouse. Each frame, while its polygon collider is
 * enabled, it tests the mouse position against the collider and sets highLighted, which
 * DescriptionPanel reads. It then resizes the icon, and on a left click it passes its own
 * InventorySlot to CurrentInventory.UseItem.
 */
using UnityEngine;

public class CombatItem : MonoBehaviour
{
    PolygonCollider2D coll;
    float hoverscale = 0.25f;
    float scaleTime = 0.3f;

    public bool highLighted;
    public bool usable;

    // Start is called before the first frame update
    void Start()
    {
        coll = GetComponent<PolygonCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(coll.enabled)
        {
            if(coll.OverlapPoint(Input.mousePosition))
            {
                highLighted = true;
                // A hovered item counts as highlighted even when it is not usable, so its
                // description still shows, but the icon neither grows nor accepts a click.
                if (usable)
                {
                    HighLightIcon();

                    if (Input.GetMouseButtonDown(0))
                    {
                        CurrentInventory.instance.UseItem(GetComponent<InventorySlot>());
                        highLighted = false;
                    }
                }
            }
            else
            {
                LowLightIcon();
                highLighted = false;
            }
        }
    }

    void HighLightIcon()
    {
        // Lerp(0.25, 0.1, 0.3) is 0.205, so a hovered icon is set straight to scale 0.205.
        // LowLightIcon's Lerp(0.1, 0.25, 0.3) is 0.145, so the icon does not animate between the
        // two sizes.
        if(transform.localScale.x <= hoverscale)
        {
            transform.localScale = new Vector3(Mathf.Lerp(hoverscale, 0.1f, scaleTime), Mathf.Lerp(hoverscale, 0.1f, scaleTime), 1);
        }
    }

    void LowLightIcon()
    {
        if (transform.localScale.x >= 0.1f)
        {
            transform.localScale = new Vector3(Mathf.Lerp(0.1f, hoverscale, scaleTime), Mathf.Lerp(0.1f, hoverscale, scaleTime), 1);
        }
    }
}
