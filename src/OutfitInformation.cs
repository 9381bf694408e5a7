using UnityEngine;

/// <summary>
/// Kept across scene loads until ResetPlayerPrefs destroys it; a later copy destroys itself.
/// </summary>
public class OutfitInformation : MonoBehaviour {

	public static OutfitInformation instance;

	void Awake () {
		if(instance){
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
