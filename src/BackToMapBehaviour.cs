/*
 * Exposes one public method that loads the AdventureMap scene by name.
 */
using UnityEngine;

public class BackToMapBehaviour : MonoBehaviour {
	
	public void BackToMap(){
		Application.LoadLevel("AdventureMap");
	}
	
}
