/*
 * Runs a short scripted scene. Start saves the new outfit in PlayerPrefs, shows a line of dialogue
 * and hides the instructions. Update then walks the player to jujuPos, plays the hair-fixing
 * animations on arrival, and after timePlayingAnimation seconds changes the player's look, hides
 * the effect and shows the closing dialogue. The script disables itself at that point, so the
 * sequence plays once.
 */
using UnityEngine;
using UnityToolbag;

public class FixHairUnlockable : UnlockableBehaviour {

	public string animationToPlay = "FixHair";
	public float timePlayingAnimation = 2f;

	public float currentTimePlayingAnimation;

	public bool reachedJuju;

	public Transform jujuPos;

	bool started;

	public tk2dSpriteAnimator jujuAnim;

	public tk2dSpriteAnimator vushAnimation;

	void Start () {
		PlayerPrefs.SetString("gaby_suit", "GreenDressGoodHair");

		InteractionTextController.instance.DisplayText("Boa, Gaby! Agora já posso fazer as trancinhas em você.", jujuAnim);
		
		if (InstructionsManager.instance)
		{
			InstructionsManager.instance.DisableAll();
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Set again on every frame, not once, so player input stays off for the whole sequence.
		PlayerBehaviour.instance.inputEnabled = false;

		// The destination is queued on the first frame only; queuing it every frame would keep
		// restarting the walk.
		if (!started) {
			started = true;
			PlayerBehaviour.instance.InsertDestination(jujuPos.transform.position, jujuPos.gameObject);
		}

		if(!reachedJuju) {
			
			// The player is taken to have reached jujuPos once hasDestination turns false, and the
			// animation phase starts on that same frame.
			if (!PlayerBehaviour.instance.hasDestination) {
				reachedJuju = true;

				PlayerBehaviour.instance.LookToDirection(Vector3.left);
	
				jujuAnim.Play(animationToPlay);
				vushAnimation.GetComponent<Renderer>().enabled = true;
				vushAnimation.Play("ChapinhaFix");
			
			}
		}else {
			currentTimePlayingAnimation += Time.deltaTime;

			if (currentTimePlayingAnimation >= timePlayingAnimation) {
				// Clamped so the public timer ends exactly at its limit, for example 2 with the
				// default value.
				currentTimePlayingAnimation = timePlayingAnimation;
	
				PlayerBehaviour.instance.ChangeToDressGoodHair();

				jujuAnim.Play ("Idle");
				vushAnimation.Stop();
				vushAnimation.GetComponent<Renderer>().enabled = false;
				this.enabled = false;
	
				if (InstructionsManager.instance)
				{
					InstructionsManager.instance.EnableAll();
				}

				InteractionTextController.instance.DisplayTextAndUnlockPlayer("Perfeito! Como se nada tivesse acontecido. Ah, Vovó pediu para você trazer aquele violão que você guardou. Vamos para a sala?", jujuAnim);
	
			}
		}
	}

}
