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
        // The rotation y here is a quaternion component, not an angle in degrees, and Cos and Sin
        // take radians, so the 140 and 220 are not degrees of turn.
        float angle = Random.Range(animalModel.transform.rotation.y + 140, animalModel.transform.rotation.y + 220);
        Vector3 marker = new Vector3((transform.position.x + fleeRadius * Mathf.Cos(angle)), transform.position.y, (transform.position.z + fleeRadius * Mathf.Sin(angle)));
        print(marker);

        moveDirection = marker - transform.position;
        moving = true;
        anim.SetBool("isMoving", true);
    }
}
