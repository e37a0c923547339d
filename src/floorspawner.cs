/*
 * Builds an endless road from tile prefabs laid end to end along z. Start places amntoftiles
 * tiles. Once the player nears the end, Update adds one tile at spawnz and destroys the oldest, so
 * the tile count stays fixed. Each tile raises YPos by YDist, so the road can climb or drop
 * steadily.
 */
using System.Collections.Generic;
using UnityEngine;

public class floorspawner : MonoBehaviour
{
    public float tilelenght = 584.8f;
    public int amntoftiles = 4;
    public GameObject[] tileprefabs;
    public Transform ThePlayer;
    private float spawnz;
    public float safazone = 1500f;
    private int lastprefabindex;
    private List<GameObject> activetiles;
    public bool Randomstart;
    private bool passed;
    public float YDist;
    public float YPos;
    // Start is called before the first frame update
    void Start()
    {
        ThePlayer = GameObject.FindGameObjectWithTag("Player").transform;
        activetiles = new List<GameObject>();
        for(int i = 0; i < amntoftiles; i++)
        {
            if (passed == false)
            {
                passed = true;
            }
            if (Randomstart)
            {
                spawntile();  
            }
            else
            {
                spawnFirs();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With 4 tiles of 584.8, spawnz is 2339.2 after Start, so the right side is 0 and the
        // first recycle fires once the player passes z 1500. Each new tile moves this threshold
        // forward by one tile length.
        if(ThePlayer.position.z - safazone> (spawnz - (amntoftiles * tilelenght)))
        {
            spawntile();
            Delettile();
        }
    }
    void spawnFirs()
    {
        GameObject go;
            go = Instantiate(tileprefabs[0]);
            go.transform.SetParent(transform);
            go.transform.position = new Vector3(0f,YPos,spawnz);
            spawnz += tilelenght;
            activetiles.Add(go);
            YPos += YDist;
    }
    void spawntile()
    {
        GameObject go;
            go = Instantiate(tileprefabs[Randomprefabindex()]);
            go.transform.SetParent(transform);
            go.transform.position = new Vector3(0f,YPos,spawnz);
            spawnz += tilelenght;
            activetiles.Add(go);
            YPos += YDist;
    }
    int Randomprefabindex()
    {
        // With a single prefab the no-repeat loop would never end, so return 0. Because
        // lastprefabindex starts at 0, the first random pick is never 0.
        if(tileprefabs.Length <= 1)
        return 0;

        int index = lastprefabindex;
        while (index == lastprefabindex)
        {
            index = Random.Range(0, tileprefabs.Length);
        }
        lastprefabindex = index;
        return index;
    }
    void Delettile()
    {
        Destroy(activetiles[0]);
        activetiles.RemoveAt(0);
    }
}
