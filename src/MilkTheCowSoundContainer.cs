/*
 * Loads the MilkTheCow 1 scene as soon as this object awakes.
 */
using UnityEngine;

public class MilkTheCowSoundContainer : MonoBehaviour {

    void Awake()
    {
        Application.LoadLevel("MilkTheCow 1");
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
