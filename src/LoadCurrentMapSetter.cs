/*
 * At start, sets the InteractableObject's level to load to the stored main map name.
 */
using UnityEngine;

public class LoadCurrentMapSetter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(MainMapToLoadInfo.instance){
			GetComponent<InteractableObject>().levelToLoad = MainMapToLoadInfo.instance.mainMapName;
		}
	}
}
