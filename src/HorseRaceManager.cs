using UnityEngine;

/// <summary>
/// The horse race: the distance raced grows while running; the race's end is placed at raceLength
/// once it is within endVisibleDistance, and reaching it ends the race.
/// </summary>
public class HorseRaceManager : MonoBehaviour {

	public static HorseRaceManager instance;

	public MinigameStates state;
	public float speed = 300f;
	public float raceLength = 10000f;
	public float endVisibleDistance = 1000f;
	public GameObject raceEnd;

	public float totalDistance;
	public bool endSpawned;

	void Awake () {
		instance = this;
	}

	void Update () {
		if(state != MinigameStates.RUNNING){
			return;
		}

		totalDistance += speed * Time.deltaTime;

		if(!endSpawned && raceLength - totalDistance <= endVisibleDistance){
			raceEnd.transform.position = new Vector3(raceLength, raceEnd.transform.position.y, raceEnd.transform.position.z);
			raceEnd.SetActive(true);
			endSpawned = true;
		}

		if(totalDistance >= raceLength){
			totalDistance = raceLength;
			state = MinigameStates.END;
		}
	}
}
