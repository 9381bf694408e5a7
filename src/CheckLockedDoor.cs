/*
 * At start, if the door's PlayerPrefs flag is 1, shows the opened door's renderer and destroys
 * this locked-door object.
 */
using UnityEngine;

public class CheckLockedDoor : MonoBehaviour {
	
	public string doorName;
	public GameObject openedDoor;
	
	void Start () {
		if(PlayerPrefs.GetInt(doorName) == 1){
			openedDoor.GetComponent<Renderer>().enabled = true;
			Destroy(gameObject);
		}
	}
}
