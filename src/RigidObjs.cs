/*
 * Turns a car part into a free physics object. Once CanMove is true, set directly or because the
 * parent CarAi reports Crashed, the part unparents itself, gets a new Rigidbody or frees its
 * existing one with gravity on, and is queued for destruction after ten seconds. While still
 * attached, hitting a different car disables the Animator under this part's own CarAi and hands
 * that object to its Suicide component.
 */
using UnityEngine;

public class RigidObjs : MonoBehaviour
{
    public bool CanMove;
    // Start is called before the first frame update
    void Start()
    {
  
        
    }

    // Update is called once per frame
    void Update()
    {
        // After the part unparents itself this lookup finds no CarAi, so from then on only CanMove
        // keeps the release running.
        if(GetComponentInParent<CarAi>() != null)
        {
            if (GetComponentInParent<CarAi>().Crashed)
            {
                CanMove = true;
            }
        }
        
        if (CanMove == true)
        {
            transform.parent = null;

            if (GetComponent<Rigidbody>() == null)
            {
                gameObject.AddComponent<Rigidbody>();

               
            }
            else
            {
                GetComponent<Rigidbody>().freezeRotation = false;

                GetComponent<Rigidbody>().useGravity = true;
            }
            Destroy(gameObject, 10);

        }
    }
  private void OnCollisionEnter (Collision collision)
    {

        if(transform.parent != null)
        {
            // The parent comparison filters out hits between parts of the same car, which share a
            // parent.
            if (collision.gameObject.tag == "Car" && collision.gameObject.transform.parent != transform.parent)
            {
                if (GetComponentInParent<CarAi>().GetComponentInChildren<Animator>() != null)
                {
                    if (GetComponentInParent<CarAi>().GetComponentInChildren<Animator>().enabled == true)
                    {
                        GetComponentInParent<CarAi>().GetComponentInChildren<Animator>().enabled = false;

                        GetComponentInParent<CarAi>().GetComponentInChildren<Animator>().GetComponent<Suicide>().enabled = true;

                        // Detaching the animated child lets it outlive the car until its Suicide
                        // timer destroys it.
                        GetComponentInParent<CarAi>().GetComponentInChildren<Animator>().gameObject.transform.parent = null;
                    }




                }
            }

        }





    }
}
