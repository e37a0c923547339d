/*
 * Whenever inspector values change, poses the Animator in the Walk state at a random or chosen
 * normalized time, then evaluates it immediately.
 */
using UnityEngine;

public class RandomAnimationPoint : MonoBehaviour
{
    public bool   randomize;
    [Range(0, 1)]
    public float  normalizedTime;

    void OnValidate()
    {
        GetComponent<Animator>().Play("Walk", 0, randomize ? Random.value : normalizedTime);
        GetComponent<Animator>().Update(0);
    }
}
