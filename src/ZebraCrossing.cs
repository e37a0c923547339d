/*
 * Spawns pedestrians at a crossing that moves with the player along z. Start moves the crossing to
 * x and y zero and finds the Player. Every SpawnRate seconds, Update spawns the Peds entry at
 * index WhichPed at one of two spawn positions and parents it to the crossing. The crossing
 * destroys itself once the player is more than 10 units past it or over 210 units behind it.
 */
using UnityEngine;

public class ZebraCrossing : MonoBehaviour
{
    public GameObject[] Peds;

    public int WhichPed;

    private float timestamp;

    public float SpawnRate = 1f;

    public GameObject[] SPawnPos;

    public int WhichPos;

    private int lastprefabindex;

    private GameObject TheP;
   
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(0, 0, transform.position.z);

        TheP = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        Spawn();


        // The crossing is destroyed with its spawned pedestrians as children, so they are removed
        // together.
        if(TheP.transform.position.z > transform.position.z + 10  || transform.position.z > TheP.transform.position.z + 210)
        {
            Destroy(gameObject);
        }
    }

  
    int Randomprefabindex()
    {
        int index = lastprefabindex;
        // Range(0, 2) returns only 0 or 1, so rerolling until the index changes makes spawns
        // alternate between the first two positions.
        while (index == lastprefabindex)
        {
            index = Random.Range(0, 2);
        }
        lastprefabindex = index;
        return index;

    }

    void Spawn()
    {
        if (timestamp < Time.time)
        {

            WhichPos = Randomprefabindex();

            timestamp = Time.time + SpawnRate;

            GameObject spawn = Instantiate(Peds[WhichPed], SPawnPos[WhichPos].transform.position, SPawnPos[WhichPos].transform.rotation);

            spawn.transform.parent = transform;

        }
    }
}
