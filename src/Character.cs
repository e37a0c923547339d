using UnityEngine;

public class Character : MonoBehaviour
{
    public GameObject[] Bikers;
    private int WhichBiker;
    public bool CanNotChange;
    // Start is called before the first frame update
    void Start()
    {
        WhichBiker = Random.Range(0,Bikers.Length);
        if (!CanNotChange)
        {
            Bikers[WhichBiker].SetActive(true);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
