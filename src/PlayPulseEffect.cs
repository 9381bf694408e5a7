/*
 * Pulses this object while the current SpeakingClikableEvents is speaking the response at index,
 * and resets the pulse otherwise.
 */
using UnityEngine;

public class PlayPulseEffect : MonoBehaviour
{
    public int index;

	// Update is called once per frame
	void Update ()
    {
        if (SpeakingClikableEvents.instance.isSpeaking && SpeakingClikableEvents.instance.currentResponsePosition == index)
        {
            GetComponent<PulseEffect>().pulse = true;
        }
        else
        {
            GetComponent<PulseEffect>().Reset();
        }
	}
}
