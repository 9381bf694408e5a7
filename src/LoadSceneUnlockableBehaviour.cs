/*
 * When the left mouse button is released over this object's collider, found with a ray from the
 * main camera through the cursor, player input is turned off and levelToLoad is loaded.
 */
using UnityEngine;
using UnityToolbag;

public class LoadSceneUnlockableBehaviour : UnlockableBehaviour {
	
	public string levelToLoad;
	
	public void Update() {
		if (Input.GetMouseButtonUp( 0 )) {
		    Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit info;
			
		    if (GetComponent<Collider>().Raycast( ray, out info, 100000000f)) {
		   
				PlayerBehaviour.instance.inputEnabled = false;

				SceneTransition.instance.LoadScene(levelToLoad);
				
			}
		}
	}

}
