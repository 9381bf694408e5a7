/*
 * Pulses a tk2dTextMesh once, then fades it out and destroys it. While pulse is set, the scale
 * grows to maxScale, shrinks to minScale and then clears pulse. After that, each frame lowers
 * alpha by alphaFadeSpeed per second and commits the text, so with the defaults the fade takes two
 * seconds.
 */
using UnityEngine;

public class PerformanceTextEffect : MonoBehaviour {

	public bool pulse = false;

	public float minScale = 0.98f;
	public float maxScale = 1.02f;
	public bool increasing = true;
	public float currentScale = 1;
    public float scaleSpeed = 0.1f;

    private float alpha = 1f;
    public float alphaFadeSpeed = 0.5f;
	
	void Update () {
		if (pulse) {
			if (increasing) {
				currentScale += Time.deltaTime * scaleSpeed;

				if (currentScale >= maxScale)
                {
					currentScale = maxScale;
					increasing = false;
				}
			} else {
				currentScale -= Time.deltaTime * scaleSpeed;

				if (currentScale <= minScale) {
					currentScale = minScale;
					increasing = true;
					// Clearing pulse ends the effect after one full cycle and starts the fade on
					// the next frame.
					pulse = false;
				}
			}
			transform.localScale = new Vector3(currentScale, currentScale, 1);
		} else {
            if (alpha > 0)
            {
                alpha -= Time.deltaTime * alphaFadeSpeed;
            }
            else
            {
                alpha = 0;
                Destroy(gameObject);
            }

            GetComponent<tk2dTextMesh>().color = new Color(GetComponent<tk2dTextMesh>().color.r, GetComponent<tk2dTextMesh>().color.g, GetComponent<tk2dTextMesh>().color.b, alpha);
		    // Commit pushes the changed color to the text mesh.
		    GetComponent<tk2dTextMesh>().Commit();
        }
	}
}
