using UnityEngine;

/// <summary>
/// A teat the player pulls: press on it, drag down at least pullDistance and release. Each pull while
/// the game runs adds milkPerPull to the manager's milk and plays a squirt.
/// </summary>
public class CowTit : MonoBehaviour {

	public float milkPerPull = 0.1f;
	public float pullDistance = 30f;
	public float slerpSpeed;

	private Vector3 restPosition;
	private bool pulling;
	private float pressY;

	void Start () {
		restPosition = transform.position;
	}

	void Update () {
		RaycastHit hit;
		if(Input.GetMouseButtonDown(0) && GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)){
			pulling = true;
			pressY = Input.mousePosition.y;
		}

		if(pulling){
			float pulled = Mathf.Clamp(pressY - Input.mousePosition.y, 0, pullDistance);
			transform.position = restPosition + Vector3.down * pulled;

			if(Input.GetMouseButtonUp(0)){
				pulling = false;
				if(pulled >= pullDistance && MilkTheCowManager.instance.state == MinigameStates.RUNNING){
					MilkTheCowManager.instance.totalMilkings += milkPerPull;
					HelperSoundController.ClibLib.ClipID[] squirts = MilkTheCowManager.instance.sndSquirts;
					if(squirts.Length > 0){
						HelperSoundController.PlaySound(squirts[Random.Range(0, squirts.Length)]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Eases the teat back to rest, slerpSpeed of the way each frame, once it is let go.
	/// </summary>
	public void titSlerp(){
		if(!pulling){
			transform.position = Vector3.Lerp(transform.position, restPosition, slerpSpeed);
		}
	}
}
