using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float Speed = 10;
    public Vector3 Dir = new Vector3(5, 0, 0);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns by Dir times Speed per second; the defaults give 50 degrees per second about X.
        transform.Rotate(Dir * Time.deltaTime * Speed);
    }
}
