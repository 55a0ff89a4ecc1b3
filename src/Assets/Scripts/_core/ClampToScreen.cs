/*
 * Keeps the object inside the visible area on the x-z plane, using the screen's top-right corner
 * in world space as the bound and treating the bounds as symmetric around the origin.
 */
using UnityEngine;

public class ClampToScreen : MonoBehaviour
{
   private Vector3 world;
   private float halfWidth;
   private float halfHeight;
    // Start is called before the first frame update
    void Start()
    {
        Renderer rend = GetComponentInChildren<Renderer>();
        
        // Computed once, so later camera moves or resolution changes are not reflected; the
        // corner's z acts as the vertical limit.
        world = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        halfWidth = rend.bounds.size.x/2;
        halfHeight = rend.bounds.size.z/2;
    }

    // Update is called once per frame
    void Update()
    {
        // Each axis is clamped to plus or minus the corner value, inset by half the renderer's
        // size.
        if(transform.position.x > world.x - halfWidth) 
        transform.position = new Vector3(world.x - halfWidth, transform.position.y, transform.position.z);
        if(transform.position.x < -world.x + halfWidth)
        transform.position = new Vector3 (-world.x + halfWidth, transform.position.y, transform.position.z);
        if(transform.position.z > world.z - halfHeight)
        transform.position = new Vector3(transform.position.x, transform.position.y, world.z - halfHeight);
        if(transform.position.z < -world.z + halfHeight)
        transform.position = new Vector3(transform.position.x, transform.position.y, -world.z + halfHeight);
    }
}
