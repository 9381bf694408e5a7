using UnityEngine;

/// <summary>
/// Writes the configured day to PlayerPrefs when the object starts.
/// </summary>
public class SetPrefsDay : MonoBehaviour {

	public int dayToSet;

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("day", dayToSet);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
