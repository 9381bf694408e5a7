/*
 * Drives the point-and-click player: holding the left mouse button raycasts into the scene and
 * sets a destination unless the hit is on the InteractbleObject layer, and Update walks there,
 * stopping on arrival, at the x bounds or at an obstacle ahead. ObstacleBehaviour triggers fill
 * obstaclesColliding; only while that list is non-empty is a ray cast ahead before each step.
 * Every clip name is a base name plus currentOutifit, read from the gaby_suit PlayerPrefs key. The
 * sprite is scaled by height to fake depth, and a lamp light can be faded up once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBehaviour : MonoBehaviour {
	public float speed = 15.0f;

	public LayerMask layerMask;
	public LayerMask obstacleLayerMask;
	public float scaleFactor = 0.5f;
	
	/// <summary>
	/// Length of the look-ahead ray cast while touching an obstacle.
	/// </summary>
	private float raycastSize = 50.0f;
	public Vector3 pointToMove;
	public bool hasDestination;
	public bool flipped;
	public Transform minBound;
	public Transform maxBound;
	public float maxPlayerY;
	public float yFactor;
	public bool forceInitialY;
	public float initialY;
	public bool inputEnabled = true;
	
	public tk2dSpriteAnimator anim;
	public bool obstacleBlock;
	public bool rescaleByY = true;
	
	//HANDLES ITEM PLAYER USAGE
	public GameObject selfItemUsage;
	
	//OBSTACLES
	public List<Collider> obstaclesColliding;
	
	//LIGHT LAMP BEHAVIOUR
	public static PlayerBehaviour instance;
	public GameObject headingTowards; 	
	public string currentOutifit;
	
	public Light lampLight;
	public bool lightLamp = false;
	private float lightLampSpeed = 0.5f;
	private float currentLampIntensity;
	private bool lampIsLit;
	
	public GameObject thisPlayer;
	
	#region behaviours
	/// <summary>
	/// Registers the static instance and unparents selfItemUsage, which Update then moves to the
	/// player by position.
	/// </summary>
	void Awake(){
		instance = this;
		selfItemUsage.transform.parent = null;
		if(!forceInitialY){
			// yFactor is the height span of the depth scale, e.g. maxPlayerY 40 and a start y of
			// -60 give 100.
			yFactor = maxPlayerY - transform.position.y;
			initialY = transform.position.y;
		}else{
			yFactor = maxPlayerY - initialY;
		}
		
		// An outfit set in the inspector wins; otherwise the saved suit is used, and an empty one
		// gives plain clip names such as Idle.
		if(currentOutifit != string.Empty){
			anim.Play("Idle"+currentOutifit);	
		}else{
			currentOutifit = PlayerPrefs.GetString("gaby_suit");
			anim.Play("Idle"+currentOutifit);
		}
	}
	
	void Start(){
		anim.Play("Idle"+currentOutifit);
	}
	
	public void AnimThis(string animationToPlay){
		// When the outfit-specific clip cannot be played, the plain clip name is played instead.
		if(!anim.TryPlay(animationToPlay+currentOutifit))
			anim.Play(animationToPlay);
	}
	
	/// <summary>
	/// Saves the suit and reloads the current scene; Awake reads GreenDress back only when no
	/// inspector outfit is set.
	/// </summary>
	public void ChangeToDress(){
		PlayerPrefs.SetString("gaby_suit","GreenDress");
		SceneTransition.instance.LoadScene(Application.loadedLevelName);
	}
	
	public void ChangeToBadHair(){
		currentOutifit = "BadHair";
		PlayerPrefs.SetString("gaby_suit",currentOutifit);
		anim.Play("Idle"+currentOutifit);
	}
	
	public void ChangeToDressGoodHair(){
		currentOutifit = "GreenDressGoodHair";
		PlayerPrefs.SetString("gaby_suit",currentOutifit);
		anim.Play("Idle"+currentOutifit);
	}
	
	public void StopMovement(){
		hasDestination = false;
		pointToMove = Vector3.zero;
		
		// The clip name needs at least four characters for Substring; Pick clips are left running,
		// and a playing Talking clip is not cut off.
		if(anim.CurrentClip.name.Substring(0,4) != "Pick"){
		if(!anim.Playing || !anim.CurrentClip.name.Contains(  "Talking")){
			anim.Play("Idle" + currentOutifit);
		}
		}
	}
	
	/// <summary>
	/// Sets the destination toward an interactable object; headingTowards keeps it, while a click
	/// on the ground clears it.
	/// </summary>
	public void InsertDestination(Vector3 newDestination, GameObject interactbleObj){
		pointToMove = newDestination;
		hasDestination = true;
		
		headingTowards = interactbleObj;
	}
		
	void Update(){		
		//handle item self usage
		selfItemUsage.transform.position = transform.position;
		
		//if player is entering scene block input just to be safe...
		if(Application.loadedLevelName != "MainMenu")
			if(SceneTransition.instance.startEffect || SceneTransition.instance.closeEffect)
				inputEnabled = false;
		
		// Any listed obstacle turns on the look-ahead check below.
		if(obstaclesColliding.Count == 0){
			obstacleBlock = false;
		}else{
			obstacleBlock = true;
		}
		
		if(Input.GetKey(KeyCode.Mouse0) && inputEnabled){
			RaycastHit mouseHit;
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Holding the button retargets every frame; hits on the InteractbleObject layer are
			// ignored here.
			if(Physics.Raycast(mouseRay, out mouseHit, Mathf.Infinity, layerMask)){
				if(LayerMask.LayerToName(mouseHit.collider.gameObject.layer) != "InteractbleObject"){				
					// The Vector2 cast drops z, so ground targets lie at z 0.
					pointToMove = (Vector2)mouseHit.point;
					hasDestination = true;
					headingTowards = null;
				}
			}
		}
		
		if(hasDestination){
			// Direction uses x and y only, so a z difference never changes walking speed.
			Vector3 dir = (Vector2)pointToMove - (Vector2)transform.position;
			dir.Normalize();
			
			if(!obstacleBlock){
				HandleAnimation(dir);
			}else{
					// While touching an obstacle, a ray from the collider centre along dir
					// decides: a clear path keeps walking, a hit idles and drops the destination.
					Ray ray = new Ray((Vector2)GetComponent<Collider>().bounds.center,(Vector2)dir);
					if(!Physics.Raycast(ray, raycastSize , obstacleLayerMask)){
						Debug.DrawLine(transform.position,transform.position + dir * 20, Color.green, 2.0f);
						HandleAnimation(dir);
					}else{
						Debug.DrawLine(transform.position,transform.position + dir * 20, Color.red, 2.0f);
						dir = Vector3.zero;
						anim.Play("Idle"+currentOutifit);
						hasDestination = false;
					}
			}
				
			if(hasDestination){
				// Within 2 units counts as arrived; this distance includes z, unlike dir.
				if(Vector3.Distance(transform.position, pointToMove) > 2.0f){
					transform.Translate( dir * speed * Time.deltaTime);
					
					// Passing an x bound clamps the player to it and ends the walk.
					if(transform.position.x > maxBound.position.x){
						transform.position = new Vector3(maxBound.position.x, transform.position.y, transform.position.z);
						hasDestination = false;
					}else if(transform.position.x < minBound.position.x){
						transform.position = new Vector3(minBound.position.x, transform.position.y, transform.position.z);
						hasDestination = false;	
					}				
				}else{
					anim.Play("Idle"+currentOutifit);
					
					hasDestination = false;
				}
			}
		}else{
			// Without a destination, a leftover walking clip is replaced by idle.
			if(anim.CurrentClip.name.Contains("Walking"+currentOutifit)){
				anim.Play("Idle"+currentOutifit);
			}
		}
				
		
		if(rescaleByY){
			// Raw scale is 1 at initialY and 0 at maxPlayerY, then remapped to scaleFactor..1;
			// with scaleFactor 0.5, halfway up gives 0.5 + 0.5 × 0.5 = 0.75, and positions below
			// initialY scale above 1.
			float scale = 1.0f - (transform.position.y - initialY) / yFactor;
			float factor = 1.0f - scaleFactor;
			scale = scaleFactor + (scale * factor);
			transform.localScale = new Vector3(scale, scale, 1);		
		}
		
		// Intensity rises 0.5 per second and reaches 1 after two seconds, when lampIsLit stops
		// further change; it pauses while input is disabled.
		if(!lampIsLit && lightLamp && inputEnabled){
		currentLampIntensity += Time.deltaTime * lightLampSpeed;
			if(currentLampIntensity >= 1.0f){
				currentLampIntensity = 1.0f;
				lampIsLit = true;
			}
		lampLight.intensity = currentLampIntensity;
		}
		
		// In the main menu thisPlayer is forced to a 0.2 scale every frame.
		if(Application.loadedLevelName == "MainMenu"){
			thisPlayer.GetComponent<Transform>().localScale = new Vector2(.2f,.2f);
			
		}
	}
	
	public void EnableMovement(){
		inputEnabled = true;
	}
	
	
	public void HandleAnimation(Vector3 direction){		
		// An x of exactly 0 leaves clip and facing unchanged, so purely vertical moves keep the
		// previous animation.
		if(direction.x > 0.0f){		
			anim.Play("Walking"+currentOutifit);
			anim.GetComponent<tk2dSprite>().FlipX = false;
		}else if(direction.x < 0.0f){	
			anim.Play("Walking"+currentOutifit);
			anim.GetComponent<tk2dSprite>().FlipX = true;
		}				
	}
	
	public void LookToward(GameObject target){
		if((target.transform.position - transform.position).x > 0){
			anim.GetComponent<tk2dSprite>().FlipX = false;
		}else{
			anim.GetComponent<tk2dSprite>().FlipX = true;
		}
	}
	
	public void LookToDirection(Vector3 dir){
		// Only an x of exactly 1 faces right; any other value, such as 0.5, faces left.
		if(dir.x == 1.0f){
			anim.GetComponent<tk2dSprite>().FlipX = false;
		}else{
			anim.GetComponent<tk2dSprite>().FlipX = true;
		}
	}
	
	internal void PlayTalk()
	{
		// Talks at once unless a Pick clip is still playing, in which case talking starts after
		// one second.
		if(!anim.CurrentClip.name.Contains("Pick") || !anim.Playing)	
			anim.Play("Talking" + currentOutifit);
		else
			StartCoroutine("WaitAndTalk");
	}
	
	IEnumerator WaitAndTalk(){
		yield return new WaitForSeconds(1f);
		anim.Play("Talking" + currentOutifit);
	}
	
	internal void StopTalking()
	{
		// Only a playing Talking clip is swapped for idle.
		if(anim.Playing && anim.CurrentClip.name.Contains(  "Talking"))
			anim.Play("Idle" + currentOutifit);
	}
	
	internal void LightLamp()
	{
		lightLamp = true;
	}
	
	public void LoadMusicMinigame(){
		SceneTransition.instance.LoadScene("Game5.2.Final");
	}
	
	public void Pick(bool up){
		if(up)
			anim.Play("PickUp"+currentOutifit);
		else
			anim.Play("PickDown"+currentOutifit);
		
	}
	
	#endregion

	/// <summary>
	/// Faces the sprite toward world x coordinate targetX.
	/// </summary>
	internal void LookTowardDirection(float targetX)
	{
		// Equal x faces right.
		if(transform.position.x > targetX)
			anim.GetComponent<tk2dSprite>().FlipX = true;	
		else
			anim.GetComponent<tk2dSprite>().FlipX = false;	
	}
}
