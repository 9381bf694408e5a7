/*
 * Disables player input on Awake when a PlayerBehaviour instance exists.
 */
using UnityEngine;

public class UnlockableBehaviour : MonoBehaviour {

	private void Awake () {
		if(PlayerBehaviour.instance != null){
			PlayerBehaviour.instance.inputEnabled = false;
		}
	}

}
