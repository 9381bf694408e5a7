/*
 * Runs a diving minigame one jump at a time. For each jump, ShowDivingPoses flashes every pose in
 * a balloon and leaves one random pose visible, and SetPose records the player's choice while the
 * diver is in the DIVING state. When state is switched to END, Update scores the jump by comparing
 * the chosen pose with the shown one and takes a life on a miss. It then either starts SetNewJump
 * to reset the actor or picks a game-over result. The static instance, set in Awake, is how other
 * components reach these methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LakeJumpManager : MonoBehaviour 
{
	/// <summary>
	/// Slow motion lasts until totalDivingTime reaches this value, and SetPose ends it early by
	/// setting totalDivingTime straight to this value.
	/// </summary>
	public float divingTime = 1;

    public int maxJumps = 10;
    public int totalLifes = 5;
    /// <summary>
    /// This is only checked when the game ends with lives left. With the defaults (10 jumps,
    /// minimum 10), the player wins only by getting every jump right.
    /// </summary>
    public int minimumCorrectJumps = 10;

    public string levelToLoadOnEnd = "MinigameSelector";
    public float timeToLoadLevelOnEnd = 3;

    public GameObject mainActor;
    public MinigameStates state;
    public static LakeJumpManager instance;

    public GameObject PosesBalloon;
    public GameObject Buttons;

    private Poses correctPose = Poses.NONE;
    private Poses selectedPose = Poses.NONE;

    public tk2dTextMesh hudLifes;
    public tk2dTextMesh hudCorrectJumps;

    public GameObject gameWonScreen;
    public GameObject gameLostScreen;

    private float loadTimer = 0;

    private float normalDelta;

    private float totalDivingTime = 0;

    private int currentJump = 0;
    private int currentLifes = 0;
    private int correctJumps = 0;
    private Vector3 initialPosition;
    /// <summary>
    /// This is the running velocity that SmoothDamp keeps between FixedUpdate calls. It has to
    /// persist across frames for the damping to stay smooth.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    /// <summary>
    /// This is the next life marker to switch to the error sprite. It advances once per miss, so
    /// lifeItems needs at least totalLifes entries.
    /// </summary>
    private int lifeObjectIndex = 0;

    [SerializeField]
    private GameObject splashEffect;
    private GameObject curSlplashEffect;
	public List<GameObject> lifeItems;
	public List<AudioClip> SFX;
    private Camera HudCamera;
	public List<GameObject> luliPoses;

    public HelperSoundController.ClibLib.ClipID sndDiveOk;
    public HelperSoundController.ClibLib.ClipID sndDiveWrong;
    public HelperSoundController.ClibLib.ClipID sndWrong;

    public GameObject exitButton;

    void Awake()
    {
        // Setting instance in Awake makes it available before any Start method runs.
        instance = this;
    }


    // Use this for initialization
    void Start () 
	{
        currentLifes = totalLifes;
        correctJumps = 0;
        // This is the start position the actor is moved back to before every jump.
        initialPosition = mainActor.transform.position;

        // When a start page exists, the game stays PAUSED until PlayButtonAction runs. The HUD far
        // clip plane of 1 hides the HUD until then, and PlayerPrefs store the level to return to.
        if (GameObject.Find("Start Page") != null)
        {
            GameObject.Find("start page camera").SetActive(true);
            state = MinigameStates.PAUSED;
            GameObject.Find("Hud Camera").GetComponent<Camera>().farClipPlane = 1;
            PlayerPrefs.SetInt("CameFromMiniGame", 1);
            PlayerPrefs.SetString("CameFromLevel", "LakeJump 1");
        }
        if ((exitButton != null) && (Minigame.isSolo))
        {
            GameObject.Destroy(exitButton);
        }
	}

    void FixedUpdate()
    {
        if (state == MinigameStates.RUNNING)
        {
            // The camera keeps its own z and follows only the actor's x and y. It only moves while
            // RUNNING.
            Vector3 point = new Vector3(mainActor.transform.position.x,mainActor.transform.position.y, Camera.main.transform.position.z);
        	Camera.main.transform.position = Vector3.SmoothDamp (Camera.main.transform.position, point, ref velocity, 0.1f);
    	}
    }

    void PlayButtonAction()
    {
        GameObject.Find("Hud Camera").GetComponent<Camera>().farClipPlane = 1000;
        GameObject.Find("start page camera").SetActive(false);
        InstructionsManager.instance.infoScreen.SetActive(true);
    }
	// Update is called once per frame
	void Update () 
	{
        // The splash is removed once its animation stops playing.
        if ((curSlplashEffect) && (!curSlplashEffect.GetComponent<tk2dSpriteAnimator>().Playing))
        {
            Destroy(curSlplashEffect);
        }
        // totalDivingTime grows by scaled deltaTime, so with divingTime 1 the 0.8 speed lasts one
        // scaled second, which is about 1.25 real seconds.
        if ((Diver.instance.controlState == ControlState.DIVING) && (totalDivingTime < divingTime))
	    {
	        Time.timeScale = 0.8f;
	        totalDivingTime += Time.deltaTime;
	    }
	    else
	    {
	        Time.timeScale = 1;
	    }
        
        if (state == MinigameStates.END)
        {
            // Moving straight to INTERVAL makes this scoring block run only once per jump.
            state = MinigameStates.INTERVAL;

            // Both poses are reset to NONE in SetNewJump. A jump where no pose was shown and none
            // was chosen therefore counts as correct.
            if (selectedPose == correctPose)
            {
                correctJumps++;
                HelperSoundController.PlaySound(sndDiveOk);
                hudCorrectJumps.text = "X " + correctJumps;
                hudCorrectJumps.Commit();
            }
            else
            {
                currentLifes--;

                lifeItems[lifeObjectIndex].GetComponent<tk2dSprite>().SetSprite ("contagem_erros_errado");
                lifeObjectIndex++;

                HelperSoundController.PlaySound (sndDiveWrong);

            }

            currentJump++;

            curSlplashEffect = Instantiate(splashEffect.gameObject, new Vector3(mainActor.transform.position.x, mainActor.transform.position.y + 50,mainActor.transform.position.z), Quaternion.identity) as GameObject;

            PosesHelper.instance.SetErrorAndCorrect(correctPose, selectedPose);

            // With maxJumps 10, the tenth jump raises currentJump to 10, the comparison fails and
            // the game ends.
            if ((currentLifes > 0) && ((currentJump < maxJumps)))
            {
                StartCoroutine("SetNewJump");
            }
            else
            {
                HideJumpGui();
                if (AdventureSoundController.instance != null)
                {
                    AdventureSoundController.instance.StopMusic(false);
                }

                // Running out of lives always loses. Otherwise the result depends only on
                // correctJumps reaching minimumCorrectJumps.
                if (currentLifes == 0)
                {
                    AnaltyicsAutoTracker.ResultEvent("/game-over/ruim", true, true);
                    GameOverManager.instance.PlayGameOver("Você acertou poucos saltos. Tente novamente depois!", false);
                    HelperSoundController.PlaySound(sndWrong);
                }
                else if (correctJumps >= minimumCorrectJumps)
                {
                    AnaltyicsAutoTracker.ResultEvent("/game-over/bom", true, true);
                    GameOverManager.instance.PlayGameOver("Você conseguiu " + correctJumps + " saltos e as meninas ficaram impressionadas!", true);
                    HelperSoundController.PlaySound(sndDiveOk);
                }
                else
                {
                    AnaltyicsAutoTracker.ResultEvent("/game-over/ruim", true, true);
                    GameOverManager.instance.PlayGameOver("Você acertou poucos saltos. Tente novamente depois.", false);
                    HelperSoundController.PlaySound(sndWrong);
                }

                // The error count is the number of lives lost, for example 5 - 2 = 3.
                AnaltyicsAutoTracker.ScoreEvent("/erros-" + (totalLifes - currentLifes), true, true);
            }
        }
	}


    public IEnumerator SetNewJump()
    {
        // The one-second pause leaves the splash and pose feedback visible before the reset.
        yield return new WaitForSeconds(1);

        Resources.UnloadUnusedAssets();

        HideJumpGui();

        totalDivingTime = 0;

        mainActor.transform.position = initialPosition;

        state = MinigameStates.RUNNING;

        // The diver goes back to IDLE, which stops Update's slow motion. totalDivingTime is
        // cleared for the next dive.
        Diver.instance.controlState = ControlState.IDLE;
        Diver.instance.animator.Sprite.FlipX = true;
        correctPose = Poses.NONE;
        selectedPose = Poses.NONE;
        CameraSmoothFolowWithZoom.instance.zoomIn = false;

        Diver.instance.animator.Play("Idle");

        // The StartJump collider is enabled again only after a further half second.
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("StartJump").GetComponent<Collider>().enabled = true;
    }

    private void HideJumpGui()
    {
        PosesHelper.instance.HideAllFeedback ();

        // This deactivates every child of the balloon's Poses object, whichever pose was shown.
        foreach (Transform t in PosesBalloon.transform.Find("Poses").transform)
        {
            t.gameObject.SetActive(false);
        }
    }
	
	public void ShowDivingPoses()
	{
		PosesBalloon.SetActive (true);

		GameObject gpose = PosesBalloon.transform.Find ("Poses").gameObject;

		// The index is used both as a child position under Poses and as a position in luliPoses,
		// so both lists must be in the same order.
		int index = Random.Range(0, luliPoses.Count);
        int counter = 0;

		// Each pose that was not chosen is shown and then hidden, one after another, spaced by its
		// child position.
		foreach (Transform t in PosesBalloon.transform.Find("Poses").transform)
        {
            if (index != counter)
            {
                StartCoroutine(DelayFade(t.gameObject, counter, true));
            }
            
            counter++;
        }

		correctPose = luliPoses[index].GetComponent<DiverPose> ().pose;
        // After the loop, counter equals the number of children. With 6 poses, ++counter gives 7,
        // so the chosen pose and the Buttons appear after every other pose and stay visible.
        StartCoroutine(DelayFade(gpose.transform.GetChild(index).gameObject, ++counter, false));
        StartCoroutine(DelayFade(Buttons.gameObject, counter, false));
	}

    public IEnumerator DelayFade(GameObject go, float index, bool hide)
    {
        // The delay uses the deltaTime of the frame the coroutine started on. At 60 fps, step 3
        // waits about 1.5 × 0.0167 × 3 ≈ 0.075 scaled seconds.
        yield return new WaitForSeconds(1.5f * Time.deltaTime * index);
        go.SetActive(true);
        yield return new WaitForSeconds(1.5f * Time.deltaTime);

        if (hide)
        {
            go.SetActive(false);
        }
    }

	/// <summary>
	/// SetPose does nothing unless the diver is DIVING. It returns correctPose in every case, so
	/// the caller can compare its choice with the shown pose.
	/// </summary>
	public Poses SetPose(Poses pose)
    {

        if (Diver.instance.controlState == ControlState.DIVING)
        {
            selectedPose = pose;
            switch (pose)
            {
                case Poses.ARROW:
                    Diver.instance.animator.Play("Pose_00");
                    break;
                case Poses.CANONBALL:
                    Diver.instance.animator.Play("Pose_01");
                    break;
                case Poses.DEADDROP:
                    Diver.instance.animator.Play("Pose_02");
                    break;
                case Poses.FBOMB:
                    Diver.instance.animator.Play("Pose_03");
                    break;
                case Poses.FISHER:
                    Diver.instance.animator.Play("Pose_04");
                    break;
                case Poses.VULCAN:
                    Diver.instance.animator.Play("Pose_05");
                    break;
                default:
                    // Any pose not listed here plays the same animation as VULCAN.
                    Diver.instance.animator.Play("Pose_05");
                    break;
            }
            CameraSmoothFolowWithZoom.instance.zoomIn = false;
            // Filling totalDivingTime ends the slow motion in Update's next frame.
            totalDivingTime = divingTime;
        }

        return correctPose;
    }
}
