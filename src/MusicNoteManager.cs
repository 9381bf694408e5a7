/*
 * Runs a timed note-tapping round and its ending. After an optional 3-2-1 countdown, note buttons
 * spawn one at a time at random x positions. Each click scores the oldest unjudged note as early,
 * perfect, good or late, using its NoteStar's noteActivated and timeSinceActive. Once every entry
 * of sequenceNotes is judged, Update starts the scored result screen in solo play and the final
 * music otherwise. The ending is a chain of boolean flags handled in Update's END branch; the
 * stages share currentAlpha and currentTimeToReach, and coroutines started by name insert pauses
 * between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicNoteManager : MonoBehaviour
{
	/// <summary>
	/// Per-note data; clipID is the sound NoteClicked plays when this note is judged.
	/// </summary>
	[System.Serializable]
	public class NoteConfig
	{
		public HelperSoundController.ClibLib.ClipID clipID;
		public float timeToPerfect;
	}

	[Header("Game State")]
	public MinigameStates state;
	
	[Header("Components")]
	public GameObject notesContainter;
	public GameObject winScreen;
	public GameObject performanceTextPosition;
	public GameObject performanceTextPrefab;
	public List<GameObject> instantiatedNotes;
	public tk2dSprite bg;
	public tk2dSprite gaby;
	public tk2dSprite fadeInWhiteScreenImg;
	public tk2dSprite gabyLogoImg;
	public GameObject charactersParent;
	public tk2dSprite messageText;

    public List<tk2dSprite> textImages;

    public ParticleSystem fireworks;

    [SerializeField]
    private tk2dButton defaultNote;
    [SerializeField]
    private tk2dButton brokenNote;
	[SerializeField]
	private NoteConfig[] sequenceNotes;
	[SerializeField]
	private Transform minRandomX;
	[SerializeField]
	private Transform maxRandomX;

	public GameObject pauseButton;
	public GameObject helpButton;
	public GameObject skipButton;
    public GameObject soundButton;
    public List<GameObject> brokenNotes;

    public Transform newSoundButtonPos;

	public GameObject gabyPlayingGuitar;
	public Transform gabyWalkLeftPosition;
	public Transform gabyWalkRightPosition;
	private Vector3 gabyPlayingGuitarInitialPosition;

	[Header("Game Configuration")]
	public bool fadeIn;
	public bool fadeOut;
	public bool fadeOutBg;
	public bool fadeInGaby;
	public bool fadeOutGaby;
	public bool fadeInWhiteScreen;
	public bool fadeInCalrorixLogo;

	public float maximumTimeToPerfect = 1.5f;
	/// <summary>
	/// Alpha shared by every fade stage in the END branch, so each stage starts from the value the
	/// previous stage or a coroutine left.
	/// </summary>
	public float currentAlpha;
	public float timeToLoadLevelOnEnd = 3f;
	public float timeShowing = 3f;
	/// <summary>
	/// Alpha change per second; at 0.5 a full 0-to-1 fade takes two seconds.
	/// </summary>
	private float alphaSpeed = 0.5f;

	public int currentIndex;

	[SerializeField]
	private float timeToStart;
	[SerializeField]
	private float timeToPlayeFinalMusic = 3f;
	[SerializeField]
	HelperSoundController.ClibLib.ClipID bgFinalMusic;
	
	public float timeToReachLeft = 2f;
	public float timeToReachRight = 3f;
	private float currentTimeToReach;

	public float speed = -500;
	public float timeToLift = 5f;
	public bool liftSign;
	private float loadTimer;

	private tk2dSprite currentNoteObject;
	private float currentTimerVerifyPerfect;
	private float currentTime;
	private bool fadeMusic;
	private bool fadeInText;

	/// <summary>
	/// Stays -1 until spawning starts; during NextNote's wait it is the index of the newest note,
	/// and it finishes equal to sequenceNotes.Length.
	/// </summary>
	private int currentInstantiatedNoteIndex = -1;
	/// <summary>
	/// Index of the oldest unjudged note; NoteClicked takes no argument, so every click scores this
	/// note.
	/// </summary>
	private int actualNotePlayingIndex;
	private float timeToInstantiateBrokenNote = 1.7f;

	private bool gabyWalking;
	private bool gabyWalkLeft;
	private bool gabyWalkRight;

	public int countPerfect;
	public int countGood;
	public int countBefore;
	public int countAfter;

	[Header("Game Scenes")]
	public string levelToLoadOnEnd = "MinigameSelector";

	public static bool startDirectOnGame;

    public static MusicNoteManager instance = null;
    private bool canLoseByTime;
    private bool losedByTime;

	[Header("For Minigame Only")]
	public List<GameObject> counter;

    private float currentAudio = 1f;
    private float fadeMusicSpeed = 1f;

	public GameObject gameOverArea;
	public GameObject reloadButton;
	public tk2dTextMesh textScore;
	public tk2dTextMesh textPerfect;
	public tk2dTextMesh textGood;
	public tk2dTextMesh textAfter;
	public tk2dTextMesh textBefore;
	public tk2dTextMesh textFinal;

	/// <summary>
	/// Points per judgment summed by PlayFinalScreen; early and late hits are worth the same.
	/// </summary>
	public const int multPerfect = 10;
	public const int multGood = 8;
	public const int multBefore = 6;
	public const int multAfter = 6;

	/// <summary>
	/// Latches once all notes are judged so the ending coroutine starts a single time.
	/// </summary>
	private bool end;
	private void Awake()
	{
		foreach(var c in counter)
		{
			c.SetActive(false);
		}
		instance = this;
		// Keeping the index at -1 keeps NoteClicked's index guard closed until the first note
		// exists.
		currentInstantiatedNoteIndex = -1;
		StartCoroutine("WaitForStarNotes");
	}

	private void Start()
	{
		brokenNotes = new List<GameObject>();
		HelperSoundController.ChangeAllVolume(1f);

		PlayerPrefs.SetFloat("all_sound_volume", 1f);
	}

	/// <summary>
	/// Spawns a broken note at a random x between the bounds, with y and z from minRandomX; its
	/// button sends Fade to the clone itself rather than to this manager.
	/// </summary>
	private void NextBrokenNote()
	{
		if(minRandomX != null && maxRandomX != null)
		{
			var randomPos = minRandomX.position;
			randomPos.x = Random.Range(minRandomX.position.x, maxRandomX.position.x);
			
			var g = Instantiate(brokenNote.gameObject, randomPos, Quaternion.identity) as GameObject;
			var b = g.GetComponent(typeof(tk2dButton)) as tk2dButton;
			b.targetObject = g;
			b.messageName = "Fade";

			brokenNotes.Add(g);
		}
	}

	private IEnumerator WaitForStarNotes()
	{
		// In solo mode each counter entry is shown for one second before the extra timeToStart
		// wait.
		if(Minigame.isSolo)
		{
			counter[2].SetActive(true);
			yield return new WaitForSeconds(1);
 			counter[2].SetActive(false);

			counter[1].SetActive(true);
			yield return new WaitForSeconds(1);
			counter[1].SetActive(false);

			counter[0].SetActive(true);
			yield return new WaitForSeconds(1);
			counter[0].SetActive(false);
		}

		yield return new WaitForSeconds(timeToStart);

		StartCoroutine(NextNote());
	}

	private IEnumerator NextNote()
	{
		instantiatedNotes = new List<GameObject>();
		currentInstantiatedNoteIndex = 0;
		// The index only increments after the wait, so while waiting it names the newest note and
		// NoteClicked can judge it. If either bound is missing, nothing spawns and the loop counts
		// up without waiting.
		while (currentInstantiatedNoteIndex < sequenceNotes.Length)
		{
		    currentTimerVerifyPerfect = 0;
		    if (minRandomX != null && maxRandomX != null)
		    {
		        var pos = minRandomX.position;
		        pos.x = Random.Range(minRandomX.position.x, maxRandomX.position.x);

		        var go = Instantiate(defaultNote.gameObject, pos, Quaternion.identity) as GameObject;
		        currentNoteObject = go.GetComponent(typeof(tk2dSprite)) as tk2dSprite;

		        var b = go.GetComponent(typeof(tk2dButton)) as tk2dButton;
		        // The note's button reports clicks to this manager, not to the note.
		        b.targetObject = gameObject;
		        b.messageName = "NoteClicked";

		        instantiatedNotes.Add(go);

                // after the 17th note, wait 3 seconds to spawn the next note.
                if (currentInstantiatedNoteIndex == 16)
		        {
		            yield return new WaitForSeconds(3f);
		        }
                // wait the regular time, 0.8f, to spawn any next note.
		        else
		        {
		            yield return new WaitForSeconds(0.8f);
		        }
		    }

		    currentInstantiatedNoteIndex++;
		}
	}

	private IEnumerator WaitToLose()
	{
		// Eleven seconds after each start, every spawned note is destroyed and losedByTime is set.
		yield return new WaitForSeconds(11f);

		foreach (var note in instantiatedNotes)
		{
			Destroy(note);
		}

		losedByTime = true;
	}

	private IEnumerator PlayFinalScreen()
	{
	    // Starting the background fade from alpha 1 and clearing the other flags leaves only that
	    // fade running in END, and in solo play the chain stops after it.
	    currentAlpha = 1;
	    fadeOutBg = true;
        fadeIn = false;
		fadeOut = false;
		fadeInGaby = false;
		fadeOutGaby = false;
		fadeInWhiteScreen = false;
		gabyWalking = false;
		liftSign = false;

		state = MinigameStates.END;
		HelperSoundController.PlayBGMusic(bgFinalMusic);

		yield return new WaitForSeconds(timeToPlayeFinalMusic);
		pauseButton.SetActive(false);
		reloadButton.SetActive(true);

		gameOverArea.SetActive(true);
		// Example: 20 perfect, 8 good, 2 late and no early hits give 200 + 64 + 12 = 276, which
		// reaches the 260 tier.
		var totalScore = countPerfect * multPerfect + countGood * multGood + countBefore * multBefore + countAfter * multAfter;

		// Replace fills the {num} placeholder in each label's current text; Commit applies the
		// change to the tk2d mesh.
		textScore.text = textScore.text.Replace("{num}", totalScore.ToString());
		textScore.Commit();

		textPerfect.text = textPerfect.text.Replace("{num}", countPerfect.ToString());
		textPerfect.Commit();

		textGood.text = textGood.text.Replace("{num}", countGood.ToString());
		textGood.Commit();

		textAfter.text = textAfter.text.Replace("{num}", countAfter.ToString());
		textAfter.Commit();

		textBefore.text = textBefore.text.Replace("{num}", countBefore.ToString());
		textBefore.Commit();
		
		// Thresholds are checked from highest down, so the first one met picks the message.
		if(totalScore >= 340)
		{
			textFinal.text = "Impressionante!\r\nVocê tocou igual à Gaby!";
		}
		else if(totalScore >= 260)
		{
			textFinal.text = "Falta pouco pra tocar com perfeição!\r\nTente de novo!";
		}
		else if(totalScore >= 205)
		{
			textFinal.text = "Você tocou muito bem!\r\nAgora tente tocar perfeitamente.";
		}
		else
		{
			textFinal.text = "Você não foi bem, mas ainda\r\nestá aprendendo, é assim mesmo.\r\nTente novamente!";
		}

		textFinal.Commit();
		
		yield return null;
	}

	private IEnumerator PlayFinalMusic()
	{
		// The clip length becomes the wait before Update loads levelToLoadOnEnd; loadTimer only
		// counts in END, which begins here.
		yield return new WaitForSeconds(timeToPlayeFinalMusic);

		HelperSoundController.PlayBGMusic(bgFinalMusic);
		timeToLoadLevelOnEnd = HelperSoundController.instance.BGMusicAudioSource.clip.length;
		state = MinigameStates.END;

        Analytics.changeScreen("/historia/fim");
	}

	public void NoteClicked()
	{
		if(state == MinigameStates.GAME)
		{
			// The note must already exist (not past the newest spawned index) and lie inside the
			// sequence; while the index is still -1, clicks do nothing.
			if(actualNotePlayingIndex <= currentInstantiatedNoteIndex && actualNotePlayingIndex < sequenceNotes.Length)
			{
				// The clip plays on every accepted click, early ones included.
				HelperSoundController.PlaySound(sequenceNotes[actualNotePlayingIndex].clipID);
				// While noteActivated is false, the click counts as early.
				if(instantiatedNotes[actualNotePlayingIndex].GetComponent<NoteStar>().noteActivated)
				{
					if(currentNoteObject != null)
					{
						var go = Instantiate(performanceTextPrefab, performanceTextPosition.transform.position, Quaternion.identity) as GameObject;
						// By seconds since activation: 0.3 scores Perfect, 1.2 scores Good and 2.5
						// scores late.
						if(instantiatedNotes[actualNotePlayingIndex].GetComponent<NoteStar>().timeSinceActive < 0.4f)
						{
							countPerfect++;
							go.GetComponent<tk2dTextMesh>().text = "Perfeito!";
							go.GetComponent<tk2dTextMesh>().color = new Color(56f/255f, 1f, 123/255f, 1f);
						}
						else if(instantiatedNotes[actualNotePlayingIndex].GetComponent<NoteStar>().timeSinceActive < 2f)
						{
							countGood++;
							go.GetComponent<tk2dTextMesh>().text = "Bom!";
							go.GetComponent<tk2dTextMesh>().color = new Color(245f/255f, 253f/255f, 112/255f, 1f);
						}
						else
						{
							countAfter++;
							go.GetComponent<tk2dTextMesh>().text = "Muito Tarde";
							go.GetComponent<tk2dTextMesh>().color = new Color(1f, 92/255f, 122/255f, 1f);
						}
						go.GetComponent<tk2dTextMesh>().Commit();
						// Lets the judged note fade and moves scoring to the next note.
						instantiatedNotes[actualNotePlayingIndex].GetComponent<NoteStar>().canFade = true;
						currentTimerVerifyPerfect = 0;
						actualNotePlayingIndex++;
					}
				}
				else
				{
					countBefore++;
					var go = Instantiate(performanceTextPrefab, performanceTextPosition.transform.position, Quaternion.identity) as GameObject;
					go.GetComponent<tk2dTextMesh>().text = "Muito Cedo";
					go.GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f, 1f);
					go.GetComponent<tk2dTextMesh>().Commit();
					instantiatedNotes[actualNotePlayingIndex].GetComponent<NoteStar>().canFade = true;
					currentTimerVerifyPerfect = 0;
					actualNotePlayingIndex++;
				}
			}
			if(canLoseByTime)
			{
				StopCoroutine("WaitToLose");
				StartCoroutine("WaitToLose");
			}
		}
	}

	private void Update()
	{
		// A time scale of 0 also freezes every WaitForSeconds in the coroutines; GAME restores 1.
		if(state == MinigameStates.PAUSED)
		{
			Time.timeScale = 0;
		}
		else if(state == MinigameStates.GAME)
		{
			Time.timeScale = 1;
			if(actualNotePlayingIndex == sequenceNotes.Length && !end)
			{
				end = true;
				if(!Minigame.isSolo)
				{
					StartCoroutine("PlayFinalMusic");
				}
				else
				{
					StartCoroutine("PlayFinalScreen");
				}
			}
			// The timer runs while a note exists; spawning and judging reset it to 0.
			if(currentNoteObject != null)
			{
				currentTimerVerifyPerfect += Time.deltaTime;
			}
		}

		// Only the first set flag in the else-if chain runs each frame. In non-solo play, the
		// handoffs go: message in, message out with fireworks, background out, Gaby in, Gaby out,
		// white screen in, walk left, walk right, sign movement, then text images.
		if(state == MinigameStates.END)
		{
			pauseButton.SetActive(false);
			helpButton.SetActive(false);

			if(fadeIn)
			{
				// The last step can push alpha past 1 for one frame; the next frame clamps it and
				// ends the stage.
				if(currentAlpha < 1)
				{
					currentAlpha += Time.deltaTime * alphaSpeed;
				}
				else
				{
					fadeIn = false;
					currentAlpha = 1;

					if(!Minigame.isSolo)
					{
						StartCoroutine("WaitForTextShowing");
					}
				}
	
				messageText.color = new Color(1,1,1, currentAlpha);
			}
			else if(fadeOut)
			{
				if(currentAlpha > 0)
				{
					currentAlpha -= Time.deltaTime * alphaSpeed;
				}
				else
				{
					fadeOut = false;
					currentAlpha = 0;

					fireworks.Play();

					if(!Minigame.isSolo)
					{
						StartCoroutine("WaitForFireworksShowing");
					}
				}

				messageText.color = new Color(1,1,1, currentAlpha);
			}
			else if(fadeOutBg)
			{
				if(currentAlpha > 0)
				{
					currentAlpha -= Time.deltaTime * alphaSpeed;
				}
				else
				{
					fadeOutBg = false;

				    if (!Minigame.isSolo)
				    {
				        fadeInGaby = true;
				    }

					currentAlpha = 0;
				}
				bg.color = new Color(1,1,1, currentAlpha);
			}
			else if(fadeInGaby)
			{
				if(currentAlpha < 1)
				{
					currentAlpha += Time.deltaTime * alphaSpeed;
				}
				else
				{
					fadeInGaby = false;
					currentAlpha = 1;

					if(!Minigame.isSolo)
					{
						StartCoroutine("WaitForOpenSkyShowing");
					}
				}
				gaby.color = new Color(1,1,1, currentAlpha);
			}
			else if(fadeOutGaby)
			{
				if(currentAlpha > 0)
				{
					currentAlpha -= Time.deltaTime * alphaSpeed;
				}
				else
				{
					fadeInWhiteScreen = true;
					fadeOutGaby = false;

					currentAlpha = 0;

                    soundButton.transform.position = newSoundButtonPos.position;
				}
				gaby.color = new Color(1,1,1, currentAlpha);
			}
			else if(fadeInWhiteScreen)
			{
				if(currentAlpha < 1)
				{
					currentAlpha += Time.deltaTime * alphaSpeed;

					foreach (var sprite in fadeInWhiteScreenImg.GetComponentsInChildren<tk2dSprite>())
					{
						sprite.color = new Color(1, 1, 1, currentAlpha);
					}
				}
				else
				{
                    // Destroy on the ParticleSystem removes only that component, not its
                    // GameObject.
                    Destroy(fireworks);
					fadeInWhiteScreen = false;

					if(!Minigame.isSolo)
					{
						StartCoroutine("WaitForGabyPlayingGuitar");
					}

					foreach (var sprite in fadeInWhiteScreenImg.GetComponentsInChildren<tk2dSprite>())
					{
						sprite.color = new Color(1, 1, 1, currentAlpha);
					}
					
					// The skip button only becomes usable once the white screen is fully shown.
					skipButton.GetComponent<tk2dButton>().enabled = true;
					currentAlpha = 0;
				}
			}
			else if(gabyWalking)
			{
				if(gabyWalkLeft)
				{
					// Position is lerped over timeToReachLeft seconds from the point captured when
					// walking began.
					if(currentTimeToReach < timeToReachLeft)
					{
						currentTimeToReach += Time.deltaTime;
						gabyPlayingGuitar.transform.position = Vector3.Lerp(gabyPlayingGuitarInitialPosition, gabyWalkLeftPosition.position, currentTimeToReach / timeToReachLeft);
					}
					else
					{
						gabyWalkLeft = false;
						gabyWalkRight = true;
						// Snapping to t = 1 lands exactly on the left mark; z is then set one unit
						// below the logo's, and that spot becomes the start of the right walk.
						currentTimeToReach = timeToReachLeft;
						gabyPlayingGuitar.GetComponent<tk2dSpriteAnimator>().Play("GabyWalkingRight");
						gabyPlayingGuitar.transform.position = Vector3.Lerp(gabyPlayingGuitarInitialPosition, gabyWalkLeftPosition.position, currentTimeToReach / timeToReachLeft);
						gabyPlayingGuitar.transform.position = new Vector3(gabyPlayingGuitar.transform.position.x, gabyPlayingGuitar.transform.position.y, gabyLogoImg.transform.position.z - 1f);
						gabyPlayingGuitarInitialPosition = gabyPlayingGuitar.transform.position;
						currentTimeToReach = 0;
					}
				}
				else if(gabyWalkRight)
				{
					if(currentTimeToReach < timeToReachRight)
					{
						currentTimeToReach += Time.deltaTime;
						gabyPlayingGuitar.transform.position = Vector3.Lerp(gabyPlayingGuitarInitialPosition, gabyWalkRightPosition.position, currentTimeToReach / timeToReachRight);
						// Scale grows from 1 to 1.2 during the walk; halfway through a 3 s walk,
						// at 1.5 s, it is 1.1.
						var scale = Mathf.Lerp(1f, 1.2f, currentTimeToReach / timeToReachRight);
						gabyPlayingGuitar.transform.localScale = new Vector3(scale, scale, 1f);
					}
					else
					{
						gabyWalkRight = false;
						liftSign = true;
						gabyWalking = false;
						currentTimeToReach = timeToReachRight;

						gabyPlayingGuitar.transform.position = Vector3.Lerp(gabyPlayingGuitarInitialPosition, gabyWalkRightPosition.position, currentTimeToReach / timeToReachRight);
						var scale = Mathf.Lerp(1f, 1.2f, currentTimeToReach / timeToReachRight);
						gabyPlayingGuitar.transform.localScale = new Vector3(scale, scale, 1f);
						gabyPlayingGuitar.GetComponent<tk2dSpriteAnimator>().Play("Playing");

						currentTimeToReach = 0;
					}
				}
			}
			else if(liftSign)
			{
				// The reset timer now times the logo's move of speed units per second along local
				// y; the default -500 moves it toward negative y.
				currentTimeToReach += Time.deltaTime;
				if(currentTimeToReach < timeToLift)
				{
	                gabyLogoImg.transform.Translate(0, (speed * Time.deltaTime), 0);
				}
				else
				{
					liftSign = false;
                    fadeInText = true;
					currentAlpha = 0;
				}
			}
            else if(currentIndex < textImages.Count && fadeInText && !Minigame.isSolo)
            {
                if (currentAlpha < 1f)
                {
                    // Triple speed gives 1.5 per second by default, about 0.67 s per image; each
                    // finished image leaves the next one starting from 0.
                    currentAlpha += Time.deltaTime * (alphaSpeed * 3f);
                    textImages[currentIndex].color = new Color(1f, 1f, 1f, currentAlpha);
                }
                else
                {
                    textImages[currentIndex].color = new Color(1f, 1f, 1f, currentAlpha);
                    currentAlpha = 0;
                    currentIndex++;
                }
            }

			// In non-solo play, once END has lasted timeToLoadLevelOnEnd seconds, the sound
			// controller object is destroyed and the next scene is requested.
			loadTimer += Time.deltaTime;
			if(loadTimer >= timeToLoadLevelOnEnd && !Minigame.isSolo)
			{
				if(HelperSoundController.instance)
				{
					Destroy(HelperSoundController.instance.gameObject);
				}
			    if (!Minigame.isSolo)
			    {
                    SceneTransition.instance.LoadScene(levelToLoadOnEnd);
			    }

			}
		}
		

		if(fadeMusic)
		{
			FadeMusic();
		}
	}
	
	public void FadeMusic()
	{
		
		// The volume drops by fadeMusicSpeed per second from 1, reaching silence after about a
		// second; it stays at 0 once currentAudio is at or below 0.
		if(currentAudio <= 0)
		{
			HelperSoundController.instance.BGMusicAudioSource.volume = 0f;
		}
		else  if(HelperSoundController.instance.BGMusicAudioSource.volume > 0)
		{
			HelperSoundController.instance.BGMusicAudioSource.volume = currentAudio;
			currentAudio -= (Time.deltaTime * fadeMusicSpeed);
		}
	}
	
	public void Skip()
	{
		// fadeMusic also acts as a guard, so repeated presses log and load only once.
		if(!fadeMusic)
		{
	        AnaltyicsAutoTracker.ButtonEvent("/historia/fim/sair", false, false);

			SceneTransition.instance.LoadScene(levelToLoadOnEnd);
			fadeMusic = true;
		}
	}

	private IEnumerator WaitForTextShowing()
	{
		yield return new WaitForSeconds(timeShowing);
		fadeOut = true;
	}

	private IEnumerator WaitForFireworksShowing()
	{
		yield return new WaitForSeconds(5f);
		fadeOutBg = true;
		// The background fade needs full opacity because the message fade-out left currentAlpha at
		// 0.
		currentAlpha = 1f;
	}
	
	private IEnumerator WaitForOpenSkyShowing()
	{
		yield return new WaitForSeconds(5f);
		fadeOutGaby = true;
	}

	private IEnumerator WaitForGabyPlayingGuitar()
	{
		yield return new WaitForSeconds(1f);
		gabyWalking = true;
		gabyWalkLeft = true;
		charactersParent.SetActive(true);
		// This position is the start point of the left walk's lerp.
		gabyPlayingGuitarInitialPosition = gabyPlayingGuitar.transform.position;
	}
}
