/*
 * Drives one set of car lights. On the player's car it shows GameManager.Brakes as brake lights.
 * On an AI car it shows steady lights while CarAi.IsBrakes is set, and otherwise blinks when the
 * matching turn signal of the CarAi is on. Start picks the role once, by whether a CarPhysics is
 * found in the parents.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    /// <summary>
    /// Time.time after which the blink state flips next.
    /// </summary>
    float timestamp;
    public float BlinkRate = 0.1f;
    CarAi TheCAr;
    public bool IsOn;
    public bool RightIndicator;
    public bool LeftIndicator;
    public GameObject IndicatorLights;
    public bool IsPlayer;
    GameManager TheMan;
    // Start is called before the first frame update
    void Start()
    {
        if(GetComponentInParent<CarPhysics>() != null)
        {
            IsPlayer = true;
        } else
        {
            IsPlayer = false;
        }

        if (!IsPlayer)
        {
            TheCAr = GetComponentInParent<CarAi>();

        } else
        {
            // Needs an object tagged GameController with a GameManager in the scene.
            TheMan = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsPlayer)
        {
            AiPart();
        } else
        {
            PlayerPart();
        }
    }

    void PlayerPart()
    {
        IndicatorLights.SetActive(TheMan.Brakes);
    }

    void AiPart()
    {
        // Braking lights the set steadily, but IsOn keeps flipping underneath, so blinking resumes
        // mid-cycle when braking ends.
        if (!TheCAr.IsBrakes)
        {
            IndicatorLights.SetActive(IsOn);
        }
        else
        {
            IndicatorLights.SetActive(true);
        }

        // With BlinkRate 0.1 the lights flip at most every 0.1 s, giving a 0.2 s on-off cycle.
        // Flips happen only on frames, so a slow frame stretches the cycle.
        if (RightIndicator)
        {

            if (TheCAr.RightIndicator)
            {
                if (timestamp < Time.time)
                {
                    timestamp = Time.time + BlinkRate;
                    if (IsOn)
                    {
                        IsOn = false;
                    }
                    else
                    {
                        IsOn = true;
                    }
                }
            }
            else
            {
                // When the signal turns off, IsOn is cleared at once, so the lights go dark
                // without waiting for the timer.
                IsOn = false;
            }
        }

        if (LeftIndicator)
        {
            if (TheCAr.LeftIndicator)
            {
                if (timestamp < Time.time)
                {
                    timestamp = Time.time + BlinkRate;
                    if (IsOn)
                    {
                        IsOn = false;
                    }
                    else
                    {
                        IsOn = true;
                    }
                }
            }
            else
            {
                IsOn = false;
            }
        }
    }
}
