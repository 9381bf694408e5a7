/*
 * Runs a scripted scene frame by frame while enabled, with player input locked. The player walks
 * to socketFinalPos and plays animationToPlay. Once phase1 is true, a timer switches the player's
 * hair and shows the explosion. Boolean phases then show a line of text, slide jujuInteractble
 * into place and show its reply. Each step waits for InteractionTextController to finish writing.
 * Finally the clickable events and instructions are restored and the component disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayAnimationUnlockable : UnlockableBehaviour {

	public string animationToPlay = "Idle";
	public float timePlayingAnimation = 2f;
	public float currentTimePlayingAnimation = 0f;
	public bool reachedSocket = false;
	public Transform socketFinalPos;
	public bool phase1 = false;
	private bool phase2 = false, phase3 = false, phase4 = false;
	private bool started = false;
	public float timeToReachPos = 3f;
	public bool reachedPos = false;
	public GameObject jujuInteractble;
	public Transform jujuInteractbleInitialPos, jujuInteractbleFinalPos;
	public float currentTime = 0;
	public int currentDialogue = 0;
	public List<string> finalDialogues;
	public List<tk2dSpriteAnimator> talkers;
	public tk2dSpriteAnimator chapinhaExplosion;

	/// <summary>
	/// Clickable dialogue stays off until phase4 finishes.
	/// </summary>
	private void Start(){
		GetComponentInChildren<SpeakingClikableEvents>().enabled = false;
		PlayerPrefs.SetString("gaby_suit", "BadHair");
		if(InstructionsManager.instance != null){
			InstructionsManager.instance.DisableAll();
		}
	}

	private void Update(){
		// Reapplied every frame so nothing else can re-enable input mid-scene.
		PlayerBehaviour.instance.inputEnabled = false;
		if(!started){
			started = true;
			PlayerBehaviour.instance.InsertDestination (socketFinalPos.transform.position, socketFinalPos.gameObject);
		}
		if(!reachedSocket){
			// No remaining destination is taken as arrival at the socket.
			if(PlayerBehaviour.instance.hasDestination == false){
				reachedSocket = true;
				PlayerBehaviour.instance.LookToDirection(Vector3.left);
				PlayerBehaviour.instance.anim.Play(animationToPlay);
			}
		} else {
			if(phase1){
				currentTimePlayingAnimation += Time.deltaTime;
				// Clearing starts at a fixed 2 s regardless of timePlayingAnimation, and repeats
				// every frame after.
				if(currentTimePlayingAnimation >= 2f){
					InteractionTextController.instance.Clear();
				}
				if(currentTimePlayingAnimation >= timePlayingAnimation){
					phase1 = false;
					phase2 = true;
					currentTimePlayingAnimation = timePlayingAnimation;
					PlayerBehaviour.instance.ChangeToBadHair();
					chapinhaExplosion.GetComponent<Renderer>().enabled = true;
					chapinhaExplosion.Play("ChapinhaExplosion");
				}
			}
		}
		if(phase2 && !InteractionTextController.instance.isWritingString){
			InteractionTextController.instance.DisplayText("NOSSA! Meu cabelo!!! Hummm, esqueci que aqui as tomadas são 220v.", null);
			phase2 = false;
			phase3 = true;
			jujuInteractble.SetActive(true);
		}
		if(phase3){
			if (reachedPos == false){
				if(currentTime < timeToReachPos){
					currentTime += Time.deltaTime;
				} else {
					currentTime = timeToReachPos;
					reachedPos = true;
					jujuInteractble.GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle");
				}

				// Fraction currentTime/timeToReachPos gives the lerp position, e.g. 1.5 of 3 s is
				// halfway; clamping currentTime lands it exactly on the final position.
				jujuInteractble.transform.position = Vector3.Lerp(jujuInteractbleInitialPos.position, jujuInteractbleFinalPos.position, currentTime/timeToReachPos);
			} else if (!InteractionTextController.instance.isWritingString) {
				PlayerBehaviour.instance.LookToward(jujuInteractble);
				InteractionTextController.instance.DisplayText("O que houve? Que estouro foi esse?", jujuInteractble.GetComponentInChildren<tk2dSpriteAnimator>());
				phase3 = false;
				phase4 = true;
			}
		}

		// Also hides the explosion before it is first played.
		if(!chapinhaExplosion.Playing){
			chapinhaExplosion.GetComponent<Renderer>().enabled = false;
		}

		if(phase4 && !InteractionTextController.instance.isWritingString){
			this.enabled = false;
			GetComponentInChildren<SpeakingClikableEvents>().enabled = true;
			phase4 = false;
			if(InstructionsManager.instance != null){
				InstructionsManager.instance.EnableAll();
			}
		}
	}

}
