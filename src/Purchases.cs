/*
 * Runs the shop screen. It initializes Unity Ads, switches between the in-shop panel and the
 * purchase panel with a click sound, and shows a rewarded video that adds 100 to the TotalGems
 * pref when watched to the end. Gems0 erases all saved PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Purchases : MonoBehaviour
{
    private string gameId = "YOUR_UNITY_GAME_ID";
    
    public GameObject IAP;
    public GameObject InSHop;
    public GameObject MoreCoins;
    public AudioSource BuySound;
    public AudioSource CLickSound;
    // Start is called before the first frame update
    void Start()
    {
       Advertisement.Initialize (gameId);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenIAP()
    {
        InSHop.SetActive(false);
        IAP.SetActive(true);
        MoreCoins.SetActive(false);
        CLickSound.Play();
    }

    public void CloseIAP()
    {
        InSHop.SetActive(true);
        IAP.SetActive(false);
        MoreCoins.SetActive(false);
        CLickSound.Play();
    }

    /// <summary>
    /// After DeleteAll every key reads back as 0, including TotalMoney, high scores, SeaDocks, Ads,
    /// Rate and the control settings.
    /// </summary>
    public void Gems0()
    {
        PlayerPrefs.SetInt("TotalGems", 0);
        PlayerPrefs.DeleteAll();
    }


    public void ShowRewardedVideo()
    {
        CLickSound.Play();
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult (ShowResult result)
    {
        // Only a finished video pays the 100 gems and plays the buy sound; skipped or failed
        // videos only log.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // Reward the user for watching the ad to completion.
            PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + 100);
            BuySound.Play();

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
