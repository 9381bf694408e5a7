using UnityEngine;

/// <summary>
/// Mutes this source each frame whenever the stored overall volume is exactly 0.
/// </summary>
public class SetSoundOptions : MonoBehaviour
{
	// Update is called once per frame
	void Update () 
    {
        GetComponent<AudioSource>().mute = PlayerPrefs.GetFloat("all_sound_volume", 1) == 0;
	}
}
