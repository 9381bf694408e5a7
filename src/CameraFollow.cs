/*
 * Follows the target's x each frame, clamped between minBound and maxBound, keeping the camera's y
 * and z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;

	public Transform minBound, maxBound;

	/// <summary>
	/// LateUpdate sees the target after its movement this frame.
	/// </summary>
	private void LateUpdate(){
		if(target != null){
			if(target.position.x > maxBound.position.x){
				transform.position = new Vector3(maxBound.position.x, transform.position.y, transform.position.z);
			} else if(target.position.x < minBound.position.x){
				transform.position = new Vector3(minBound.position.x, transform.position.y, transform.position.z);
			} else {
				transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
			}
		}
	}

}
