using UnityEngine;

/// <summary>
/// The diver. A click on the "StartJump" collider while the game runs makes it jump; at the top of
/// the jump it dives, the pose to copy is shown, and reaching waterY ends the jump (state END), which
/// LakeJumpManager scores.
/// </summary>
public class Diver : MonoBehaviour {

	public static Diver instance;

	public ControlState controlState;
	public tk2dSpriteAnimator animator;

	public float jumpSpeed = 300f;
	public float gravity = 400f;
	public float waterY = -300f;

	private float verticalSpeed;

	void Awake () {
		instance = this;
	}

	void Update () {
		if(controlState == ControlState.IDLE){
			GameObject startJump = GameObject.Find("StartJump");
			RaycastHit hit;
			if(LakeJumpManager.instance.state == MinigameStates.RUNNING && Input.GetMouseButtonUp(0) && startJump &&
				startJump.GetComponent<Collider>().enabled && startJump.GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)){
				startJump.GetComponent<Collider>().enabled = false;
				controlState = ControlState.JUMPING;
				verticalSpeed = jumpSpeed;
				animator.Play("Jump");
			}
			return;
		}

		verticalSpeed -= gravity * Time.deltaTime;
		transform.position += Vector3.up * verticalSpeed * Time.deltaTime;

		if(controlState == ControlState.JUMPING && verticalSpeed <= 0){
			controlState = ControlState.DIVING;
			animator.Play("Dive");
			LakeJumpManager.instance.ShowDivingPoses();
			CameraSmoothFolowWithZoom.instance.zoomIn = true;
		} else if(controlState == ControlState.DIVING && transform.position.y <= waterY){
			controlState = ControlState.IDLE;
			LakeJumpManager.instance.state = MinigameStates.END;
		}
	}
}
