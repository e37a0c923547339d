/*
 * Activates only the CArs entry chosen by PlayerPrefs "CarSelected", after deactivating all of
 * them. Outside a game it re-reads the choice every frame and reapplies it every RefreshTime
 * seconds, so the stored value must always be a valid index into CArs.
 */
using UnityEngine;

public class CarRefresh : MonoBehaviour
{
    public float RefreshTime = 1f;
    private float timestamp;

    public GameObject[] CArs;
    public int WhichCar;

    public bool InGame;
    // Start is called before the first frame update
    void Start()
    {
        WhichCar = PlayerPrefs.GetInt("CarSelected");
        RefreshCars();
    }

    // Update is called once per frame
    void Update()
    {
        if (!InGame)
        {
            WhichCar = PlayerPrefs.GetInt("CarSelected");
            if (timestamp < Time.time)
            {
                timestamp = Time.time + RefreshTime;
                RefreshCars();
            }
        }
    }
    void RefreshCars()
    {
        for (int i = 0; i < CArs.Length; i++)
        {
            CArs[i].SetActive(false);
        }
        CArs[WhichCar].SetActive(true);
    }
}
