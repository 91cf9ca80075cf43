/*
 * Click-to-move controller: while the left mouse button is held, a ray from the camera through the
 * cursor picks a ground point, and the NavMeshAgent is steered toward it every frame after the
 * first hit, with the animator's isMoving flag following the agent's remaining distance.
 */
using UnityEngine;

public class NavMeshMovement : MonoBehaviour
{
    NavMeshAgent agent;
    Vector3 movementPoint;
    bool moving;

    public LayerMask layerMask;

    Animator anim;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (agent.enabled)
        {
            // Uses a 0.1 unit margin so the walk animation stops just short of the exact point.
            if (agent.remainingDistance > 0.1f)
            {
                anim.SetBool("isMoving", true);
            }
            else
            {
                anim.SetBool("isMoving", false);
            }
        }

        if (Input.GetMouseButton(0))
        {
            GetPoint();
        }


        if (moving)
        {
            MoveToPoint();
        }

    }

    void GetPoint()
    {
        RaycastHit hitInfo;

        // Only hits within 100 units on layers in layerMask count; a miss leaves the previous
        // target in place.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100, layerMask))
        {
            movementPoint = hitInfo.point;
            if (!moving)
            {
                moving = true;
            }
        }

    }

    void MoveToPoint()
    {
        agent.destination = movementPoint;
    }
}
