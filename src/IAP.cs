/*
 * Grants a coin pack after a successful purchase. Each success handler adds a fixed amount to
 * TotalMoney, sets Ads to 1 so GameManager stops the post-run interstitial, and shows the success
 * panel. The failure and close handlers only toggle the two panels.
 */
using UnityEngine;

public class IAP : MonoBehaviour
{
    /// <summary>
    /// Panels shown after a purchase succeeds or fails. They stay open until their close handler
    /// runs.
    /// </summary>
    public GameObject BuySuccess, Fail;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each call adds the full amount, so two calls grant the pack twice.
    /// </summary>
    public void BuySuccess50000Coins()
    {
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + 50000);
        PlayerPrefs.SetInt("Ads", 1);
        BuySuccess.SetActive(true);
    }
    public void BuySuccess80000Coins()
    {
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + 80000);
        PlayerPrefs.SetInt("Ads", 1);
        BuySuccess.SetActive(true);
    }

    public void BuySuccess300000Coins()
    {
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + 300000);
        PlayerPrefs.SetInt("Ads", 1);
        BuySuccess.SetActive(true);
    }

    public void BuySuccess650000Coins()
    {
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + 650000);
        PlayerPrefs.SetInt("Ads", 1);
        BuySuccess.SetActive(true);
    }

    public void BuySuccess1500000Coins()
    {
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + 1500000);
        PlayerPrefs.SetInt("Ads", 1);
        BuySuccess.SetActive(true);
    }

    public void FailedBuy()
    {
        Fail.SetActive(true);
    }

    public void CloseFail()
    {
        Fail.SetActive(false);
    }
    public void CloseBuySuccess()
    {
        BuySuccess.SetActive(false);
    }


}
