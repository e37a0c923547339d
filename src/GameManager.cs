/*
 * Runs one driving session. Each frame it sets the time scale for pause and slow motion, shows the
 * in-game or game-over HUD depending on Player.IsDead, and builds the score from the player's
 * speed. On Android it also turns tilt or on-screen buttons into the steering and throttle values
 * H and V that Player reads. Settings come from PlayerPrefs keys written by the menu (Way,
 * Control, SlowMo, GasAuto, Ads). The game-over path writes high scores and money back once,
 * guarded by the passed flag. UI buttons change state only through the small public handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When true, Update calls AndroidInput, and Player copies H and V from here instead of reading
    /// the Input axes.
    /// </summary>
    public bool IsAndroid;
    public Player TheP;
    //Android
    public bool Gas;
    public bool Brakes;
    /// <summary>
    /// Throttle in the range -1 to 1, produced by AndroidInput.
    /// </summary>
    public float V;
    /// <summary>
    /// Steering produced by AndroidInput. With the buttons it stays within -1 to 1, but in tilt
    /// mode it is acceleration times SteerSpeed and can go beyond that.
    /// </summary>
    public float H;
    //Score
    public float Score;
    public Text ScoreText;
    public Text GameOverScoreText;
    public Text SpeedText; 
    public GameObject HighspeedPart;
    /// <summary>
    /// Seconds of the current stretch at speed 40 or more. It is reset only while speed is between
    /// 20 and 40, so dropping below 20 keeps its value.
    /// </summary>
    public float Highspeed;
    public Text DistanceText;
    public GameObject IngameHud;
    public GameObject GameoverHud;
    public Text DistTravelled;
    public Text DistRewardText;
    public Text CloseOvertakesText;
    public Text CloseOvertakesRewardText;

    public Text overspeedText;
    public Text OverspeedRewardText;

    public Text OppositeLaneText;
    public Text OppositeLaneRewardText;
    /// <summary>
    /// Total seconds at speed 40 or more in this run, never reset. Game over pays one coin per
    /// second of it.
    /// </summary>
    public float OverSpeedTime;
    public float SteerSpeed =1;
    /// <summary>
    /// Taken from PlayerPrefs Way in Start. It turns on opposite-lane timing, its HUD badge and its
    /// reward.
    /// </summary>
    public bool Is2Way;
    public GameObject OppositeLane;
    //
    public int MoneyEarned;
    public Text MoneyEarnedText;
    public Text TotalMoneyText;
    /// <summary>
    /// Lets the one-time game-over writes run only on the first dead frame. A scene reload creates
    /// a fresh instance with it false again.
    /// </summary>
    bool passed;
    //---
    public bool IsPaused;
    public GameObject InGameUI;
    public GameObject PausedUI;
    //ad
    public Button RewardBtn;
    //Overtakes
    public bool PlayOvertake;
    public bool IsRight;
    public GameObject OvertakeCanvas;
    public Vector3 Pos;
    /// <summary>
    /// Time.time at which the overtake label hides.
    /// </summary>
    float timestamp;
    public float AnimTime = 1;
    public GameObject TouchControls;
    public GameObject TiltControls;
    public bool Right;
    public bool Left;
    /// <summary>
    /// Refreshed from PlayerPrefs SlowMo every frame; a stored 0 means slow motion is allowed.
    /// </summary>
    public bool CanSlowMo;
    /// <summary>
    /// Time.time until which slow motion lasts. A value in the past means slow motion is off.
    /// </summary>
    float slowmoTimeStamp;
    public float SlowMoTime = 2f;
    /// <summary>
    /// The two pedal button objects. They are hidden when GasAuto makes the throttle automatic.
    /// </summary>
    public GameObject[] GasBtn;
    // Start is called before the first frame update
    void Start()
    {
        // The second argument turns on Unity Ads test mode.
        Advertisement.Initialize("YOUR_UNITY_GAME_ID",true);
        // Way 1 means one-way and 2 means two-way. Any other value, including the default 0,
        // leaves Is2Way as set on the component.
        if (PlayerPrefs.GetInt("Way") ==1)
        {
            Is2Way = false;
        }

        if (PlayerPrefs.GetInt("Way") == 2)
        {
            Is2Way = true;
        }

        // The interstitial is loaded at scene start so it has time to be ready by game over. It is
        // not requested again later in the scene.
        RequestIntertisial();
    }

    void ShowIntertisial()
    {
        // If the ad is not loaded yet, nothing is shown and nothing is retried.
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    void RequestIntertisial()
    {
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_ID");
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }
    // Update is called once per frame
    void Update()
    {
        // These settings are read every frame, so changes made while playing take effect at once.
        if (PlayerPrefs.GetInt("SlowMo") == 0)
        {
            CanSlowMo = true;
        } else
        {
            CanSlowMo = false;
        }

        // Control 0 selects tilt steering; any other value selects the on-screen buttons.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            TouchControls.SetActive(false);
            TiltControls.SetActive(true);
        } else
        {
            TouchControls.SetActive(true);
            TiltControls.SetActive(false);
        }
        // Pause takes priority over slow motion. At timeScale 0, deltaTime is 0, so score and
        // timers stop too.
        if (IsPaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            if (CanSlowMo)
            {
                // Slow motion runs game time at 0.3 speed until the stamp passes.
                if (slowmoTimeStamp > Time.time)
                {
                    Time.timeScale = 0.3f;
                    // A stamp further ahead than one full slow-motion span plus 0.1 s is treated
                    // as invalid. It is moved one second into the past, which ends slow motion on
                    // the next frame.
                    if (slowmoTimeStamp > (Time.time + SlowMoTime + 0.1f))
                    {
                        slowmoTimeStamp = Time.time - 1;
                    }
                }
                else
                {
                    Time.timeScale = 1;

                }
            }
            else
            {
                Time.timeScale = 1;

            }
        }

        IngameHud.SetActive(!TheP.IsDead);
        GameoverHud.SetActive(TheP.IsDead);
        // While dead, only the game-over panel updates; HUD text, score and the overtake label
        // stop.
        if (TheP.IsDead)
        {
            GameoverUi();
            OvertakeCanvas.SetActive(false);

        }
        else
        {
            UIPart();
            ScoreManager();
            OvertakePlay();
        }

        if (IsAndroid)
        {
            AndroidInput();
        }
    }

    /// <summary>
    /// Slow motion starts only from normal speed, so calls made during slow motion or pause don't
    /// extend it. Example: SlowMoTime 2 called at Time.time 10 runs to 12 in scaled time, which is
    /// about 6.7 real seconds at 0.3 speed.
    /// </summary>
    public void AddSlowMoTime()
    {
        if (Time.timeScale == 1)
        {
            slowmoTimeStamp = Time.time + SlowMoTime;
        }
    }

    /// <summary>
    /// The hide time is set only when the canvas is turned on from hidden. If an earlier overtake
    /// label is still showing, the timer is not restarted.
    /// </summary>
    void OvertakePlay()
    {
        if (PlayOvertake)
        {
            if(!OvertakeCanvas.activeSelf)
            {
                OvertakeCanvas.SetActive(true);
                timestamp = Time.time + AnimTime;
            }
            OvertakeCanvas.SetActive(true);
            // The label follows Pos one unit higher but keeps its own z.
            OvertakeCanvas.transform.position = new Vector3(Pos.x, Pos.y + 1, OvertakeCanvas.transform.position.z);

            if (timestamp < Time.time)
            {
                OvertakeCanvas.SetActive(false);
                PlayOvertake = false;
            }
        }
    }

    /// <summary>
    /// An empty zone is turned into null, the value the Advertisement calls take for the default
    /// placement. If the ad isn't ready, nothing happens and the callback never runs.
    /// </summary>
    public void ShowAd(string zone = "")
    {
        if (string.Equals(zone, "")) {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    /// <summary>
    /// Only Finished pays out. It adds MoneyEarned to TotalMoney on top of what GameoverUi already
    /// added, and disables the button so the reward can't be claimed again. Skipped and Failed only
    /// log.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + MoneyEarned);
                RewardBtn.interactable = false;
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    /// <summary>
    /// Freezes game time while an ad shows, then restores the earlier scale. The first yield gives
    /// the ad a frame to start before isShowing is checked.
    /// </summary>
    IEnumerator WaitForAd ()
    {       
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }
        Time.timeScale = currentTimeScale;
    }
    public void OpenGarage()
    {
        // Main 1 tells Main.Start in scene 0 to open the shop instead of the main panel.
        PlayerPrefs.SetInt("Main", 1);
        SceneManager.LoadScene(0);
    }
    public void PauseGame()
    {
        IsPaused = true;
    }
    public void ResumeGame()
    {
        IsPaused = false;
    }
    public void MainMenu()
    {
        PlayerPrefs.SetInt("Main", 0);
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Called every frame while dead, so the text keeps refreshing, but saving and the interstitial
    /// are guarded by passed.
    /// </summary>
    void GameoverUi()
    {
        System.Math.Round(Score, 2);
        GameOverScoreText.text = Mathf.RoundToInt(Score).ToString();

        // Distance is in metres; for example 2345.6 m becomes 2.35 KM.
        DistTravelled.text = System.Math.Round(TheP.Distance / 1000, 2).ToString() +" KM";


        CloseOvertakesText.text = TheP.CloseOvertakes.ToString();
        DistRewardText.text = (Mathf.RoundToInt(TheP.Distance / 10)).ToString();
        CloseOvertakesRewardText.text = (TheP.CloseOvertakes * 100).ToString();

        overspeedText.text = System.Math.Round(OverSpeedTime, 2).ToString() + " S";
        OverspeedRewardText.text = (Mathf.RoundToInt(OverSpeedTime * 1)).ToString();

        // In one-way mode the opposite-lane row shows dashes. Its reward term below is still
        // summed, but Player only counts that time in two-way mode, so it adds 0.
        if (!Is2Way)
        {
            OppositeLaneText.text = "_";
            OppositeLaneRewardText.text = "_";
        } else
        {
            OppositeLaneText.text = TheP.OppositeLaneTime.ToString();
            OppositeLaneRewardText.text = (Mathf.RoundToInt(TheP.OppositeLaneTime * 10)).ToString();
        }

        // Example: 2345.6 m gives 235, 3 close overtakes give 300, 12.4 s of overspeed gives 12
        // and 5.5 s in the opposite lane gives 55, for a total of 602.
        MoneyEarned = Mathf.RoundToInt(TheP.Distance / 10 )+ Mathf.RoundToInt(TheP.CloseOvertakes * 100) + Mathf.RoundToInt(OverSpeedTime * 1) +Mathf.RoundToInt(TheP.OppositeLaneTime * 10);
        // n0 adds group separators and no decimals.
        MoneyEarnedText.text = MoneyEarned.ToString("n0");

        TotalMoneyText.text = PlayerPrefs.GetInt("TotalMoney").ToString("n0");
      
        if (!passed)
        {
            // The high-score key follows the stored Way rather than Is2Way, so with Way 0 neither
            // score is saved. The float score is compared with the stored int and saved rounded.
            if (PlayerPrefs.GetInt("Way") == 2 && Score > PlayerPrefs.GetInt("TwoWayHighScore") )
            {
                PlayerPrefs.SetInt("TwoWayHighScore", Mathf.RoundToInt(Score));
            }

            if (PlayerPrefs.GetInt("Way") == 1 && Score > PlayerPrefs.GetInt("OneWayHighScore"))
            {
                PlayerPrefs.SetInt("OneWayHighScore", Mathf.RoundToInt(Score));
            }
            PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + MoneyEarned);
            passed = true;
            // Ads stays 0 until a coin purchase in IAP sets it to 1, which stops this
            // interstitial.
            if (PlayerPrefs.GetInt("Ads") == 0)
            {
                ShowIntertisial();
            }
        }


    }

    void UIPart()
    {
        InGameUI.SetActive(!IsPaused);
        PausedUI.SetActive(IsPaused);

        DistanceText.text = System.Math.Round(TheP.Distance / 1000, 2).ToString() + " KM";
        // Speed is the car's velocity magnitude doubled for display; for example 30 shows as 60
        // KMH.
        SpeedText.text = (Mathf.RoundToInt(TheP.Speed*2)).ToString() + " KMH";
        ScoreText.text = Mathf.RoundToInt(Score).ToString("n0");

        // The opposite-lane badge appears only in two-way mode while the car is left of x = 0.
        if(TheP.Target.position.x < 0)
        {
            if (Is2Way)
            {
                OppositeLane.SetActive(true);
                // Formatting with n0 drops the decimals kept by the rounding, so the badge shows
                // whole seconds.
                OppositeLane.GetComponentInChildren<Text>().text = System.Math.Round(TheP.OppositeLaneTime, 2).ToString("n0");

            } else
            {
                OppositeLane.SetActive(false);
            }
        } else
        {
            OppositeLane.SetActive(false);
        }

    }



    /// <summary>
    /// There are three speed bands. Below 20 there is no score and no badge. From 20 to under 40
    /// the score grows by speed per second and the streak resets. At 40 and above it grows by
    /// double speed per second and overspeed time is counted. Example: speed 50 over a 0.02 s frame
    /// adds 2 points.
    /// </summary>
    void ScoreManager()
    {
        if (TheP.Speed < 20)
        {
            HighspeedPart.SetActive(false);
        }
        else
        {
            if (TheP.Speed < 40)
            {
                Score += (TheP.Speed * 1) * Time.deltaTime;
                Highspeed = 0;
                HighspeedPart.SetActive(false);
            }
            else
            {
                Score += (TheP.Speed * 2) * Time.deltaTime;
                Highspeed += Time.deltaTime;
                OverSpeedTime += Time.deltaTime;
                HighspeedPart.SetActive(true);
                HighspeedPart.GetComponentInChildren<Text>().text = Mathf.RoundToInt(Highspeed).ToString();
            }
        }
    }

    public void RestartGame()
    {
        // Reloading the active scene rebuilds every object, so all run state starts over.
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex));
    }


    void AndroidInput()
    {
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            // In tilt mode, sideways device acceleration becomes steering directly, with no
            // smoothing.
            H = (Input.acceleration.x) * SteerSpeed;
        }
        else
        {
            //Here we are setting the Horizontal value with the On Screnn control
            if (Right)
            {
                // Reversing direction snaps H to 0 first, so steering doesn't have to unwind.
                // Steps of 0.1 are per frame, not per second, so full lock takes 10 frames.
                if(H < 0)
                {
                    H = 0;
                }
                H = Mathf.MoveTowards(H, 1, 0.1f);
            }
            else if (Left)
            {
                if (H > 0)
                {
                    H = 0;
                }
                H = Mathf.MoveTowards(H, -1f, 0.1f);
            }
            else
            {
                //when The player is not on The Left/Right Control then we bring image H back To 0  (which means the vehicle stops Steering)
                H = Mathf.MoveTowards(H, 0f, 0.2f);
            }
        }

        // GasAuto 0 means manual pedals. Gas rises at 5 per second (0 to 1 in 0.2 s) and brake
        // falls at 2.5 per second toward -1. The clamps make a negative V jump to 0 when gas is
        // pressed, and a positive V jump to 0 when braking.
        if (PlayerPrefs.GetInt("GasAuto") == 0)
        {
            GasBtn[0].SetActive(true);
            GasBtn[1].SetActive(true);
            if (Gas)
            {
                V = Mathf.MoveTowards(V, 1, 5 * Time.deltaTime);

                if (V < 0)
                {
                    V = 0;
                }
            }
            else if (Brakes)
            {
                V = Mathf.MoveTowards(V, -1f, 2.5f * Time.deltaTime);
                if (V > 0)
                {
                    V = 0;
                }
            }
            else
            {
                V = Mathf.MoveTowards(V, 0, 5 * Time.deltaTime);
            }
        } else
        {
            GasBtn[0].SetActive(false);
            GasBtn[1].SetActive(false);
            if (Brakes)
            {
                V = Mathf.MoveTowards(V, -1f, 2.5f * Time.deltaTime);
                if (V > 0)
                {
                    V = 0;
                }
            } else
            {
                V = Mathf.MoveTowards(V, 1, 5 * Time.deltaTime);

                if (V < 0)
                {
                    V = 0;
                }
            }
        }

    }


    /// <summary>
    /// These pointer down and up pairs hold a flag for as long as the matching on-screen button is
    /// pressed.
    /// </summary>
    public void RightDown()
    {
        Right = true;
    }

    public void RightUp()
    {
        Right = false;
    }

    public void LeftDown()
    {
        Left = true;
    }

    public void LeftUp()
    {
        Left = false;
    }

    public void GAsDown()
    {
        Gas = true;
    }
    public void GAsUp()
    {
        Gas = false;
    }

    public void BrakesDown()
    {
        Brakes = true;
    }
    public void BrakesUp()
    {
        Brakes = false;
    }

    /// <summary>
    /// Created by RequestIntertisial and loaded once per scene.
    /// </summary>
    private InterstitialAd interstitial;

}
