using UnityEngine;

/// <summary>
/// Sends the character off in a random direction roughly opposite its model's facing and keeps it
/// moving.
/// </summary>
public class FleeFromCombat : MonoBehaviour
{
    public GameObject animalModel;
    public float fleeRadius; //How far away from the character you want to place the marker.

    private Animator anim;
    private bool moving;
    private Vector3 moveDirection;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInParent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            // moveDirection is not normalised, so the speed grows with fleeRadius.
            transform.Translate(moveDirection * 13 * Time.deltaTime);
        }
    }

    public void Flee()
    {
        // The model faces yaw degrees clockwise from +z, which is 90 - yaw counter-clockwise from +x
        // as Cos and Sin read it; 140 to 220 degrees further round is away from that facing.
        float angle = (90 - Random.Range(animalModel.transform.eulerAngles.y + 140, animalModel.transform.eulerAngles.y + 220)) * Mathf.Deg2Rad;
        Vector3 marker = new Vector3((transform.position.x + fleeRadius * Mathf.Cos(angle)), transform.position.y, (transform.position.z + fleeRadius * Mathf.Sin(angle)));
        print(marker);

        moveDirection = marker - transform.position;
        moving = true;
        anim.SetBool("isMoving", true);
    }
}
