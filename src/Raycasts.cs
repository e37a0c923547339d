/*
 * Casts a ray forward each frame from a point offset from the parent CarAi and stores whether it
 * hit, where, and what object. Without SideCheck the caster is pinned to x = 0 at the car's z plus
 * the offset, with zero rotation, so it always looks along world +z. With SideCheck it follows the
 * car's x as well and keeps its own rotation.
 */
using UnityEngine;

public class Raycasts : MonoBehaviour
{
    public float MaxDist = 10;
    public Vector3 offset = new Vector3(0, 0, 4);
    public bool HasHit;
    RaycastHit hit;
    public GameObject TheHit;
    public Vector3 HitPos;
    public bool SideCheck;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!SideCheck)
        {
            transform.eulerAngles = Vector3.zero;
            transform.position = offset + new Vector3(0, 0, GetComponentInParent<CarAi>().transform.position.z);
        } else
        {
            transform.position = offset + new Vector3(GetComponentInParent<CarAi>().transform.position.x, 0, GetComponentInParent<CarAi>().transform.position.z);
        }

        // Only hits within MaxDist count. On a miss TheHit is cleared but HitPos keeps the last
        // hit point.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, MaxDist))
        {
            HasHit = true;
            HitPos = hit.point;
            TheHit = hit.transform.gameObject;
        }
        else
        {
            HasHit = false;
            TheHit = null;
        }
    }
}
