/*
 * Drives a settings panel backed by PlayerPrefs. Start seeds defaults on first run, then loads
 * quality and both volumes into the fields and sliders. Update rewrites the labels from the stored
 * values every frame, and also writes quality and volumes back and applies the quality level.
 * Because of this, the button handlers only change a field or flip a 0/1 pref, and the labels
 * catch up on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public GameObject SettingsPart;

    public Text ControlText;
    public Text SlowMo;
    public Text AccelerateText;
    public Slider MusicSlider;

    public Slider SoundSlider;

    public int QualityLevel;

    public Text QualityText;
    // Start is called before the first frame update
    void Start()
    {

        // An absent Begin key reads as 0, so these defaults are written only on the first run and
        // Begin then stays 1.
        if (PlayerPrefs.GetInt("Begin") == 0)
        {
            PlayerPrefs.SetFloat("MusicVolume", 1);

            PlayerPrefs.SetFloat("SoundVolume", 1);

            PlayerPrefs.SetInt("Begin", 1);

            PlayerPrefs.SetInt("Quality", 0);

            PlayerPrefs.SetInt("SlowMo", 1);
        }


        QualityLevel = PlayerPrefs.GetInt("Quality");

        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume");

        SoundSlider.value = PlayerPrefs.GetFloat("SoundVolume");


    }

    // Update is called once per frame
    void Update()
    {
        // Only levels 0 to 5 have labels; any other value leaves the previous text in place.
        if(QualityLevel == 0)
        {
            QualityText.text = "VERY LOW";
        }else if (QualityLevel == 1)
        {
            QualityText.text = "LOW";
        }
        else if (QualityLevel == 2)
        {
            QualityText.text = "MEDIUM";
        }
        else if (QualityLevel == 3)
        {
            QualityText.text = "HIGH";
        }
        else if (QualityLevel == 4)
        {
            QualityText.text = "VERY HIGH";
        }
        else if (QualityLevel == 5)
        {
            QualityText.text = "ULTRA";
        }


        // Saving and applying on every frame makes slider moves and ChangeQuality take effect
        // without extra save calls.
        PlayerPrefs.SetInt("Quality", QualityLevel);

        QualitySettings.SetQualityLevel(QualityLevel);

        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);

        PlayerPrefs.SetFloat("SoundVolume", SoundSlider.value);


        if(PlayerPrefs.GetInt("GasAuto") == 0)
        {
            AccelerateText.text = "MANUAL";
        }
        else
        {
            AccelerateText.text = "AUTOMATIC";
        }


        if (PlayerPrefs.GetInt("Control") == 0)
        {
            ControlText.text = "TILT";
        }
        else
        {
            ControlText.text = "TOUCH";
        }

        // A stored 0 shows YES and any other value shows NO, so the first-run default of 1 shows
        // NO.
        if (PlayerPrefs.GetInt("SlowMo") == 0)
        {
            SlowMo.text = "YES";
        }
        else
        {
            SlowMo.text = "NO";
        }


    }

    /// <summary>
    /// Cycles through the six levels: for example 5 becomes 6, which is over the limit, and wraps
    /// to 0.
    /// </summary>
    public void ChangeQuality()
    {
        QualityLevel++;
        if(QualityLevel > 5)
        {
            QualityLevel = 0;
        }
    }


    /// <summary>
    /// Flips GasAuto between 0 and 1; an absent key reads as 0 and becomes 1.
    /// </summary>
    public void AccelerateChange()
    {
        if(PlayerPrefs.GetInt("GasAuto") == 0)
        {
            PlayerPrefs.SetInt("GasAuto", 1);
        }
        else
        {
          PlayerPrefs.SetInt("GasAuto", 0); 
        }
    }


    public void ControlChange()
    {
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            PlayerPrefs.SetInt("Control", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
        }
    }

    public void SlowMoChange()
    {
        if (PlayerPrefs.GetInt("SlowMo") == 0)
        {
            PlayerPrefs.SetInt("SlowMo", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SlowMo", 0);
        }
    }
    public void OpenSettings()
    {
        SettingsPart.SetActive(true);
    }

    public void CloseSettings()
    {
        SettingsPart.SetActive(false);
    }
}
