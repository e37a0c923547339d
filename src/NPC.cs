/*
 * Moves an NPC straight ahead through its rigidbody and destroys it once its x leaves the range -7
 * to 7. When it is struck by anything that has a CarPhysics parent or its own rigidbody and is not
 * tagged NPC, it detaches its animated child, enables that child's Suicide component, and destroys
 * itself two seconds later.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public float Speed = 5;
    Rigidbody Rbdy;
    public bool IsDead;
    // Start is called before the first frame update
    void Start()
    {
        Rbdy = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
       Move();
    }
    void Move()
    {
        // Speed is scaled by fixedDeltaTime, so Speed 5 at the default 0.02 step gives a velocity
        // of 0.1 units per second.
        Rbdy.velocity = transform.forward * Speed * Time.fixedDeltaTime;

        if (transform.position.x < -7 || transform.position.x > 7)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.GetComponentInParent<CarPhysics>() != null || collision.gameObject.GetComponent<Rigidbody>() != null)
        {
            if (collision.gameObject.tag != "NPC")
            {
                // Only an NPC with an Animator child reacts to a hit; others ignore collisions.
                if (GetComponentInChildren<Animator>() != null)
                {
                    Destroy(gameObject, 2);
                    GetComponentInChildren<Animator>().enabled = false;
                    GetComponentInChildren<Suicide>().enabled = true;
                    // Unparenting keeps the animated child alive when the delayed Destroy removes
                    // the parent.
                    GetComponentInChildren<Animator>().gameObject.transform.parent = null;
                }
            }
        }
    }
}
