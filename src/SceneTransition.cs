/*
 * Runs the animated star transition around scene changes and holds back the level load until it
 * ends. On entry the star scales from finalScale to startScale while this object spins from 500
 * degrees to 0, then player input is enabled. LoadScene only sets closeEffect and the level name;
 * Update then plays the reverse effect before saving game state and loading the level. Awake sets
 * the static instance, and Start waits 0.1 s before loading inventory data and saving the scene
 * name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneTransition : MonoBehaviour
{
    public string m_minigameName;
    public float timeToResize = 1f, currentEffectTime;
    public float fadeOutTime = 0.8f;
    private float currentFadeOut = 1f;
    public float startScale, finalScale, currentScale;
    public bool startEffect = true, closeEffect;
    public bool enabledOnStart = true;
    public GameObject star;
    public bool saveLocation = true;
    public bool saveInventory = true;
    public string levelToLoad;
    public static SceneTransition instance;
    public static bool isMinigame { get; private set; }
    public HelperSoundController.ClibLib.ClipID bgMusic;
    public Button buttonToDisable;

    public void LoadSceneAsMinigame(string level)
    {
        if (buttonToDisable)
        {
            buttonToDisable.interactable = false;
        }

        // The game name must be set before the minigame scene loads, because it reads it then.
        Minigame.gameName = m_minigameName;

        if (Analytics.gua != null)
        {
            Analytics.gua.sendEventHit("jogos/" + m_minigameName, "Jogar", null, -1);
        }

        LoadScene(level);
        // LoadScene clears isSolo, so it is set afterward to leave the minigame flag true.
        Minigame.isSolo = true;
    }

    public void LoadScene(string level)
    {
        closeEffect = true;
        levelToLoad = level;
        // Clearing it here means a plain scene load never carries over the minigame flag.
        Minigame.isSolo = false;
    }

    void Awake()
    {
        instance = this;
        if (star != null)
        {
            // The star's own X scale is its resting size; both effects interpolate between it and
            // finalScale.
            startScale = star.transform.localScale.x;
        }
        HelperSoundController.PlayBGMusic(bgMusic);
    }

    void Start()
    {
        StartCoroutine("LoadInventory");
    }

    IEnumerator LoadInventory()
    {
        // The short wait lets other objects finish starting before inventory data is loaded.
        yield return new WaitForSeconds(0.1f);
        if (InventoryController.instance)
        {
            InventoryController.instance.LoadData();
        }

        if (saveLocation)
        {
            PlayerPrefs.SetString("locationScene", Application.loadedLevelName);
        }
    }

    void Update()
    {
        if (startEffect)
        {

            if (star != null)
            {
                star.GetComponent<Renderer>().enabled = true;
            }

            if (currentEffectTime < timeToResize)
            {
                currentEffectTime += Time.deltaTime;
                // The clamp makes the last step land exactly at t = 1. E.g. with timeToResize 1,
                // at 0.5 s the scale is halfway and the angle is 250 degrees.
                if (currentEffectTime > timeToResize) currentEffectTime = timeToResize;
                currentScale = Mathf.Lerp(finalScale, startScale, currentEffectTime / timeToResize);
                if (star != null)
                {
                    star.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
                }
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(500, 0, currentEffectTime / timeToResize)));
            }

            else
            {
                if (star != null)
                {
                    star.GetComponent<Renderer>().enabled = false;
                }
                startEffect = false;
                // Reset so a later close effect starts its timer from zero.
                currentEffectTime = 0;

                if (PlayerBehaviour.instance && enabledOnStart)
                {
                    PlayerBehaviour.instance.inputEnabled = true;
                }
            }
        }

        if (closeEffect)
        {

            if (star != null)
            {
                star.GetComponent<Renderer>().enabled = true;
            }

            if (currentEffectTime < timeToResize)
            {
                currentEffectTime += Time.deltaTime;
                if (currentEffectTime > timeToResize) currentEffectTime = timeToResize;
                currentScale = Mathf.Lerp(startScale, finalScale, currentEffectTime / timeToResize);
                if (star != null)
                {
                    star.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
                }
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(0, 500, currentEffectTime / timeToResize)));
            }
            else
            {
                // The three listed levels skip the save, and further down they also skip the
                // last-room record.
                if (GameSateData.instance && levelToLoad != "Music" && levelToLoad != "EndGame" && levelToLoad != "Game5.2.Final")
                {
                    GameSateData.instance.SaveData();
                }

                if (!string.IsNullOrEmpty(levelToLoad))
                {
                    // The scene switch happens after this frame, so loadedLevelName below still
                    // names the scene being left.
                    Application.LoadLevel(levelToLoad);

                    if (levelToLoad == "Music" || levelToLoad == "EndGame" || levelToLoad == "Game5.2.Final")
                        return;

                    PlayerPrefs.SetString("LastRoomVisited", Application.loadedLevelName);
                }
            }
        }
    }
}
