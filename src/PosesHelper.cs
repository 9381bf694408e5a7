using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Feedback on the pose buttons after a jump: the right pose is marked, and a wrong choice too.
/// </summary>
public class PosesHelper : MonoBehaviour {

	public static PosesHelper instance;

	public List<DiverPose> poseButtons;
	public GameObject correctFeedback;
	public GameObject errorFeedback;

	void Awake () {
		instance = this;
	}

	public void SetErrorAndCorrect(Poses correct, Poses selected){
		foreach(DiverPose button in poseButtons){
			if(button.pose == correct){
				correctFeedback.transform.position = button.transform.position;
				correctFeedback.SetActive(true);
			} else if(button.pose == selected){
				errorFeedback.transform.position = button.transform.position;
				errorFeedback.SetActive(true);
			}
		}
	}

	public void HideAllFeedback(){
		correctFeedback.SetActive(false);
		errorFeedback.SetActive(false);
	}
}
