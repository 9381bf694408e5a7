/*
 * Loads the LakeJump 1 scene as soon as this object awakes.
 */
using UnityEngine;

public class MiniGameSoundContainer : MonoBehaviour {

    void Awake()
    {
        Application.LoadLevel("LakeJump 1");
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
