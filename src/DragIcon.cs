/*
 * A draggable party icon on the selection screen. While no icon is held, hovering enlarges it and
 * sends its sprite and id to the stats banner, and a click picks it up only if that member's
 * health is above 0. EnterCombatMenu then moves the held icon to the mouse each frame. On release
 * the icon snaps to a slot within snap distance, otherwise it returns to originalPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragIcon : MonoBehaviour
{
    PolygonCollider2D coll;
    public bool beingHeld;
    public int id;
    public Vector3 originalPosition;

    //for highlighting
    float hoverScale = 1.2f;
    /// <summary>
    /// With these values the hover scale becomes Lerp(1.2, 1.0, 0.3) = 1.14 and the resting scale
    /// Lerp(1.0, 1.2, 0.3) = 1.06.
    /// </summary>
    float scaleTime = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        // Recorded once at start; DropIcon and the selection reset both return the icon here.
        originalPosition = transform.position;
        coll = GetComponent<PolygonCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        //to open notification textbox

        if (coll.OverlapPoint(Input.mousePosition) && GetComponentInParent<EnterCombatMenu>().heldIcon == null)
        {

            HighLightIcon();

            GetComponentInParent<EnterCombatMenu>().TriggerBannerUpdate(GetComponent<Image>().sprite, id);

            if (Input.GetMouseButtonDown(0) && PartyDatabase.instance.members[id].memberCurrentHealth > 0)
            {
                PickUpIcon();
            }
        }

        else
        {
            LowLightIcon();
        }

        // Only the icon that is currently held reacts to the release.
        if (Input.GetMouseButtonUp(0) && GetComponentInParent<EnterCombatMenu>().heldIcon == transform)
        {
            if (GetComponentInParent<EnterCombatMenu>().WithinSnapDistance(transform.position))
            {

                    GetComponentInParent<EnterCombatMenu>().SnapIcon();

               

            }

            else
            {
                DropIcon();
            }
        }
    }

    private void PickUpIcon()
    {
        // Drawing it last puts the dragged icon in front of its siblings.
        transform.SetAsLastSibling();
        GetComponentInParent<EnterCombatMenu>().heldIcon = transform;
        // Lets a slot within reach give up the icon if it was the one holding it, so lifting an
        // icon frees its slot.
        GetComponentInParent<EnterCombatMenu>().CheckClosestSlot();
    }
    
    public void DropIcon()
    {
        beingHeld = false;
        transform.position = originalPosition;
        GetComponentInParent<EnterCombatMenu>().heldIcon = null;
        GetComponentInParent<EnterCombatMenu>().CheckFilledSlots();
    }

    private void HighLightIcon()
    {
        if (transform.localScale.x <= hoverScale)
        {
            transform.localScale = new Vector3(Mathf.Lerp(hoverScale, 1.0f, scaleTime), Mathf.Lerp(hoverScale, 1.0f, scaleTime), 1.0f);
        }
    }

    private void LowLightIcon()
    {
        if (transform.localScale.x >= 1.0f)
        {
            transform.localScale = new Vector3(Mathf.Lerp(1.0f, hoverScale, scaleTime), Mathf.Lerp(1.0f, hoverScale, scaleTime), 1.0f);
        }
    }
}
