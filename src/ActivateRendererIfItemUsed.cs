/*
 * Shows this object's renderer at start if the item's PlayerPrefs flag is 1, then disables the
 * script.
 */
using UnityEngine;

public class ActivateRendererIfItemUsed : MonoBehaviour {
	
	public string itemName = "saco_de_penas";	
	void Start () {
		if(PlayerPrefs.GetInt(itemName) == 1){
			GetComponent<Renderer>().enabled = true;
		}
		
		enabled = false;
	}
}
