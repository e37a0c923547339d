/*
 * Holds a player's health value, starting at 100, with no behaviour.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public float currentHealth = 100f;
}
