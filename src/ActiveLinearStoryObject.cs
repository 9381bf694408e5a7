/*
 * At start, activates objectToEnable when the stored PlayerPrefs string is non-empty and equals
 * condition; nothing is ever deactivated.
 */
using UnityEngine;

public class ActiveLinearStoryObject : MonoBehaviour {
	
	public GameObject objectToEnable;
	public string playerPrefsString;
	public string condition;
	
	void Start () {
		if(PlayerPrefs.GetString(playerPrefsString) != string.Empty){
			if(condition == PlayerPrefs.GetString(playerPrefsString)){
				objectToEnable.SetActive(true);
			}
			
		}
	}
	
}
