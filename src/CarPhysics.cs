/*
 * Moves the player's car from the Player component's H and V inputs. FixedUpdate turns V into
 * Speed and sets forward and sideways velocity, while Update tilts the body, sets engine pitch and
 * volume, and drives the tyre trails and skid sound. Collisions decide crashes with traffic, knock
 * over bikes and animated characters, and release movable props. Trigger contacts score close
 * overtakes and flag immobile cars as crashed, and Start registers this transform as the Player's
 * Target.
 */
using UnityEngine;

public class CarPhysics : MonoBehaviour
{
    public float MaxSpeed = 1500f;
    public float Accelerate = 400f;
    public float BrakeForce = 1500f;
    public float SteerSpeed = 500f;
    public float IdelDecelerate = 10f;
    private Rigidbody Rbdy;
    public float Speed;
    private Player TheP;
    private float H;
    private float V;
    public float MaxX = 3.8f;
    public Transform Holder;
    public AudioSource EngineSound;
    public GameObject RightTrail;
    public GameObject LeftTrail;
    public bool IsBrakes;
    public AudioSource Crash;
    public AudioSource CarSkid;
    public AudioSource Woosh;

    void Start()
    {
        Rbdy = GetComponent<Rigidbody>();
        TheP = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        Speed = 400f;
        TheP.Target = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        H = TheP.H;
        V = TheP.V;
        BodyRot();
        EngineSound.volume = PlayerPrefs.GetFloat("SoundVolume");


        if (!TheP.IsDead)
        {
            // The pitch reduces to 2 × Speed / MaxSpeed: the starting Speed of 400 with MaxSpeed
            // 1500 gives about 0.53, and top speed gives 2.
            EngineSound.pitch = (Speed / 50) / (MaxSpeed / 50) * 2;
            TrailManager();
            if (TheP.isPaused)
            {
                EngineSound.enabled = false;
            }
            else
            {
                EngineSound.enabled = true;
            }
            
        }
        else
        {
            EngineSound.Stop();
        }
    }
    void FixedUpdate()
    {
        if (!TheP.IsDead)
        {
            Move();
            Rbdy.isKinematic = TheP.isPaused;
        }
        else
        {
            Rbdy.velocity = new Vector3(0f, 0f, 0f);
        }
        
    }
    void BodyRot()
    {
        // Per unit of input, the body pitches 5 degrees against throttle, and yaws 5 and rolls 30
        // degrees with steering.
        Holder.eulerAngles = new Vector3(-V * 5f, H * 5f, H * 30f);
    }
    void TrailManager()
    {
        // Each trail emits in three cases: steering past 0.3 toward one side above speed 10,
        // braking above 10, or throttling below 10. The skid sound needs V > 0 and speed above 10,
        // so it starts only in the steering case with throttle held.
        if (H < -0.3f && TheP.Speed > 10f || V < 0f && TheP.Speed > 10f || V > 0f && TheP.Speed < 10f)
        {
            RightTrail.GetComponent<TrailRenderer>().emitting = true;
            if (!CarSkid.isPlaying && TheP.Speed > 10f && V > 0f)
            {
                CarSkid.Play();
            }
        }
        else
        {
            RightTrail.GetComponent<TrailRenderer>().emitting = false;
        }
        if(H > 0.3f && TheP.Speed > 10f || V < 0f && TheP.Speed > 10f || V > 0f && TheP.Speed < 10f)
        {
            LeftTrail.GetComponent<TrailRenderer>().emitting = true;
            if (!CarSkid.isPlaying && TheP.Speed > 10f && V > 0f)
            {
                CarSkid.Play();
            }
        }
        else
        {
            LeftTrail.GetComponent<TrailRenderer>().emitting = false;
        }
    }
    void Move()
    {
            transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
            // Neither idling nor braking reduces Speed below its starting 400, and y is pinned to
            // 1 every step.
            if (Speed > 400f && V == 0f && !TheP.isPaused)
            {
            Speed -= IdelDecelerate * Time.fixedDeltaTime;
            }

            if (Speed < MaxSpeed && V > 0f)
            {
            Speed += Accelerate * V * Time.fixedDeltaTime;
            }

            if (Speed > 400f && V < 0f)
            {
            Speed += BrakeForce * V * Time.fixedDeltaTime;
            }
        // Sideways velocity applies only while steering back inside ±MaxX, so at the edge,
        // steering outward gives zero x velocity. For example, SteerSpeed 500 with a 0.02 s step
        // gives 10 units per second sideways.
        if(transform.position.x < MaxX && H > 0f || transform.position.x > -MaxX && H < 0f)
        {
            Rbdy.velocity = new Vector3(SteerSpeed * H * Time.fixedDeltaTime, 0f, Speed * Time.fixedDeltaTime);
        }
        else
        {
            Rbdy.velocity = new Vector3(0f, 0f, Speed * Time.fixedDeltaTime);
        }
      
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.rigidbody != null && collision.gameObject.tag == "Car")
        {
            if (collision.gameObject.GetComponentInParent<CarAi>().IsBike == false)
            {
                // Only hitting a car from behind, with the player at lower z, kills the player.
                // The other car is made kinematic so physics no longer moves it, and Speed takes
                // its velocity magnitude.
                if (transform.position.z < collision.gameObject.transform.position.z)
                {
                    TheP.IsDead = true;
                    collision.rigidbody.isKinematic = true;
                    EngineSound.Stop();
                    Crash.Play();
                    Speed = collision.rigidbody.velocity.magnitude;
                }
            }
            else
            {
                if (collision.gameObject.GetComponentInParent<CarAi>().IsBike == true)
                {
                    Debug.Log("Hit");
                    // A bike gets free rotation. If this car has a child Animator, that Animator
                    // is turned off, its Suicide enabled, and the object detached from the car.
                    collision.rigidbody.freezeRotation = false;
                    if (GetComponentInChildren<Animator>() != null)
                    {
                        GetComponentInChildren<Animator>().enabled = false;
                        GetComponentInChildren<Animator>().gameObject.GetComponent<Suicide>().enabled = true;
                         GetComponentInChildren<Animator>().gameObject.transform.parent = null;
                    }
                }
            }
        }
        if (collision.rigidbody != null && collision.gameObject.tag != "Car")
        {
            // Requiring the Animator to be enabled makes the slow-motion reward and detach happen
            // once per character, because the first hit disables it.
            if (collision.gameObject.GetComponentInParent<Animator>() != null && collision.gameObject.GetComponentInParent<Animator>().enabled == true)
            {
                TheP.TheController.AddSlowMoTime();
                collision.gameObject.GetComponentInParent<Animator>().enabled = false;
                collision.gameObject.GetComponentInParent<Animator>().gameObject.transform.parent = null;
                collision.gameObject.GetComponentInParent<Suicide>().enabled = true;
            }
            if (collision.gameObject.GetComponent<RigidObjs>() != null)
            {
                collision.gameObject.GetComponent<RigidObjs>().CanMove = true;
            }
        }

        if(collision.gameObject.tag == "NPC")
        {
            collision.gameObject.GetComponent<CapsuleCollider>().enabled = false;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.attachedRigidbody != null)
    {
        // An overtake counts when this car's speed exceeds the other body's by more than 15 and
        // the woosh is not already playing. IsRight records whether the overtaken object was at
        // greater x.
        if (Rbdy.velocity.magnitude - other.attachedRigidbody.velocity.magnitude > 15f && !Woosh.isPlaying)
        {
            Woosh.Play();
            Debug.Log(Rbdy.velocity.magnitude - other.attachedRigidbody.velocity.magnitude);
            TheP.CloseOvertakes++;
            if (other.gameObject.transform.position.x > transform.position.x)
            {
                TheP.TheController.IsRight = true;
            }
            else
            {
                TheP.TheController.IsRight = false;
            }
            TheP.TheController.PlayOvertake = true;
            TheP.TheController.Pos = other.transform.position;
        }
    }   

        if (other.gameObject.tag == "Car" && other.GetComponent<CarAi>().ImMobile)
        {
            other.GetComponent<CarAi>().Crashed = true;
        }


    }
}
