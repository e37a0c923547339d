/*
 * Fires the GameOver animator trigger on every frame in which the referenced player health is at
 * or below zero.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    public PlayerHealth playerHealth;       
    Animator anim;


    void Awake()
    {
        anim = GetComponent<Animator>();
    }


    void Update()
    {
      
        if (playerHealth.currentHealth <= 0)
        {
           
            anim.SetTrigger("GameOver");
        }
    }
}
