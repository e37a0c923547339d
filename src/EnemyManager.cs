/*
 * Spawns the enemy prefab at a random spawn point on a repeating timer of spawnTime seconds, and
 * stops spawning once the referenced player health reaches zero.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public PlayerHealth playerHealth;       
    public GameObject enemy;                
    public float spawnTime = 3f;            
    public Transform[] spawnPoints;
    void Start()
    {
      
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }

    void Spawn()
    {
        if (playerHealth.currentHealth <= 0f)
        {
            return;
        }

      
        // With int arguments Random.Range excludes the upper bound, so the index always stays
        // inside spawnPoints.
        int spawnPointIndex = Random.Range(0, spawnPoints.Length);

        
        Instantiate(enemy, spawnPoints[spawnPointIndex].position, spawnPoints[spawnPointIndex].rotation);
    }
}
