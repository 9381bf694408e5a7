/*
 * Runs an arrival cutscene in phases. Once no text is being written, it shows a line. It then
 * slides the girls group, and afterwards rita, from their initial to their final transforms over
 * timeToReachPos seconds each, and switches each to Idle on arrival. When every phase flag is
 * clear, it waits for the text to finish, enables the child SpeakingClikableEvents, records
 * CameFromStory and disables itself.
 */
using UnityEngine;

public class HorseRaceChalenge : MonoBehaviour
{
    public bool phase1;
    public bool phase2;
    public bool phase3;
    public bool reachedPos;

    public GameObject girls;
    public Transform girlsInitialPos;
    public Transform girlsFinalPos;

    public GameObject rita;
    public Transform ritaInitialPos;
    public Transform ritaFinalPos;

    public float currentTime;
    public float timeToReachPos = 3;
	
    void Update ()
    {
        if (phase1)
        {
            if (!InteractionTextController.instance.isWritingString)
            {
                InteractionTextController.instance.DisplayText("Nossa... hoje foi um dia muito cansativo.");
                phase1 = false;
                phase2 = true;
            }
        }
        else if (phase2)
        {
            if (currentTime < timeToReachPos)
            {
                currentTime += Time.deltaTime;
            }
            else
            {
                currentTime = timeToReachPos;
                reachedPos = true;

                foreach (tk2dSpriteAnimator animator in girls.GetComponentsInChildren<tk2dSpriteAnimator>())
                {
                    animator.Play("Idle");
                }

                phase2 = false;
                phase3 = true;
            }

            // The Lerp fraction runs from 0 to 1: with timeToReachPos at 3, the group is halfway
            // at 1.5 s.
            girls.transform.position = Vector3.Lerp(girlsInitialPos.position, girlsFinalPos.position, currentTime / timeToReachPos);

            // currentTime is zeroed only after the clamped final position has been applied, so
            // phase3 starts its own move from 0.
            if (reachedPos)
            {
                currentTime = 0;
                reachedPos = false;
            }
        }
        else if (phase3)
        {
            if (currentTime < timeToReachPos)
            {
                currentTime += Time.deltaTime;
            }
            else
            {
                currentTime = timeToReachPos;
                reachedPos = true;
                rita.GetComponent<tk2dSpriteAnimator>().Play("Idle");

                phase3 = false;
            }
            rita.transform.position = Vector3.Lerp(ritaInitialPos.position, ritaFinalPos.position, currentTime / timeToReachPos);
        }
        else
        {
            if (!InteractionTextController.instance.isWritingString)
            {
                GetComponentInChildren<SpeakingClikableEvents>().enabled = true;
                PlayerPrefs.SetInt("CameFromStory", 1);
                this.enabled = false;
            }
        }
    }
}
