/*
 * Whenever inspector values change, simulates the particle system forward by normalizedTime
 * seconds.
 */
using UnityEngine;

public class RandomParticlePoint : MonoBehaviour
{
    [Range(0, 1)]
    public float  normalizedTime;

    void OnValidate()
    {
        GetComponent<ParticleSystem>().Simulate(normalizedTime);
    }
}
