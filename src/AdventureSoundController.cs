/*
 * Keeps one audio controller alive across scene loads, playing sound effects by clip name and
 * driving background music with optional fades. Each Update first reapplies the saved
 * "all_sound_volume" preference to both players, so volumes set through SetMusicVolume or
 * SetSoundVolume last only until the next frame. StopMusic and PlayMusic with fade on set
 * fadeRequested and playAfterFade. Update then runs a fade-out, optionally restarts the music, and
 * runs a fade-in before ResetFade clears the request.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureSoundController : MonoBehaviour {

	public static AdventureSoundController instance;
	public AudioSource sfxPlayer;
	public AudioSource musicPlayer;
	public List<AudioClip> sfxSounds;
	public bool fadeRequested = false;
	public float fadeStep = 1f;
	public float fade = 1f;
	private bool fadeOut = true;
	private bool playAfterFade;
	private float volumeStep;

	private void OnLevelWasLoaded(){
		if(!musicPlayer.isPlaying){
			musicPlayer.Play();
		}
	}

	/// <summary>
	/// DontDestroyOnLoad runs before the check, so a later duplicate is marked persistent and then
	/// destroyed, while the first instance survives.
	/// </summary>
	private void Awake () {
		DontDestroyOnLoad(gameObject);
		if(instance){
			Destroy (gameObject);
		} else {
			instance = this;
		}
	}
	
	public void PlaySoundByName(string soundName){
		foreach(AudioClip e in sfxSounds){
			if(e.name == soundName){
				sfxPlayer.clip = e;
				sfxPlayer.Play();
				return;
			}
		}
	}

	private void Update(){
		musicPlayer.volume = PlayerPrefs.GetFloat("all_sound_volume", 1);
		sfxPlayer.volume = PlayerPrefs.GetFloat("all_sound_volume", 1);

		if(fadeRequested){
			if(fadeOut){
				volumeStep += fadeStep * Time.deltaTime;
				// Lerping toward -1 rather than 0 lets fade actually cross zero; with fade 1 and
				// volumeStep 0.1, fade becomes 0.8.
				fade = Mathf.Lerp(fade, -1f, volumeStep);
				musicPlayer.volume = fade;
				if(fade <= 0f){
					musicPlayer.Stop();
					// A fade asked for by PlayMusic starts the music again for the fade-in.
					if(playAfterFade){
						musicPlayer.Play();
					}
					volumeStep = 0.1f;
					// Switches to the fade-in branch; ResetFade flips it back once fade-in
					// finishes.
					fadeOut = !fadeOut;
				}
			} else {
				volumeStep += fadeStep * Time.deltaTime;
				// Targets 2 so fade passes 1; from -0.2 with step 0.1 it reaches 0.02.
				fade = Mathf.Lerp(fade, 2f, volumeStep);
				musicPlayer.volume = fade;
				if(fade >= 1f){
					ResetFade();
				}
			}
		}
	}

	private void ResetFade(){
		fadeRequested = false;
		fadeOut = !fadeOut;
		fade = 1f;
		musicPlayer.volume = 1f;
		volumeStep = 0.1f;
	}

	private void ResetFadeAndStop(){
		musicPlayer.Stop();
		ResetFade();
	}

	public void StopMusic(bool fade = false){
		if(!fade){
			musicPlayer.Stop();
		} else {
			fadeRequested = true;
			playAfterFade = false;
		}
	}

	public void PlayMusic(bool loop = true, bool fade = false){
		musicPlayer.loop = loop;
		// With fade on, current music keeps playing; it fades out, then plays again from the start
		// as it fades back in.
		if(musicPlayer.isPlaying && !fade){
			musicPlayer.Stop();
		}
		if(fade){
			fadeRequested = true;
			playAfterFade = true;
		} else {
			musicPlayer.Play();
		}
	}

	public void SetMusicVolume(float volume){
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		musicPlayer.volume = volume;
	}

	public void SetSoundVolume(float volume){
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		sfxPlayer.volume = volume;
	} 
}
