using UnityEngine;

/// <summary>
/// A pose: on each pose the diver may be asked to copy, and on each pose button, where a click picks
/// it.
/// </summary>
public class DiverPose : MonoBehaviour {

	public Poses pose;
	public Camera buttonCamera;

	void Update () {
		Collider button = GetComponent<Collider>();
		Camera cam = buttonCamera ? buttonCamera : Camera.main;
		RaycastHit hit;
		if(button && Input.GetMouseButtonUp(0) && button.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)){
			LakeJumpManager.instance.SetPose(pose);
		}
	}
}
