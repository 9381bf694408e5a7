/*
 * Runs a timed milking minigame. While RUNNING, it counts totalGameTime down, updates each
 * CowTit's slerp, and refreshes the clock and milk HUD. When time runs out, it picks a game-over
 * message by comparing totalMilkings with milkingsNeeded, then sets END so the ending runs only
 * once. The game starts PAUSED and enters RUNNING through PlayButtonAction, through ResumeGame, or
 * on its first frame if textBG is null or hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MilkTheCowManager : MonoBehaviour 
{
	/// <summary>
	/// This is compared with totalMilkings only when the timer runs out.
	/// </summary>
	public float milkingsNeeded = 1.5f;
	public int minigameTimeInSeconds = 1;
	public float titSlerpSpeed = 0.0001f;
	public List<AudioClip> SFX = new List<AudioClip>();

    public int maxNotesOnScreen = 3;

    public string levelToLoadOnEnd = "MinigameSelector";
    private float timeToLoadLevelOnEnd = 3;

    [SerializeField]
    private GameObject textBG;
    /// <summary>
    /// This marks that play has begun. Once it is set, the PAUSED branch of Update no longer starts
    /// the game by itself.
    /// </summary>
    private bool started = false;

    public static MilkTheCowManager instance;

    public float totalMilkings;
    public MinigameStates state;

    public List<CowTit> titList;
	public tk2dTextMesh hudClock;
	public tk2dTextMesh hudMilkings;

	public GameObject WinScreen;
	public GameObject LoseScreen;

    private float loadTimer = 0;
    
    private float totalGameTime = 0;

    public HelperSoundController.ClibLib.ClipID[] sndSquirts;

    public GameObject pauseButton;

    public GameObject exitButton;
    // Use this for initialization
    void Start () 
	{
        if ((exitButton != null) && (Minigame.isSolo))
        {
            exitButton.SetActive(false);
        }
		totalGameTime = minigameTimeInSeconds;
        instance = this;
        state = MinigameStates.PAUSED;
        
        // Without textBG there is no intro to wait for, so play starts at once. A start page below
        // still forces PAUSED.
        if(textBG==null){
        	state = MinigameStates.RUNNING;
        }

        if(GameObject.Find("Start Page") != null) {
            state=MinigameStates.PAUSED;
            GameObject.Find("HudCamera").GetComponent<Camera>().farClipPlane = 1;
            PlayerPrefs.SetInt("CameFromMiniGame",1);
            PlayerPrefs.SetString("CameFromLevel","MilkTheCow 1");
        }
	}
	
    void PlayButtonAction()
    {
        Debug.Log("asdgx    ");
        GameObject startPage = GameObject.Find("Start Page");
        // This flips the start page's active state rather than simply hiding it.
        startPage.SetActive(!startPage.activeInHierarchy);
        GameObject.Find("HudCamera").GetComponent<Camera>().farClipPlane = 100;
        state = MinigameStates.RUNNING;
        InstructionsManager.instance.infoScreen.SetActive(true);
    }

    public void EnablePauseButton()
    {
        pauseButton.SetActive(true);
    }

    public void ResumeGame()
    {
        state = MinigameStates.RUNNING;
    }

	// Update is called once per frame
	void Update () 
	{
        if (state == MinigameStates.RUNNING)
        {
            started = true;
            totalGameTime -= Time.deltaTime;

            foreach (CowTit t in titList)
            {
                // titSlerpSpeed is copied to every tit each frame, so changes made in the
                // inspector take effect while the game is playing.
                t.slerpSpeed = titSlerpSpeed;
                t.titSlerp();
            }

            TimeSpan timeLeft = TimeSpan.FromSeconds(totalGameTime);
            // For example, 75.4 seconds shows as "1:15". A small negative remainder on the last
            // frame still shows as "0:00".
            hudClock.text = string.Format("{0}:{1:00}", timeLeft.Minutes, timeLeft.Seconds);
            hudClock.Commit();

            hudMilkings.text = "" + totalMilkings.ToString("0.0");
            hudMilkings.Commit();

            if (totalGameTime <= 0)
            {
                // The amount is shown with a comma decimal separator, so 1.5 becomes "1,5".
                string ml = totalMilkings.ToString("0.0").Replace('.', ',');

                if (totalMilkings >= milkingsNeeded)
                {
                    // Amounts up to 1.9 use the singular "litro" and larger ones use "litros".
                    if (totalMilkings <= 1.9f)
                    {
                        AnaltyicsAutoTracker.ResultEvent("/game-over/bom", true, true);
                        GameOverManager.instance.PlayGameOver("Você conseguiu " + ml + " litro de leite e a vó Laura ficou satisfeita.", true);
                    }
                    else
                    {
                        AnaltyicsAutoTracker.ResultEvent("/game-over/bom", true, true);
                        GameOverManager.instance.PlayGameOver("Você conseguiu " + ml + " litros de leite e a vó Laura ficou satisfeita.", true);
                    }
                }
                else
                {
                    // This is an exact comparison with zero, so any milk at all leads to a "só
                    // conseguiu" message.
                    if (totalMilkings == 0)
                    {
                        AnaltyicsAutoTracker.ResultEvent("/game-over/ruim", true, true);
                        GameOverManager.instance.PlayGameOver("Você não conseguiu nenhum litro de leite e a vó Laura não ficou satisfeita.", false);
                    }
                    else if (totalMilkings <= 1.9f)
                    {
                        AnaltyicsAutoTracker.ResultEvent("/game-over/ruim", true, true);
                        GameOverManager.instance.PlayGameOver("Você só conseguiu " + ml + " litro de leite e a vó Laura não ficou satisfeita.", false);
                    }
                    else
                    {
                        AnaltyicsAutoTracker.ResultEvent("/game-over/ruim", true, true);
                        GameOverManager.instance.PlayGameOver("Você só conseguiu " + ml + " litros de leite e a vó Laura não ficou satisfeita.", false);
                    }
                }

                // The score path uses ToString() without the "0.0" format, so it can differ from
                // the amount shown in the message.
                AnaltyicsAutoTracker.ScoreEvent("/litros-" + totalMilkings, true, true);

                HelperSoundController.PlaySound(HelperSoundController.ClibLib.ClipID.SOUND_COCK);
                // END leaves both Update branches idle, so this ending runs only once.
                state = MinigameStates.END;
            }
        }
        else if (state == MinigameStates.PAUSED)
        {
        	// The game starts by itself on the first frame the intro background is inactive,
        	// provided play has not already started.
        	if(textBG!=null&&!started&&!textBG.activeSelf){
				state=MinigameStates.RUNNING;
				started=true;
        	}
        }

	}
}
