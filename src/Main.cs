/*
 * Runs the main menu. It switches between the main, shop, scene and game-mode panels with their
 * cameras, shows both high scores, and handles the rate prompt. A run starts by writing the Way
 * and Floor prefs and loading scene 1. Start reads the Main pref that GameManager sets before
 * loading scene 0, to decide whether to reopen the shop. The Sea Docks map is bought once for
 * 50000 of TotalMoney, and its buy button hides once it is owned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Number of menu loads counted between rate prompts.
    /// </summary>
    public int RateCounter = 5;
    public GameObject MainPArt;
    public GameObject ShopPart;
    public GameObject ScenePart;
    public GameObject GameModePart;

    public GameObject ShowRoomCAm;
    public GameObject MainCAm;
    public GameObject sceneCam;
    public Text OneWayHighScoreTExt;
    public Text TwoWayHighScoreTExt;

    public GameObject Rater;
    public GameObject IAP;

    public GameObject SeadockBuy;
    // Start is called before the first frame update
    void Start()
    {
        // Time scale carries over between scenes, and GameManager may leave it at 0 or 0.3, so it
        // is reset here.
        Time.timeScale = 1;

        // Time.time is under one second only on the first load after launch. That way a Main value
        // of 1 left from the last session doesn't open the shop.
        if (Time.time < 1)
        {
            PlayerPrefs.SetInt("Main", 0);
        }

        if (PlayerPrefs.GetInt("Main") == 1)
        {
            OpenShop();
        }

        // Rate 0 means the game has not been rated yet. With RateCounter 5, loads raise the stored
        // counter from 0 up to 5, so the sixth load shows the prompt and resets it, and the cycle
        // repeats.
        if (PlayerPrefs.GetInt("Rate") == 0)
        {
            if (PlayerPrefs.GetInt("RateCounter") == RateCounter)
            {
                Rater.SetActive(true);
                PlayerPrefs.SetInt("RateCounter", 0);
            } else
            {
                Rater.SetActive(false);
                PlayerPrefs.SetInt("RateCounter", PlayerPrefs.GetInt("RateCounter") + 1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("SeaDocks") == 1)
        {
            SeadockBuy.SetActive(false);
        } else
        {
            SeadockBuy.SetActive(true);
        }
        // A stored 0 means no score yet and is shown as a dash.
        if (PlayerPrefs.GetInt("OneWayHighScore") == 0)
        {
            OneWayHighScoreTExt.text = "_";
        } else
        {
            OneWayHighScoreTExt.text= PlayerPrefs.GetInt("OneWayHighScore").ToString();
        }

        if (PlayerPrefs.GetInt("TwoWayHighScore") == 0)
        {
            TwoWayHighScoreTExt.text = "_";
        }
        else
        {
            TwoWayHighScoreTExt.text= PlayerPrefs.GetInt("TwoWayHighScore").ToString();
        }
    }

    public void CloseRater()
    {
        Rater.SetActive(false);
    }

    public void RateGame()
    {
        // Rate 1 stops the prompt on every later load.
        PlayerPrefs.SetInt("Rate", 1);
        CloseRater();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
    }

    public void Quitgame()
    {
        Application.Quit();
    }

    public void OneWay()
    {
        OpenScene();
        // GameManager.Start reads Way. OpenScene then shows the map choice, where a map handler
        // loads the run.
        PlayerPrefs.SetInt("Way", 1);
    }

    public void TwoWay()
    {
        OpenScene();
        PlayerPrefs.SetInt("Way", 2);
    }

    public void OpenDesert()
    {
        // Floor selects the map for scene 1: 0, 1, 2 and 3 as set by these handlers. LoadScene
        // completes on the next frame, so the pref written after the call is saved before the new
        // scene starts.
        SceneManager.LoadScene(1);
        PlayerPrefs.SetInt("Floor", 1);
    }

    public void OpenCity()
    {
        SceneManager.LoadScene(1);
        PlayerPrefs.SetInt("Floor", 0);
    }

    public void OpenOasis()
    {
        SceneManager.LoadScene(1);
        PlayerPrefs.SetInt("Floor", 2);
    }

    public void OpenSeaDocks()
    {
        // Buying only unlocks the map without loading it, so the player taps again to play. With
        // 49999 coins the purchase panel opens instead.
        if (PlayerPrefs.GetInt("SeaDocks") == 1)
        {
            SceneManager.LoadScene(1);
            PlayerPrefs.SetInt("Floor", 3);
        } else
        {
            if (PlayerPrefs.GetInt("TotalMoney") >= 50000)
            {
                PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") - 50000);
                PlayerPrefs.SetInt("SeaDocks", 1);
            } else
            {
                IAP.SetActive(true);
            }
        }
    }

    public void OpenShop()
    {
        GameModePart.SetActive(false);
        sceneCam.SetActive(false);
        MainCAm.SetActive(false);
        ShowRoomCAm.SetActive(true);

        MainPArt.SetActive(false);
        ShopPart.SetActive(true);
        ScenePart.SetActive(false);

    }

    public void OpenMain()
    {
        GameModePart.SetActive(false);
        sceneCam.SetActive(false);
        MainCAm.SetActive(true);
        ShowRoomCAm.SetActive(false);

        MainPArt.SetActive(true);
        ShopPart.SetActive(false);
        ScenePart.SetActive(false);

    }

    /// <summary>
    /// OpenScene doesn't change MainCAm or ShowRoomCAm, so whichever was on before stays on.
    /// </summary>
    public void OpenScene()
    {
        GameModePart.SetActive(false);
        sceneCam.SetActive(true);

        MainPArt.SetActive(false);
        ShopPart.SetActive(false);
        ScenePart.SetActive(true);

    }
    public void OpenSGameMode()
    {
        GameModePart.SetActive(true);
        sceneCam.SetActive(true);

        MainPArt.SetActive(false);
        ShopPart.SetActive(false);
        ScenePart.SetActive(false);

    }
}
