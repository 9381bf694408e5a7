/*
 * Runs the in-game pause, info and sound buttons for the minigames and story scenes. Awake stores
 * the instance statically. Start syncs the sound buttons with the all_sound_volume preference and
 * removes the exit button when the player came from the story or a minigame. Pause and Info write
 * a paused state into whichever minigame manager exists and disable player input, and Resume
 * reverses this. CanActiveButtons blocks these buttons once the horse race, milk the cow or lake
 * jump minigame reaches END.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InstructionsManager : MonoBehaviour {

	public GameObject infoScreen;
	public tk2dTextMesh infoText;

	public GameObject btnSoundOn;
	public GameObject btnSoundOff;
	public GameObject pause;
	public GameObject unpause;

	public GameObject btnInfo;
	public GameObject btnTip;

	private MinigameStates lastState;

	bool disabledByInstruc = false;

	public static InstructionsManager instance;

    public GameObject currentManager;

    public GameObject buttonExit;

	void Awake () {
		instance = this;
	}

	public void ReloadGame() {

		// When gua is null, the replay is simply not reported.
		if(Analytics.gua != null) {
			Analytics.gua.sendEventHit("jogos/" + Minigame.gameName, "Jogar Novamente", null, -1);
		}

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void Start () {
        if (PlayerPrefs.HasKey("all_sound_volume"))
        {
            // Only a stored volume of exactly 0 counts as muted.
            bool mute = PlayerPrefs.GetFloat("all_sound_volume") == 0;
            if (btnSoundOff != null)
            {
                btnSoundOff.SetActive(mute);
                btnSoundOn.SetActive(!mute);
            }
        }
        else
        {
            if (btnSoundOff != null)
            {
                btnSoundOff.SetActive(false);
                btnSoundOn.SetActive(true);
            }
            // The first run defaults to full volume, so later reads find the key.
            PlayerPrefs.SetFloat("all_sound_volume", 1);
        }


        if (buttonExit != null)
        {
            // GetInt returns 0 for a missing key, so only an explicit 1 counts as coming from the
            // story.
            if (PlayerPrefs.GetInt("CameFromStory") == 1 || SceneTransition.isMinigame)
            {
                Destroy(buttonExit);
            }
        }
    }

	public void Info() {
        if (!CanActiveButtons ()) {
			return;
		}
        AnaltyicsAutoTracker.HelpEvent("/ajuda", true, true);
        PlayerPrefs.SetFloat("all_sound_volume", 0);
        HelperSoundController.MuteOtherSources();
		infoScreen.SetActive(true);
		AlterManagerState (MinigameStates.PAUSED);

		if (PlayerBehaviour.instance) {
			PlayerBehaviour.instance.inputEnabled = false;
		}
	}

	private static bool CanActiveButtons() {
		if (
			(HorseRaceManager.instance != null && HorseRaceManager.instance.state == MinigameStates.END) ||
			(MilkTheCowManager.instance != null && MilkTheCowManager.instance.state == MinigameStates.END) ||
			(LakeJumpManager.instance != null && LakeJumpManager.instance.state == MinigameStates.END)
        ) {
			return false;
		}
		return true;
	}

	public void Resume() {
		if (!CanActiveButtons ()) {
			return;
		}

        // The game resumes unless the pause overlay and the info screen are both open, as after
        // opening Info during a pause. In that case only the info screen closes and the game stays
        // paused.
        if (unpause == null || !unpause.activeSelf || !infoScreen.activeSelf)
        {
            // Sound is restored when the sound-on button was showing, or in the music minigame, so
            // a player who had muted stays muted. SoundOff is the handler that sets volume 1 and
            // shows the sound-on button.
            if (btnSoundOn == null || btnSoundOn.activeSelf || MusicNoteManager.instance)
            {
                PlayerPrefs.SetFloat("all_sound_volume", 1);
                SoundOff();
            }
            AlterManagerState(MinigameStates.RUNNING);
            if (unpause != null)
            {
                unpause.SetActive(false);
                pause.SetActive(true);
            }
        }

        infoScreen.SetActive(false);

		// While an interaction text box is shown, player input and the other sound sources are
		// left as they are.
		if (InteractionTextController.instance && InteractionTextController.instance.textBG.activeSelf) {
			return;
		}


		if (PlayerBehaviour.instance) {
			PlayerBehaviour.instance.inputEnabled = true;
		}
		HelperSoundController.UnMuteOtherSources();

	}

	public void Pause() {
		if (!CanActiveButtons ()) {
			return;
		}

        AnaltyicsAutoTracker.GameplayEvent("/pausa", true, true);
        PlayerPrefs.SetFloat("all_sound_volume", 0);
        AlterManagerState(MinigameStates.PAUSED);

		if (unpause != null) {
			unpause.SetActive(true);
			pause.SetActive(false);

		}

		if (PlayerBehaviour.instance) {
			PlayerBehaviour.instance.inputEnabled = false;
		}
	}

    public void LoadPreviousLevel()
    {
        SceneTransition.instance.LoadScene(PlayerPrefs.GetString("CameFromLevel"));
    }

	/// <summary>
	/// SoundOn is the handler that mutes: it stores 0 and swaps to the sound-off button. Its
	/// analytics event is sent before the CanActiveButtons check, so it is recorded even when the
	/// button is blocked.
	/// </summary>
	public void SoundOn () {
        AnaltyicsAutoTracker.ButtonEvent("/sound", true, true);
        if (!CanActiveButtons ()) {
			return;
		}
		PlayerPrefs.SetFloat("all_sound_volume", 0);
		HelperSoundController.ChangeAllVolume(0);
		btnSoundOn.SetActive (false);
		btnSoundOff.SetActive (true);
	}

	public void SoundOff () {
        AnaltyicsAutoTracker.ButtonEvent("/sound", true, true);
        if (!CanActiveButtons ()) {
			return;
		}
		PlayerPrefs.SetFloat("all_sound_volume", 1);
		HelperSoundController.ChangeAllVolume(1);
		if (btnSoundOff != null) {
			btnSoundOn.SetActive (true);
			btnSoundOff.SetActive (false);
		}
	}

	/// <summary>
	/// Changes only the first manager found, in the order lake jump, milk the cow, horse race,
	/// music note, and records its previous state in lastState. With none of these managers
	/// present, currentManager is just activated, whatever state was passed.
	/// </summary>
	private void AlterManagerState(MinigameStates state) {
		if (LakeJumpManager.instance != null) {
			lastState = LakeJumpManager.instance.state;
			LakeJumpManager.instance.state = state;
		} else if (MilkTheCowManager.instance != null) {
			lastState = MilkTheCowManager.instance.state;
			MilkTheCowManager.instance.state = state;
		} else if (HorseRaceManager.instance != null) {
			lastState = HorseRaceManager.instance.state;
			HorseRaceManager.instance.state = state;

		} else if (MusicNoteManager.instance != null) {
			lastState = MusicNoteManager.instance.state;
			MusicNoteManager.instance.state = state;

        } else if (currentManager)
        {
            currentManager.SetActive(true);
        }

    }

    public void DisableAll(){
		// Only the tip button is affected, and only when it has a BoxCollider.
		if (btnTip && btnTip.GetComponent<BoxCollider>()) {
			btnTip.GetComponent<Collider> ().enabled = false;
		}
	}
	
	public void EnableAll(){
		if (btnTip && btnTip.GetComponent<BoxCollider>()) {
			btnTip.GetComponent<Collider> ().enabled = true;
		}
	}

    //Metodo para interromper o uso do inputManager nos minigmaes, checando se o toque foi na UI principal ou na cena original
    public bool CheckIfAnInterfaceButtonWasHit()
    {
        // Index 2 requires at least three cameras in Camera.allCameras.
        Ray r = Camera.allCameras[2].ScreenPointToRay(Input.mousePosition);

        if (instance)
        {
            RaycastHit rayHit;

            // A hit on any existing sound or pause button collider counts, and an open info screen
            // counts even without a hit.
            if ((instance.btnSoundOn &&
                instance.btnSoundOn.GetComponent<Collider>().Raycast(r, out rayHit, Mathf.Infinity)) ||
                (instance.btnSoundOff &&
                instance.btnSoundOff.GetComponent<Collider>().Raycast(r, out rayHit, Mathf.Infinity)) ||
                (instance.pause &&
                instance.pause.GetComponent<Collider>().Raycast(r, out rayHit, Mathf.Infinity)) ||
                (instance.unpause &&
                instance.unpause.GetComponent<Collider>().Raycast(r, out rayHit, Mathf.Infinity)) ||
                (instance.infoScreen.activeSelf))
            {
                return true;
            }
        }

        return false;
    }
}
