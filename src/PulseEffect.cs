/*
 * Makes an object pulse in size while pulse is set. currentScale moves linearly between minScale
 * and maxScale at scaleSpeed per second, reversing at each bound, and is written to X and Y with Z
 * kept at 1. A linked shine object is shown while pulsing and hidden otherwise.
 */
using UnityEngine;

public class PulseEffect : MonoBehaviour
{

    public GameObject shineToActive;

    public bool pulse;
    public float minScale = 0.98f;
    public float maxScale = 1.02f;
    public bool increasing = true;
    public float currentScale = 1;
    public float scaleSpeed = 0.1f;


    void Update()
    {
        if (pulse)
        {
            if (shineToActive != null && !shineToActive.activeInHierarchy)
            {
                shineToActive.SetActive(true);
            }

            if (increasing)
            {
                // E.g. at 0.1 per second, going from 0.98 to 1.02 takes 0.4 s; the clamp stops a
                // long frame from overshooting the bound.
                currentScale += Time.deltaTime * scaleSpeed;
                if (currentScale >= maxScale)
                {
                    currentScale = maxScale;
                    increasing = false;
                }
            }
            else
            {
                currentScale -= Time.deltaTime * scaleSpeed;
                if (currentScale <= minScale)
                {
                    currentScale = minScale;
                    increasing = true;
                }
            }

            transform.localScale = new Vector3(currentScale, currentScale, 1);
        }

        else
        {
            if (shineToActive != null && shineToActive.activeInHierarchy)
            {
                shineToActive.SetActive(false);
            }
        }
    }

    //utilizado para bug do iPad, que sempre recarregava as cenas anteriores, que não deveriam ser carregadas
    internal void Reset()
    {
        // Stops pulsing; the shine object is then hidden by the next Update.
        pulse = false;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
}
