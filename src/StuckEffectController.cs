/*
 * Makes a sprite blink after an idle period. Update counts up to timeToShowStuckEffect, then fades
 * the sprite's alpha down to 0 and back to 1, totalBlinkTimes times, before it starts counting
 * again. Reset returns the controller to idle with the sprite fully opaque, which restarts the
 * wait.
 */
using UnityEngine;

public class StuckEffectController : MonoBehaviour
{
    public float timeToShowStuckEffect;
    public float currentTimeToShow;

    private bool showStuckEffect;

    public float currentAlpha;
    public float alphaSpeed = 1;
    public bool fadeIn;
    public int blinkTimes = 0;
    public int totalBlinkTimes;

    public void Reset()
    {
        fadeIn = false;
        showStuckEffect = false;
        currentAlpha = 1;
        currentTimeToShow = 0;
        blinkTimes = 0;
        GetComponent<tk2dSprite>().color = new Color(1, 1, 1, currentAlpha);
    }

	void Update ()
    {
        if (showStuckEffect)
        {
            //handle Fade Out
            if (fadeIn)
            {
                if (currentAlpha < 1)
                {
                    currentAlpha += Time.deltaTime * alphaSpeed;
                }
                else
                {
                    // Each return to full alpha counts as one blink; with alphaSpeed at 1, a blink
                    // takes about two seconds.
                    blinkTimes++;
                    // A totalBlinkTimes of 0 or 1 still gives one blink.
                    if(blinkTimes >= totalBlinkTimes)
                    {
                        showStuckEffect = false;
                        blinkTimes = 0;
                    }
                    currentAlpha = 1;
                    fadeIn = false;
                }
            }
                //Handle Fade In
            else
            {
                if (currentAlpha > 0)
                {
                    currentAlpha -= Time.deltaTime * alphaSpeed;
                }
                else
                {
                    currentAlpha = 0;
                    fadeIn = true;
                }
            }
            GetComponent<tk2dSprite>().color = new Color(1, 1, 1, currentAlpha);
        }
        //Handle Idle Time to Show
        else
        {
            // The idle time must strictly exceed the threshold, and the timer restarts from 0 each
            // time.
            if (timeToShowStuckEffect < currentTimeToShow)
            {
                showStuckEffect = true;
                currentTimeToShow = 0;
            }
            else
            {
                currentTimeToShow += Time.deltaTime;
            }
        }
	}
}
