using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides renderers on layerMask that sit between the ray point and the player, and shows them again
/// once they are clear.
/// </summary>
public class ObjectFade : MonoBehaviour
{
    Transform player;
    Transform cameraPos;

    public LayerMask layerMask;
    private List<Transform> hiddenObjects = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
     player = GameObject.Find("Player").transform;  
     cameraPos = GameObject.Find("RayPoint").transform;  
    }

    // Update is called once per frame
    void Update()
    {
       
        Vector3 dir = player.transform.position - cameraPos.transform.position;
        float distance = dir.magnitude;

        // The ray stops at the player's distance, so scenery behind the player stays visible.
        RaycastHit[] hitAll = Physics.RaycastAll(cameraPos.transform.position, dir, distance, layerMask);
        for (int i = 0; i < hitAll.Length; i++) // Go through all raycast colliders and make them invisible
        {
            Transform t = hitAll[i].transform;
            if (!hiddenObjects.Contains(t))
            {
                hiddenObjects.Add(t);
                // Each hit object needs its own MeshRenderer; the collider alone can't be hidden.
                MeshRenderer r = t.GetComponent<MeshRenderer>();
                r.enabled = false;
            }
        }

        for (int i = 0; i < hiddenObjects.Count; i++)
        {
            bool stillHit = false;

            //go through all objects in list, if not contained, make them visible and remove from list
            for (int j = 0; j < hitAll.Length; j++)
            {
                if (hitAll[j].transform == hiddenObjects[i])
                {
                    stillHit = true;
                    break;
                }
            }
// if no longer hit by the ray, make visible again
            if (!stillHit)
            {
                Transform t = hiddenObjects[i];
                MeshRenderer r = t.GetComponent<MeshRenderer>();
                r.enabled = true;
                hiddenObjects.RemoveAt(i);
                // Steps back after removing an item so the item shifted into this slot is still
                // checked.
                i--;
            }
        }


    }
}
