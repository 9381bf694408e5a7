/*
 * Runs a three-stage scripted scene. First the player walks to guitarPokePos and pokes the guitar
 * for timePoking seconds. Then the guitar is handed to physics and pushed left, dialogue appears,
 * and after 0.75 seconds the feather bag animation takes over while the player watches for
 * timeCheering seconds. Finally the first mouse press loads levelToLoad. stage1 and stage2 track
 * the current stage, and both being false means the scene waits for that click.
 */
using UnityEngine;
using UnityToolbag;

public class GettingTheGuitarUnlockable : UnlockableBehaviour {

	public Transform initialPosition;

	public GameObject guitar;
	
	public float timePoking = 3f;
	public float timeCheering = 3f;

	public float currentTimePoking = 0f;
	public float currentTimeCheering = 0f;
	
	public string levelToLoad;

	public tk2dSpriteAnimator doActor;

	bool stage1 = true;

	bool stage2;

	public bool reachedGuitar;

	public Transform guitarPokePos;

	public tk2dSpriteAnimator featherBagDeafult;

	void Start () {
		PlayerPrefs.DeleteKey("vassoura_galinheiro");

		if (InstructionsManager.instance)
		{
			InstructionsManager.instance.DisableAll();
		}
	}

	bool started;
	
	void Update () {

		
		PlayerBehaviour.instance.inputEnabled = false;


		if (!started) {

			started = true;

			PlayerBehaviour.instance.inputEnabled = false;

			PlayerBehaviour.instance.InsertDestination(guitarPokePos.transform.position, guitarPokePos.gameObject);
		}

		if(!reachedGuitar) {
			
			if (!PlayerBehaviour.instance.hasDestination) {
				reachedGuitar = true;
	
				PlayerBehaviour.instance.LookToDirection(Vector3.left);
	
				PlayerBehaviour.instance.AnimThis("PokingGuitar");
				guitar.GetComponent<tk2dSpriteAnimator>().Play("Guitar");
			}
		}else {

			if (stage1) {

				// Because the check is <=, release happens on the first frame whose count already
				// exceeds timePoking, for example just past 3 seconds.
				if (currentTimePoking <= timePoking) {
					currentTimePoking+=Time.deltaTime;
				}else {
					PlayerBehaviour.instance.StopMovement();

					// The guitar must stop being kinematic before AddForce has any effect.
					guitar.GetComponent<Rigidbody>().isKinematic = false;
					guitar.GetComponent<Rigidbody>().AddForce(-2500, 0, 0);

					guitar.GetComponent<tk2dSpriteAnimator>().Stop();
					
					InteractionTextController.instance.DisplayText("Ufa! Ainda bem que conseguimos pegar antes dos convidados chegarem!",doActor);                                                                

					Invoke("FeatherAnimation", 0.75f);


					stage1 = false;
					stage2 = true;
					

				}

			}else if (stage2) {
				
				// While the guitar is still moving vertically, each frame adds a downward push on
				// top of gravity.
				if (guitar.GetComponent<Rigidbody>().velocity.y != 0) {
					guitar.GetComponent<Rigidbody>().AddForce(0, -200, 0);
				}


 				PlayerBehaviour.instance.LookToward(guitar);



				if (currentTimeCheering <= timeCheering) {
					currentTimeCheering+=Time.deltaTime;
				}else {
					stage2 = false;
				}
				
			}else {
			
				if (Input.GetKey(KeyCode.Mouse0)) {
					
					this.enabled = false;

					if (InstructionsManager.instance)
					{
						InstructionsManager.instance.EnableAll();
					}

					SceneTransition.instance.LoadScene(levelToLoad);
				}
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke. It hides the scene object named saco_de_penas if one exists
	/// and shows the animated bag in its place.
	/// </summary>
	public void FeatherAnimation() {
		if (GameObject.Find("saco_de_penas")) {
			GameObject.Find("saco_de_penas").GetComponent<Renderer>().enabled = false;
		}
		
		featherBagDeafult.GetComponent<Renderer>().enabled = true;
		featherBagDeafult.Play("FeatherBag");
	}
}
