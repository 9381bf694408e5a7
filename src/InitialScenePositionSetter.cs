/*
 * At start, moves the player to alternativePosition when the room saved as LastRoomVisited matches
 * comesFromScene.
 */
using UnityEngine;

public class InitialScenePositionSetter : MonoBehaviour {
	
	
	public Transform alternativePosition;		
	public string comesFromScene;
	
	// Use this for initialization
	void Start () {
	
		if(comesFromScene == PlayerPrefs.GetString("LastRoomVisited")){
			if(PlayerBehaviour.instance){					
				PlayerBehaviour.instance.transform.position = alternativePosition.transform.position;			
			}
		}
	}
}
