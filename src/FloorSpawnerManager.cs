using UnityEngine;

public class FloorSpawnerManager : MonoBehaviour
{
    public GameObject[] FloorSpawners;
    // Start is called before the first frame update
    void Start()
    {
        FloorSpawners[PlayerPrefs.GetInt("Floor")].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
