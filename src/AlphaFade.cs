/*
 * Fades a tk2dSprite from opaque to transparent at speed alpha units per second and clamps at
 * zero; with speed 0.1 this takes 10 seconds.
 */
using UnityEngine;

public class AlphaFade : MonoBehaviour {

    public float speed = 0.1f;
    public float alpha = 1;

    public void Reset()
    {
        alpha = 1;
        GetComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
    }

	void Update () {
        if (alpha > 0)
        {
            alpha -= Time.deltaTime * speed;
        }
        else
        {
            alpha = 0;
        }

        GetComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
	}
}
