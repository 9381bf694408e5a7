/*
 * Keeps one persistent audio controller that plays background music and one-shot sounds, looked up
 * by ID in two serialized clip tables, and mutes audio sources. Awake keeps the first instance,
 * destroys later copies, applies any saved volume and keeps the object alive across scene loads.
 * The static methods forward to that instance, and the play and volume methods do nothing when
 * there is none. Volume values only toggle mute: zero mutes, and any other value unmutes.
 */
using UnityEngine;

public class HelperSoundController : MonoBehaviour {

	[SerializeField]
	public AudioSource BGMusicAudioSource;
	[SerializeField]
	public AudioSource SoundAudioSource;
	public ClibLib[] BGMusicLib;
	
	public ClibLib[] SoundLib;
    
	//istanza della classe
	public static HelperSoundController instance;

	//codice da eseguire prima di click sul play
    private void Awake() {
		// The first instance wins; a later copy, for example from reloading the scene that holds
		// it, destroys its own GameObject.
		if (instance) { //se esiste già una istanza
			Destroy(this.gameObject);
        } else {
			instance =this;
		}
		// The saved value goes through the static methods, so it is applied to the surviving
		// instance, not necessarily this one.
		if (PlayerPrefs.HasKey("all_sound_volume")) {
			ChangeAllVolume(PlayerPrefs.GetFloat("all_sound_volume"));
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	private void Update () {
		
	}

	/// <summary>
	/// For example, 0.5 unmutes both sources and 0 mutes both.
	/// </summary>
	public static void ChangeAllVolume(float newVol){
		ChangeVolumeBGMusic(newVol);
		ChangeVolumeSound(newVol);
        
	}

	public static void ChangeVolumeSound(float newVol){
		if (instance != null) {
			// The source is muted only when newVol is exactly 0.
			instance.SoundAudioSource.mute = (newVol == 0);
		}
	}

	public static void Mute(){
		instance.BGMusicAudioSource.mute = true;
	}

	public static void UnMute(){
		instance.BGMusicAudioSource.mute = false;
	}

	public static void MuteOtherSources()
	{
		// Only active sources are found; the controller's own two are left alone, but with no
		// instance every source is muted.
		AudioSource[] ass = (AudioSource[])(FindObjectsOfType(typeof(AudioSource)));
		foreach (AudioSource audioS in ass) {
			if (instance == null || (audioS != instance.BGMusicAudioSource && audioS != instance.SoundAudioSource)) {
				audioS.mute = true; 
			}
		}
	}
	
	public static void UnMuteOtherSources()
	{		 
		AudioSource[] ass = (AudioSource[])(FindObjectsOfType(typeof(AudioSource)));
		foreach (AudioSource audioS in ass) {
			if (instance == null || (audioS != instance.BGMusicAudioSource && audioS != instance.SoundAudioSource)) {
				audioS.mute = false; 
			}
		}

	}

	public static void ChangeVolumeBGMusic(float newVol){
		if (instance != null) {
			instance.BGMusicAudioSource.mute = (newVol == 0);
		}
	}

	public static void PlayBGMusic(ClibLib.ClipID bgMusicId){
		if (instance != null) {
			instance.CheckPlay(bgMusicId, true);
		}
	}

	public static void PlaySound(ClibLib.ClipID soundId){
		if (instance != null) {
			instance.CheckPlay (soundId, false);
		}
	}


	private void CheckPlay(ClibLib.ClipID clipID, bool isBGMusic){

		if (clipID != ClibLib.ClipID.NONE) {
					
			ClibLib[] localcliplib = (isBGMusic)?BGMusicLib:SoundLib;
            // The loop does not stop at the first match, so duplicate sound entries each play, and
            // for music the last matching entry ends up playing.
            for (int i = 0, nClips = localcliplib.Length; i < nClips; i++) {
				if (localcliplib[i].GetClipID == clipID && localcliplib[i].GetMyClip != null) {
					if (isBGMusic) {
						// Requesting the track already loaded keeps it playing without a restart;
						// clips are compared by name only.
						if (localcliplib[i].GetMyClip.name != BGMusicAudioSource.clip.name) {
							BGMusicAudioSource.Stop ();	
							BGMusicAudioSource.clip = localcliplib[i].GetMyClip;
							BGMusicAudioSource.Play ();
						}
					} else {
						SoundAudioSource.PlayOneShot (localcliplib[i].GetMyClip);
					}
				}
			}
		} else { //nessun audio associato, musica in silenzio
			// NONE stops the music even when it comes through PlaySound.
			BGMusicAudioSource.Stop ();
		}
	}


	
	
	/// <summary>
	/// Inspector-edited entry pairing an ID with a clip; entries with no clip are skipped.
	/// </summary>
	[System.Serializable]
	public class ClibLib
	{
		[SerializeField]
		private ClipID myID;
		[SerializeField]
		private AudioClip myClip;
				
		public ClipID GetClipID
		{
			get { return this.myID; }
		}
		
		public AudioClip GetMyClip
		{
			get { return this.myClip; }
		}

	    /// <summary>
	    /// Unity serializes these as their numbers, so changing a value remaps existing table
	    /// entries.
	    /// </summary>
	    public enum ClipID {
					NONE = 0,
					SOUND_NOTE1 = 1,
					SOUND_NOTE2 = 2,
					SOUND_NOTE3 = 3,
					SOUND_NOTE4 = 4,
					SOUND_NOTE5 = 5,
					SOUND_NOTE6 = 6,
					SOUND_NOTE7 = 7,		
					BG_MENU = 8,
					BG_RANKING =9,
					BG_GAME1 = 10,
					BG_FINAL_MUSIC = 11,
		    		BG_LAKE = 12,
					BG_MAIN = 13,
		    		BG_MILK = 14,
			        BG_HORSE = 15,
			        SOUND_DIVE_OK =16,
			        SOUND_DIVE_ERROR = 17,
			        SOUND_WRONG_SELECT =18,
			        SOUND_MILK_1 =19,
					SOUND_MILK_2 =20,
					SOUND_COCK = 21,
					SOUND_HORSE_DAMAGE = 22,
					CLICK = 23,
					BG_TV_MUSIC = 24

		};
	}
}
