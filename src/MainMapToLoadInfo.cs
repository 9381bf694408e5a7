using UnityEngine;

/// <summary>
/// Names the map the rooms go back to; the map that loaded last replaces the one before.
/// </summary>
public class MainMapToLoadInfo : MonoBehaviour {

	public static MainMapToLoadInfo instance;
	public string mainMapName = "StaticAdventureMap";

	void Awake () {
		if(instance){
			Destroy(instance.gameObject);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
