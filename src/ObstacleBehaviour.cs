/*
 * Keeps the player's obstaclesColliding list current: while the player stays in this trigger its
 * collider is added once, and on exit it is removed again.
 */
using UnityEngine;

public class ObstacleBehaviour : MonoBehaviour {
	
	void OnTriggerStay(Collider other){
		if(other.GetComponent<PlayerBehaviour>()){
			// OnTriggerStay fires every physics step, so the Contains check keeps a single entry
			// per obstacle.
			if(!other.GetComponent<PlayerBehaviour>().obstaclesColliding.Contains(GetComponent<Collider>())){
				other.GetComponent<PlayerBehaviour>().obstaclesColliding.Add(GetComponent<Collider>());
			}		
		}
	}
	
	void OnTriggerExit(Collider other){
		if(!other.GetComponent<PlayerBehaviour>())
			return;
		if(other.GetComponent<PlayerBehaviour>().obstaclesColliding.Contains(GetComponent<Collider>())){
			other.GetComponent<PlayerBehaviour>().obstaclesColliding.Remove(GetComponent<Collider>());
		}	
	}
}
