/*
 * Moves toward targetAnimal each frame at projectileSpeed units per second, aiming 0.2 above its
 * origin, and destroys itself once close.
 */
using UnityEngine;

public class SnakeProjectile : MonoBehaviour
{
    public float projectileSpeed;
    public Transform targetAnimal;

    Vector3 dir;




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        dir = targetAnimal.transform.position - transform.position;

        var step = projectileSpeed * Time.deltaTime;
        Vector3 target = new Vector3(targetAnimal.position.x, targetAnimal.position.y + 0.2f, targetAnimal.position.z);

        transform.position = Vector3.MoveTowards(transform.position, target, step);


        // Distance is measured before the move, to the target's origin.
        if (dir.magnitude < 0.5f)
        {
            Destroy();
        }
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
