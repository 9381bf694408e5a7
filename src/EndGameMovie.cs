/*
 * Plays an ending movie as a flipbook of two tk2d sprites timed against a song, then fades in a
 * character sprite and a caption, and finally loads the "Music" scene. Awake spreads the frames
 * evenly over the clip length. Update derives the frame index from elapsed time, swaps sprite
 * names when the index changes, and runs the fades in order: gaby first, then the text once the
 * WaitForGabyReflecting coroutine allows it. The two fades share currentAlpha, which is reset
 * between them. Skip and the end of the frames lead to the same scene load, and Skip also fades
 * this object's audio.
 */
using UnityEngine;
using System.Collections;

public class EndGameMovie : MonoBehaviour
{
    public AudioSource song;

    public tk2dSprite movie1;
    public tk2dSprite movie2;

    public float frameShowingTime;
    public float currentTime;
    public int currentIndex = 1;
    public float offset = .1f;
    public string spriteName;

    private int lastIndex = 0;
    private float alphaSpeed = .4f;
    public tk2dSprite gaby;

    private float currentAudio = 1;
    private float fadeMusicSpeed = 1f;

    public GameObject text;

    public bool fadeInGaby;
    public bool fadeInText;

    private float currentAlpha;
    private bool startedTransition;
    private bool fadeMusic;

    private void Awake()
    {
        // Seconds per frame, so the frames span the whole song: a 60 s clip over 120 sprite
        // definitions gives 0.5 s per frame.
        frameShowingTime = song.clip.length / movie1.GetComponent<tk2dSprite>().Collection.spriteDefinitions.Length;
    }
	// Update is called once per frame
	void Update ()
    {
        //Frame precise control of movie1
        currentTime += Time.deltaTime;
        // Truncating division gives the frame reached so far: at 0.5 s per frame, 3.2 s elapsed
        // gives index 6.
        currentIndex = (int)(currentTime / frameShowingTime);

        // The gaby fade starts only once, after 65% of the frames have passed; with 120
        // definitions that first happens at index 79.
        if (!startedTransition && currentIndex > movie1.GetComponent<tk2dSprite>().Collection.spriteDefinitions.Length * .65f)
        {
            startedTransition = true;
            fadeInGaby = true;
        }

        if (currentIndex < movie1.GetComponent<tk2dSprite>().Collection.spriteDefinitions.Length - 1)
        {
            // Runs only when the index changes, so the sprite swap and the AlphaFade reset happen
            // once per frame step rather than on every Update.
            if (lastIndex != currentIndex)
            {
                //Change movie1 frame
                movie1.GetComponent<AlphaFade>().Reset();
                // Sprite names use two-digit numbers, with movie1 three frames ahead of the index
                // and movie2 four ahead: index 5 gives spriteName + "08" and "09", and index 7
                // gives "10" and "11".
                if (currentIndex + 3 < 10)
                {
                    movie1.SetSprite(spriteName + "0" + (currentIndex + 3));
                }
                else
                {
                    movie1.SetSprite(spriteName + (currentIndex + 3));
                }

                //Change movie2 frame
                if (currentIndex + 4 < 10)
                {
                    movie2.SetSprite(spriteName + "0" + (currentIndex + 4));
                }
                else
                {
                    movie2.SetSprite(spriteName + (currentIndex + 4));
                }
            }
        }

        else if (lastIndex < movie1.GetComponent<tk2dSprite>().Collection.spriteDefinitions.Length - 1)
        {   //Call minigame
            // Runs only on the first frame after the last frame, so LoadMinigame is queued once.
            Invoke("LoadMinigame", 2.5f);
        }

        // This must come after the frame checks above, because they compare the new index against
        // the previous one.
        lastIndex = currentIndex;

        //Gaby reflecting and text appear after first section
        if (fadeInGaby)
        {
            if (currentAlpha < 1)
            {
                // At alphaSpeed 0.4 per second, the fade from 0 to 1 takes about 2.5 seconds.
                currentAlpha += Time.deltaTime * alphaSpeed;

                gaby.color = new Color(1, 1, 1, currentAlpha);
            }
            else
            {
                fadeInGaby = false;
                currentAlpha = 1;
                gaby.color = new Color(1, 1, 1, currentAlpha);
                // gaby is set fully opaque first, then currentAlpha is zeroed so that the text
                // fade can reuse it from zero.
                currentAlpha = 0;

                // The coroutine sets fadeInText after 3 seconds. The else-if keeps the two fades
                // from running at the same time.
                StartCoroutine("WaitForGabyReflecting");
            }
        }

        else if (fadeInText)
        {
            if (currentAlpha < 1)
            {
                currentAlpha += Time.deltaTime * alphaSpeed;
            }
            else
            {
                fadeInText = false;
                currentAlpha = 1;
            }

            // The text's own sprite stops at 0.7 alpha, while the child text mesh keeps going to
            // full opacity.
            if (currentAlpha > .7f)
            {
                text.GetComponent<tk2dSprite>().color = new Color(text.GetComponent<tk2dSprite>().color.r, text.GetComponent<tk2dSprite>().color.g, text.GetComponent<tk2dSprite>().color.b, .7f);
            }
            else
            {
                text.GetComponent<tk2dSprite>().color = new Color(text.GetComponent<tk2dSprite>().color.r, text.GetComponent<tk2dSprite>().color.g, text.GetComponent<tk2dSprite>().color.b, currentAlpha);
            }
            text.GetComponentInChildren<tk2dTextMesh>().color = new Color(1, 1, 1, currentAlpha);
        }
        if(fadeMusic)
        {
            FadeMusic();
        }
	}

    /// <summary>
    /// Lowers this object's AudioSource volume by fadeMusicSpeed per second, starting from 1, so it
    /// reaches 0 after about one second. Update calls it on every frame once fadeMusic is set.
    /// </summary>
    public void FadeMusic()
    {
        if(currentAudio <= 0)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            // A volume that is already 0 is left as it is, and currentAudio then stops falling.
            if(GetComponent<AudioSource>().volume > 0)
            {
                GetComponent<AudioSource>().volume = currentAudio;
                currentAudio -= Time.deltaTime * fadeMusicSpeed;
            }
        }
    }

    public void Skip()
    {
        // fadeMusic also acts as a guard: repeated Skip calls send one event and start one scene
        // load.
        if (!fadeMusic)
        {
			AnaltyicsAutoTracker.ButtonEvent("/pular");
            SceneTransition.instance.LoadScene("Music");
            fadeMusic = true;
        }
    }

    IEnumerator WaitForGabyReflecting()
    {
        yield return new WaitForSeconds(3f);
        fadeInText = true;
    }

    /// <summary>
    /// Invoke runs this 2.5 seconds after the last frame. It loads the same scene as Skip.
    /// </summary>
    public void LoadMinigame()
    {
        SceneTransition.instance.LoadScene("Music");
    }
}
