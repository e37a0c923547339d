/*
 * Spawns traffic around the player. The spawner follows the player at a fixed offset and shortens
 * its spawn interval as Player speed rises. While fewer than maxVeh "Car"-tagged objects exist, it
 * picks a random prefab plus a direction and lane that differ from the previous ones. A rigidbody
 * inside its trigger blocks one spawn slot, and in two-way mode two of the spawn points are turned
 * to face backward.
 */
using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    public GameObject[] Vehicles;
    public int whichVehicle;
    public float SpawnRate = 3f;
    public int maxVeh = 5;
    private float timestamp;
    public Transform TheP;
    public Vector3 offset = new Vector3(0f,0f,-5f);
    public Transform SpawnPos1;
    public Transform SpawnPos2;
    public Transform SpawnPos3;
    public Transform SpawnPos4;
    public int VehiclesNo;
    private int WhichDir;
    private int WhichLane;
    public int lastprefabindex;
    public int lastprefabLaneindex;
    public int ThirdDir;
    public GameManager TheMan;
    public bool DontSpawn;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = TheP.position + offset;
        SpawnCar();
        if (TheMan.Is2Way)
        {
            // In two-way mode, points 3 and 4 turn 180 degrees, so cars spawned there face -z.
            SpawnPos4.eulerAngles = new Vector3(0f,180f,0f);
            SpawnPos3.eulerAngles = new Vector3(0f,180f,0f);
        }
        else
        {
            SpawnPos4.eulerAngles = new Vector3(0f,0f,0f);
            SpawnPos3.eulerAngles = new Vector3(0f,0f,0f);
        }
    }
    int Randomprefabindex()
    {
            // Random.Range(0, 3) with ints yields 0, 1 or 2, and the loop redraws until the result
            // differs from the previous one. The lane pick below works the same way, so neither
            // value repeats twice in a row.
            int index = lastprefabindex;
            while (index == lastprefabindex)
            { 
                index = Random.Range(0, 3);
            }
            lastprefabindex = index;
            return index;
    }
    int RandomprefabLaneindex()
    {
            int index = lastprefabLaneindex;
            while (index == lastprefabLaneindex)
            { 
                index = Random.Range(0, 3);
            }
            lastprefabLaneindex = index;
            return index;
    }
    void SpawnCar()
    {
        // The bands have gaps. Speeds of exactly 20, 25 or 50, and any at or below 10 or at or
        // above 100, fall to the 2-second default. For example, speed 30 gives 0.3 s between
        // spawns.
        if(TheP.GetComponent<Player>().Speed > 10f && TheP.GetComponent<Player>().Speed <=15f)
        {SpawnRate = 3f;}
        else if(TheP.GetComponent<Player>().Speed > 15f && TheP.GetComponent<Player>().Speed < 20f)
        {SpawnRate = 2f;}
        else if(TheP.GetComponent<Player>().Speed > 20f && TheP.GetComponent<Player>().Speed < 25f)
        {SpawnRate = 1f;}
        else if(TheP.GetComponent<Player>().Speed > 25f && TheP.GetComponent<Player>().Speed < 50f)
        {SpawnRate = 0.3f;}
        else if(TheP.GetComponent<Player>().Speed > 50f && TheP.GetComponent<Player>().Speed < 100f)
        {SpawnRate = 0.2f;}
        else
        {SpawnRate = 2f;}
        VehiclesNo = GameObject.FindGameObjectsWithTag("Car").Length;
        // FindGameObjectsWithTag counts every Car-tagged object in the scene, and nothing spawns
        // at player speed 10 or below.
        if(timestamp < Time.time && VehiclesNo < maxVeh && TheP.GetComponent<Player>().Speed > 10f)
        {
            // The timer advances even when DontSpawn skips this slot, so a blocked spawn waits a
            // full SpawnRate before the next try.
            timestamp = Time.time + SpawnRate;
            whichVehicle = Random.Range(0,Vehicles.Length);
            WhichDir = Randomprefabindex();
            WhichLane = RandomprefabLaneindex();
            if (!DontSpawn)
            {
                // Direction 1 uses points 1 and 2. Directions 0 and 2 use points 3 and 4 and mark
                // the car LeftLane, so its sensors use the negative lane centres. Lane 1 picks
                // point 1 or 3, and the other lane values pick point 2 or 4.
                if (WhichDir == 1)
            {
                if (WhichLane == 1)
                {
                    Instantiate(Vehicles[whichVehicle], SpawnPos1.position, SpawnPos1.rotation);
                }
                else
                {
                    Instantiate(Vehicles[whichVehicle], SpawnPos2.position, SpawnPos2.rotation);
                }
                
            }
            else
            {
                if (WhichLane == 1)
                {
                    GameObject TheCar = Instantiate(Vehicles[whichVehicle], SpawnPos3.position, SpawnPos3.rotation);
                    if (TheCar.GetComponent<CarAi>() != null)
                    {
                        TheCar.GetComponent<CarAi>().LeftLane = true;
                    }
                }
                else
                {
                    GameObject TheCar = Instantiate(Vehicles[whichVehicle], SpawnPos4.position, SpawnPos4.rotation);
                    if (TheCar.GetComponent<CarAi>() != null)
                    {
                        TheCar.GetComponent<CarAi>().LeftLane = true;
                    }
                }
                
            }
            }
            else
            {
                // A skipped slot clears the flag, and OnTriggerStay sets it again if a rigidbody
                // still overlaps.
                DontSpawn = false;
            }
            
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<Rigidbody>() != null)
        {
            DontSpawn = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        DontSpawn = false;
    }
}
