using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public GameObject IAPBTN;
    public GameObject ShopPart;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void openIAP()
    {
        IAPBTN.SetActive(false);
        ShopPart.SetActive(true);
    }

    public void ClodeIAP()
    {
        IAPBTN.SetActive(true);
        ShopPart.SetActive(false);
    }

}
