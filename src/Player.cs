/*
 * Tracks the player's run from the driven car's transform (Target). Each frame it measures
 * straight-line distance from the start, adds time spent left of x = 0 in two-way mode, and sets
 * IsDead once the car falls below y = -5. It also places the Guide and GuideLookAt helpers ahead
 * of the car. FixedUpdate keeps this object at the car's z and records its speed, and after death
 * keeps it moving forward at that last speed. Input goes into V and H from the Input axes or, on
 * Android, from GameManager.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Transform Target;
    public float Speed;
    public Vector3 GuideOffset = new Vector3(0, 0, 5);
    public Vector3 GuideLookOffset = new Vector3(0, 0, 1);
    public Transform Guide;
    public Transform GuideLookAt;
    public bool IsDead;
    public float V;
    public float H;
    public GameManager TheController;

    Vector3 StartPos;

    public float Distance;
   
    public int CloseOvertakes;

    public float OppositeLaneTime;

    public bool isPaused;
    // Start is called before the first frame update
    void Start()
    {
        TheController = GameObject.FindGameObjectWithTag("GameController").GetComponent< GameManager>();
        StartPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        isPaused = TheController.IsPaused;
        if (!IsDead)
        {
            // Distance is the straight line from the start position, not the path length driven.
            Distance = Vector3.Distance(StartPos, transform.position);

            if (TheController.Is2Way)
            {
                if (Target.position.x < 0)
                {
                    OppositeLaneTime += Time.deltaTime;
                }
            }
        }

        GuideLookAt.LookAt(Guide);
        GuideLookAt.position = Target.position + GuideLookOffset;
        Guide.position = Target.position + GuideOffset;

        // Falling below y = -5 counts as death even when not crashed.
        if (Target.position.y < -5)
        {
            IsDead = true;
        }

        TheInput();
    }

    void FixedUpdate()
    {
        if (!IsDead)
        {
            Speed = Target.GetComponent<Rigidbody>().velocity.magnitude;
            // x and y are held at 0 so this object only follows the car's progress along z.
            transform.position = new Vector3(0, 0, Target.position.z);
        }  else
        {
            // In FixedUpdate, deltaTime equals the fixed step (0.02 by default), so multiplying by
            // 50 gives about 1; for example Speed 30 keeps moving at about 30 along z.
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Speed * Time.deltaTime * 50);
        }
    }

    void TheInput()
    {
        if (!TheController.IsAndroid)
        {
            V = Input.GetAxis("Vertical");
            H = Input.GetAxis("Horizontal");
        }
        else
        {
            V = TheController.V;
            H = TheController.H;
        }
    }
}
