/*
 * Moves the object back and forth diagonally around its starting position in LateUpdate. Both x
 * and y are offset by delta times the sine of time times speed.
 */
using UnityEngine;

public class Sway : MonoBehaviour
{
    private Vector3 startPos;
    public float rotz;
    public float delta = 1.5f;
    public float speed = 2.0f;

    void Start()
    {
        rotz = transform.eulerAngles.x;
        startPos = transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 v = startPos;
        v.y += delta * Mathf.Sin(Time.time * speed);
        v.x += delta * Mathf.Sin(Time.time * speed);
        transform.position = v;
    }
}
