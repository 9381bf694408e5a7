/*
 * Shifts the object cloudSpeed units along local x every frame, not scaled by deltaTime.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {

	public float cloudSpeed = -0.3f;

	void Update () {
		gameObject.transform.Translate(cloudSpeed, 0, 0);
	}
}
