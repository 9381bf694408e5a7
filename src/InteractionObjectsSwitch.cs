/*
 * Polls an event flag in PlayerPrefs each frame; once it is 1, swaps interaction1 for interaction2
 * and stops polling.
 */
using UnityEngine;

public class InteractionObjectsSwitch : MonoBehaviour {
	
	public GameObject interaction1;
	public GameObject interaction2;
	
	public string eventName;
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt(eventName) == 1){
			interaction2.SetActive(true);
			interaction1.SetActive(false);
			enabled = false;
		}
	}
}
