/*
 * Makes the siren lights blink in bursts. IsOn flips every BlinkRate seconds of game time. A frame
 * counter lets the lights follow IsOn for BlinkTimes frames, then keeps them off for the next
 * BlinkTimes frames.
 */
using UnityEngine;

public class SirenLights : MonoBehaviour
{
    private float timestamp;

    private float timestamp2;
    public float BlinkRate = 0.1f;

    public float BlinkRate2 = 1f;

    public int BlinkTimes = 3;

    public bool IsOn;

    public GameObject TheLights;

    private int blinkCounter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        SirenPart();
        

    }


    private void SirenPart()
    {
        // With BlinkTimes 3, the counter runs 1 to 6 and then resets. Frames 1 to 3 show IsOn and
        // frames 4 to 6 force the lights off, so the burst pattern depends on frame rate.
        blinkCounter++;

        if(blinkCounter > BlinkTimes * 2)
        {
            blinkCounter = 0;
        }

        if (blinkCounter <= BlinkTimes)
        {
            TheLights.SetActive(IsOn);
        }
        else
        {
            TheLights.SetActive(false);
        }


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
}
