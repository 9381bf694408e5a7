/*
 * On start, records doorName as opened in PlayerPrefs and shows openedDoor. Then it either
 * destroys this object and re-enables player input, or keeps the object but disables its
 * colliders, a mesh renderer and this script.
 */
using UnityEngine;
using UnityToolbag;

public class OpenDoor  : UnlockableBehaviour {
	
	public string doorName;
	
	public GameObject openedDoor;


	public bool destroyDoor = true;

	void Start () {
		openedDoor.GetComponent<Renderer>().enabled = true;
		PlayerPrefs.SetInt(doorName,1);
		
		if (destroyDoor) {
			Destroy(this.gameObject);
			PlayerBehaviour.instance.inputEnabled = true;
		}else {
			foreach (Collider col in GetComponentsInChildren<Collider>()) {
				col.enabled = false;
			}
			GetComponentInChildren<MeshRenderer>().enabled = false;

			this.enabled = false;
		}
		
	}
	
	
public void DestroyDoor() {
	Destroy(this.gameObject);
}

}
