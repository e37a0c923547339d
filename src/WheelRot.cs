using UnityEngine;

public class WheelRot : MonoBehaviour
{
    // Start is called before the first frame update

    public float Speed = 100;

    public Vector3 Dir = new Vector3(5, 0, 0);
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
      // Spin follows the parent's Speed, with CarPhysics checked before CarAi.
      if(GetComponentInParent<CarPhysics>() != null)
        {
            transform.Rotate(Dir * GetComponentInParent<CarPhysics>().Speed* Time.deltaTime);
        }
      else if (GetComponentInParent<CarAi>() != null)
        {
            transform.Rotate(Dir * GetComponentInParent<CarAi>().Speed * Time.deltaTime);
        }
      else
        {
            // With neither parent type present, the object spins at its own Speed in world space.
            transform.Rotate(Dir * Speed * Time.deltaTime, Space.World);
        }
    }
}
