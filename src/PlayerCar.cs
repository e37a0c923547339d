using UnityEngine;

public class PlayerCar : MonoBehaviour
{
    Player TheP;
    // Start is called before the first frame update
    void Start()
    {
        TheP = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if (TheP.IsDead)
        {
            GetComponent<VehicleBehaviour.WheelVehicle>().IsPlayer = false;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.rigidbody != null)
        {
            TheP.IsDead = true;
        }
    }
}
