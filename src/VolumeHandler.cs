/*
 * Connects the AudioSource on this object to a scene slider named EffectsSlider. Slider changes
 * set the source's volume, and the listener is removed again on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeHandler : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    if (GameObject.Find("EffectsSlider"))
        {
            GameObject.Find("EffectsSlider").GetComponent<Slider>().onValueChanged.AddListener(SetVolume);
        }
    }

    void SetVolume(float volume)
    {
        GetComponent<AudioSource>().volume = volume;
    }

    void OnDestroy()
    {

        // The slider is looked up again here and skipped when it is absent, for example when it
        // was destroyed first.
        if (GameObject.Find("EffectsSlider"))
        {
            GameObject.Find("EffectsSlider").GetComponent<Slider>().onValueChanged.RemoveListener(SetVolume);
        }
    }
}
