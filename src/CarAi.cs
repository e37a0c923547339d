/*
 * Drives a traffic vehicle along the road. Start picks a top speed and places the front sensors
 * for its side of the road. FrontCheck then reads the Checkers hits each frame to set the throttle
 * V and the target lane GuidePosX, and Move in FixedUpdate turns V into Speed and velocity while
 * sliding x toward GuidePosX. Update positions Guide and GuideLookAt so their rotation, read back
 * as LookAmount, shows whether a lane change is in progress, and it destroys the car once it is
 * far from the Player.
 */
using UnityEngine;

public class CarAi : MonoBehaviour
{
    [HideInInspector] public float GuidePosX = -1f;
    public Vector3 GuideOffset = new Vector3(0f,0f,3f);
    public Vector3 GuideOffsetLook = new Vector3(0f,0f,1f);
    public Transform Guide;
    public Transform GuideLookAt;
    [Range(0f,1f)]public float V = 0.5f;
    public float MaxSpeed = 1000f;
    public float Accelerate = 100f;
    public float BrakeForce = 1500f;
    public float SteerSpeed = 2f;
    public float IdelDecelerate = 10f;
    public Raycasts[] Checkers;
    public bool LeftLane;

    [Range(0, 360)] public float LookAmount;
    private Rigidbody Rbdy;
    public float Dist;
    private Transform TheP;
    public bool ChangingLane;
    public float ConstSpeed;
    public float Speed;
    public bool LeftIndicator;
    public bool RightIndicator;
    public bool IsBrakes;
    public bool IsDead;
    public bool IsBike;
    public bool ImMobile;
    public bool Crashed;
    void Start()
    {
        // Random.Range with int arguments excludes the maximum, so moving cars get a whole-number
        // top speed of 500 to 1499. Cars at negative x get 200 to 499 instead, unless PlayerPrefs
        // "Way" is 1.
        if (!ImMobile)
        {
            V = 1f;
            if (transform.position.x > 0f)
            {
                MaxSpeed = Random.Range(500,1500);
            }
            else
            {
                if (PlayerPrefs.GetInt("Way") == 1)
              {
                MaxSpeed = Random.Range(500,1500);
              }
              else
              {
                MaxSpeed = Random.Range(200,500);
              }
            }
            
        }
        else
        {
            V = 0f;
            MaxSpeed = 0f;
        }
        Speed = MaxSpeed;
        ConstSpeed = V;
        GuidePosX = transform.position.x;
        Rbdy = GetComponent<Rigidbody>();

        // Put the two front sensors at this side's two lane centres, which are the same x values
        // FrontCheck later assigns to GuidePosX.
        if (!LeftLane)
        {
            Checkers[0].offset.x = 1.5f;
            Checkers[1].offset.x = 4.5f;
        }
        else
        {
            Checkers[0].offset.x = -4.5f;
            Checkers[1].offset.x = -1.5f;
        }
        TheP = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (!IsDead)
        {
            Rbdy.isKinematic = TheP.GetComponent<Player>().isPaused;
        }
        IndicatorManager();
        FrontCheck();
        // LookAmount is the magnitude of the Euler angles, so a yaw of 5 or 355 counts as
        // straight, while 20 or 340 counts as changing lane.
        if((LookAmount >= 0f && LookAmount <= 10f) || (LookAmount >= 350f && LookAmount <= 370f)) 
        {ChangingLane = false;}
        else
        {ChangingLane = true;}

        // Despawn once the player is more than 10 units past this car in z, or this car is more
        // than 210 units ahead of the player.
        if(TheP.position.z > transform.position.z + 10f || transform.position.z > TheP.position.z + 210f)
        {Destroy(gameObject);}

        Guide.transform.position = new Vector3(GuidePosX,0f,transform.position.z) + GuideOffset;
        GuideLookAt.position = transform.position + GuideOffsetLook;
        GuideLookAt.LookAt(Guide);
    }
    void IndicatorManager()
    {
        if(GuidePosX > transform.position.x)
        {
            LeftIndicator = false;
            RightIndicator = true;
        }
        else
        if(GuidePosX < transform.position.x)
        {
            LeftIndicator = true;
            RightIndicator = false;
        }
        else
        {
             LeftIndicator = false;
            RightIndicator = false;
        }
    }

    void FixedUpdate()
    {
        Move();
    }

    void Move()
    {
        // Idle deceleration stops at 100. Braking scales BrakeForce by V, so V -0.2 brakes at a
        // fifth of the V -1 rate.
        if (Speed > 100f && V == 0f)
        {
            Speed-=IdelDecelerate * Time.deltaTime;
        }

        if (Speed < MaxSpeed && V > 0f)
        {
            Speed+=Accelerate * V * Time.deltaTime;
        }

        if (Speed > 0f && V < 0f)
        {
            Speed+=BrakeForce * V * Time.deltaTime;
        }

        // With Speed 1000 and a 0.02 s fixed step, the forward velocity is 20 units per second,
        // the figure FrontCheck compares against to choose hard or soft braking. Meanwhile x moves
        // toward the lane at SteerSpeed units per second.
        if (!TheP.GetComponent<Player>().isPaused && !ImMobile)
        {
            transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, GuidePosX, SteerSpeed * Time.deltaTime), transform.position.y, transform.position.z);
            Rbdy.velocity = new Vector3(0f,0f,transform.forward.z * Speed * Time.deltaTime);
        }

    }

    void FrontCheck()
    {
        LookAmount = GuideLookAt.eulerAngles.magnitude;
        // On the right side the lanes are at x 1.5 and 4.5, split at x 3. Branches are tried in
        // order: change lane when the own lane is blocked and the other lane and its side checkers
        // are clear; brake when both lanes are blocked; brake when blocked with the adjacent side
        // checker hit; otherwise go to full throttle if checkers 0 to 3 are all clear. If no
        // branch matches, V and IsBrakes keep their previous values.
        if (!LeftLane)
        {
            if (Checkers[0].HasHit && !Checkers[1].HasHit && GuidePosX == 1.5f && transform.position.x < 3f && !Checkers[3].HasHit && !Checkers[5].HasHit)
            {
            IsBrakes = false;
            V = 1f;
            GuidePosX = 4.5f;
            }
            else
            if (!Checkers[0].HasHit && Checkers[1].HasHit && GuidePosX == 4.5f && transform.position.x > 3f && !Checkers[2].HasHit && !Checkers[4].HasHit)
            {
                IsBrakes = false;
                V = 1f;
                GuidePosX = 1.5f;
            }
            else
            if(Checkers[0].HasHit && Checkers[1].HasHit)
            {
                IsBrakes = true;
                if (Rbdy.velocity.magnitude > 20f)
                {
                V = -1f;
                }
                else
                {
                V = -0.2f;    
                }
              
            }
            else
            if(Checkers[0].HasHit && !Checkers[1].HasHit && transform.position.x < 3f && Checkers[3].HasHit
             || !Checkers[0].HasHit && Checkers[1].HasHit && transform.position.x > 3f && Checkers[2].HasHit)
            {
                // && binds tighter than ||, so either half alone triggers braking: blocked in the
                // inner lane with checker 3 hit, or blocked in the outer lane with checker 2 hit.
                IsBrakes = true;
                if (Rbdy.velocity.magnitude > 20f)
                {
                V = -1f;
                }
                else
                {
                V = -0.2f;    
                }
            }
            else
            if(!Checkers[0].HasHit && !Checkers[1].HasHit
             && !Checkers[2].HasHit && !Checkers[3].HasHit)
            {
                IsBrakes = false;
                V = 1f;
            }
        }
        else
        {
            // The left side mirrors the right, with lanes at -4.5 and -1.5 split at x -3. Its
            // final else restores full throttle whenever no earlier branch matched.
            if (Checkers[0].HasHit && !Checkers[1].HasHit && GuidePosX == -4.5f && transform.position.x < -3f && !Checkers[3].HasHit && !Checkers[5].HasHit)
            {
                IsBrakes = false;
                V = 1f;
                GuidePosX = -1.5f;
            }
            else
            if (!Checkers[0].HasHit && Checkers[1].HasHit && GuidePosX == -1.5f && transform.position.x > -3f && !Checkers[2].HasHit && !Checkers[4].HasHit)
            {
                IsBrakes = false;
                V = 1f;
                GuidePosX = -4.5f;
            }
            else
            if(Checkers[0].HasHit && Checkers[1].HasHit)
            {
                IsBrakes = true;
                if (Rbdy.velocity.magnitude > 20f)
                {
                V = -1f;
                }
                else
                {
                V = -0.2f;    
                }

            }
            else
            if(Checkers[0].HasHit && !Checkers[1].HasHit && transform.position.x < -3f && Checkers[3].HasHit
             || !Checkers[0].HasHit && Checkers[1].HasHit && transform.position.x > -3f && Checkers[2].HasHit)
            {
                IsBrakes = true;
                if (Rbdy.velocity.magnitude > 20f)
                {
                V = -1f;
                }
                else
                {
                V = -0.2f;    
                }
            }
            else
            {
                IsBrakes = false;
                V = 1f;
            }
        }

    }
}
