using UnityEngine;

public class TheCam : MonoBehaviour
{
    public Transform Target;

    public Vector3 offset = new Vector3(0, 5, -5);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Fixed offset with no rotation or smoothing; LateUpdate runs after the target has moved
        // this frame.
        transform.position = Target.position + offset;
    }
}
