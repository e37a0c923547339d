using UnityEngine;

public class Suicide : MonoBehaviour
{
    public float DeathTime = 3;
    // Start is called before the first frame update
    void Start()
    {
        // The countdown starts when Start first runs, so enabling a disabled component starts it
        // at that moment.
        Destroy(gameObject, DeathTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
