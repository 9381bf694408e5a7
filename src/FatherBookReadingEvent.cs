/*
 * Steps through a reading scene one phase flag at a time. It shows an opening line, waits for a
 * click to play the sitting animation, and waits for that animation to finish. It then shows one
 * phrase per click and loads the next room after the last phrase. Setting phase1 from outside
 * starts the sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class FatherBookReadingEvent : MonoBehaviour
{
    public bool phase1;
    public bool phase2;
    public bool phase3;
    public bool phase4;
    public bool reachedPos;

    public tk2dSpriteAnimator gaby;

    public List<string> phrases;
    public int index = 0;
	
    void Update ()
    {
        if (phase1)
        {
            InteractionTextController.instance.DisplayText("Acho que agora já estou preparada para ver o caderno do meu pai.", gaby);
            phase1 = false;
            phase2 = true;
        }
        else if (phase2)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                gaby.Play("SittingDown");
                gaby.Sprite.FlipX = false;
                phase2 = false;
                phase3 = true;
            }
        }
        else if (phase3)
        {
            if (!gaby.Playing)
            {
                phase3 = false;
                phase4 = true;
            }
        }
        else if (phase4)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // With three phrases, the fourth click after sitting loads the scene. An empty
                // list loads it on the first click.
                if (index < phrases.Count)
                {
                    InteractionTextController.instance.DisplayText(phrases[index], gaby);
                    gaby.Play("SitTalking");
                    index++;
                }
                else
                {
                    SceneTransition.instance.LoadScene("Game5-StaticAdventureRoom");
                }
            }
        }
    }
}
