/*
 * Walks the player along waypoint lists between a central MAINPOINT and four map places, then
 * loads the reached place's scene. SetPath chooses the route: leaving a place walks that place's
 * list backwards to index 0, which counts as MAINPOINT, then forwards along the destination's
 * list, while PEN and LAKE link directly from index 1. Update steers toward the current waypoint,
 * advancing within 0.5 units, and at the last one records arrival, idles and loads the level. The
 * requested place is saved to PlayerPrefs, so Start can put the player at that place's final
 * waypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWaypointBehaviour : MonoBehaviour {
	
	/// <summary>
	/// MAINPOINT is where each reverse leg ends; it has no scene.
	/// </summary>
	public enum Places{
		STABLE,
		HOUSE,
		PEN,
		LAKE,
		MAINPOINT
	}
	
	public static PlayerWaypointBehaviour instance;
		
	//WAYPOINTS TO SET
	public List<Transform> penWayPoints;
	public List<Transform> stableWayPoints;
	public List<Transform> houseWaypoints;
	public List<Transform> LakeWaypoints;

	//THIS TWO MUST SET
	public List<Transform> reverseMovementWayPoint;	
	/// <summary>
	/// List walked forward toward moveTo.
	/// </summary>
	public List<Transform> currentUsedWaypoints;
	
	public bool isMoving;
	public bool reverseMovement;
	public int currentWayPoint;
	public int currentReverseWayPoint;
	
	public Places currentIn;
	public Places moveTo;
	
	public float speed = 0.0f;
	float initialSpeed;
	
	public tk2dSpriteAnimator anim;
	
	public bool startFromLastLocation = true;

	public float maxPlayerY;
	public float yFactor;
	public float scaleFactor = 0.5f;	
	/// <summary>
	/// Fixed bottom of the depth scale; Awake measures yFactor from it.
	/// </summary>
	private float initialY = -92.68572f;
	
	public string currentOutifit;
	
	//SwitchToLevelPrefs
	public string reachPointHouseLevel = "StaticAdventureHouse";
	public string reachPointPenLevel = "StaticAdventurePen";
	public string reachPointStableLevel = "StaticAdventureStable";
	public string reachPointLakeLevel = "StaticAdventureLake";
	
	#region behaviours
	void Awake(){
		instance = this;
		yFactor = maxPlayerY - initialY;
		// Base speed kept so Update can rescale speed from it each frame.
		initialSpeed = speed;
	}
	
	
	void Start(){
		if(startFromLastLocation && PlayerPrefs.HasKey("LastPlaceVisited")){
			// Enum.Parse throws when the saved string is not a Places name; MAINPOINT matches no
			// case and leaves the position unchanged.
			currentIn = (Places)System.Enum.Parse(typeof(Places),PlayerPrefs.GetString("LastPlaceVisited"));
			
			switch(currentIn){
				case Places.HOUSE:
					// A place's last waypoint is where arrival ended, so the player reappears
					// there.
					transform.position = houseWaypoints[houseWaypoints.Count-1].position;
				break;
				
				case Places.PEN:
					transform.position = penWayPoints[penWayPoints.Count-1].position;
				break;					
				
				case Places.STABLE:
					transform.position = stableWayPoints[stableWayPoints.Count-1].position;
				break;
				
				case Places.LAKE:
					transform.position = LakeWaypoints[LakeWaypoints.Count-1].position;
				break;
			}
		}
		
		// No place is asked for yet: MAINPOINT is never asked for, so the first request is not
		// taken for a repeat.
		moveTo = Places.MAINPOINT;
		
		currentOutifit = PlayerPrefs.GetString("gaby_suit");
		anim.Play("Idle"+currentOutifit);
	}

	void Update(){
		if(isMoving ){			
			Vector3 dir = Vector3.zero;
			
			if(reverseMovement){
				dir = reverseMovementWayPoint[currentReverseWayPoint].position - transform.position;
			}else{
				dir = currentUsedWaypoints[currentWayPoint].position - transform.position;
			}
			
			dir.Normalize();
			
			// An x of exactly 0 faces left.
			if(dir.x > 0.0f){		
				anim.GetComponent<tk2dSprite>().FlipX = false;
			}else{		
				anim.GetComponent<tk2dSprite>().FlipX = true;
			}
			
				//handles animation
			if(dir.y > 0.5f){
				// Without an outfit, mostly upward motion uses the back-view clip and mostly
				// downward motion, dir.y -0.5 or less, the front view.
				if(currentOutifit == string.Empty)
					anim.Play("WalkingBackView");
				else
					anim.Play("Walking"+currentOutifit);
			}else if(dir.y <= -0.5f){
				if(currentOutifit == string.Empty)
					anim.Play("WalkingFrontView");
				else
					anim.Play("Walking"+currentOutifit);
			}else{
				// Mostly sideways motion, and all motion with an outfit, uses Walking plus the
				// outfit.
				anim.Play("Walking"+currentOutifit);
			}
			
			transform.Translate( dir * speed * Time.deltaTime);
			
			// The reverse leg applies only while leaving a place for another; otherwise forward
			// waypoints are tracked.
			if(currentIn != Places.MAINPOINT && moveTo != currentIn && reverseMovement){
				if(Vector3.Distance(reverseMovementWayPoint[currentReverseWayPoint].position, transform.position) <= 0.5f){
					// Each reached reverse waypoint steps the index down; passing index 0 marks
					// MAINPOINT, and the forward leg continues from the currentWayPoint that
					// SetPath set to 0.
					if(currentReverseWayPoint > 0)
						currentReverseWayPoint--;
					else{
						currentIn = Places.MAINPOINT;
						reverseMovement = false;						
					}
				}
			}else{
				if(Vector3.Distance(currentUsedWaypoints[currentWayPoint].position, transform.position) <= 0.5f){
					if(currentWayPoint < currentUsedWaypoints.Count-1){
						currentWayPoint++;
					}else{
						// The last forward waypoint is the arrival: place recorded, walk stopped,
						// scene loaded.
						currentIn = moveTo;
						isMoving = false;
						anim.Play("Idle" + currentOutifit);
						
						LoadCurentPointLevel();
					}
				}
			}
		}	
		
		float scale = 1.0f - (transform.position.y - initialY) / yFactor;
		float factor = 1.0f - scaleFactor;
		scale = scaleFactor + (scale * factor);
		transform.localScale = new Vector3(scale, scale, 1);
		
		// Speed shrinks with scale, e.g. scale 0.75 gives 75% of initialSpeed, so the player slows
		// toward maxPlayerY.
		speed = initialSpeed * scale;
	}
		
	#endregion
	
	public void SetPath(Places PmoveTo){
		// A repeat of the current request returns early, so asking for the same place twice does
		// nothing.
		if(moveTo != PmoveTo)
			moveTo = PmoveTo;
		else
			return;
		
		if(moveTo != currentIn){
			//HANDLES SPECIFIC MOVEMEMTN FROM PEN TO LAKE OR FROM LAKE TO PEN
			if(currentIn == Places.PEN && moveTo == Places.LAKE){
				currentUsedWaypoints = LakeWaypoints;
				currentWayPoint = 1;
			}else if(currentIn == Places.LAKE && moveTo == Places.PEN){
				currentUsedWaypoints = penWayPoints;
				currentWayPoint = 1;
			}else{		
				if(currentIn != Places.MAINPOINT){
					switch (currentIn){
					case Places.HOUSE:
						reverseMovementWayPoint = houseWaypoints;
					break;
					
					case Places.PEN:
						reverseMovementWayPoint = penWayPoints;
					break;
					
					case Places.STABLE:
						reverseMovementWayPoint = stableWayPoints;
					break;
					
					case Places.LAKE:
						reverseMovementWayPoint = LakeWaypoints;
					break;
					}
				
				
					//IN CASE REVERSE MOVEMENT IS NOT ON ALREADY
					if(!reverseMovement){
						// A new reverse leg starts from currentWayPoint, or from the last index
						// when that is 0; e.g. after arriving at a four-point place it starts at
						// 3.
						if(currentWayPoint > 0){
							currentReverseWayPoint = currentWayPoint;
						}else{
							currentReverseWayPoint = reverseMovementWayPoint.Count-1;
						}
					}
					
					
					reverseMovement = true;
				}
				
				switch(moveTo){
					case Places.HOUSE:
						currentUsedWaypoints = houseWaypoints;
					break;
					
					case Places.PEN:
						currentUsedWaypoints = penWayPoints;
					break;
					
					case Places.STABLE:
						currentUsedWaypoints = stableWayPoints;
					break;
					
					case Places.LAKE:
						currentUsedWaypoints = LakeWaypoints;
					break;
				}
				
				//CHECK WHERE TO MOVE
				currentWayPoint = 0;
			}
			
			isMoving = true;
			
			PlayerPrefs.SetString("LastPlaceVisited", moveTo.ToString());
		}else{
			
			// The requested place is currentIn, so the player turns back into the place it was
			// leaving or had reached.
			switch(moveTo){
					case Places.HOUSE:
						currentUsedWaypoints = houseWaypoints;
					break;
					
					case Places.PEN:
						currentUsedWaypoints = penWayPoints;
					break;
					
					case Places.STABLE:
						currentUsedWaypoints = stableWayPoints;
					break;
					
					case Places.LAKE:
						currentUsedWaypoints = LakeWaypoints;
					break;
				}
			
			// Turning back on the reverse leg heads for the waypoint just passed, one past
			// currentReverseWayPoint.
			if(reverseMovement){
				currentWayPoint = currentReverseWayPoint;
			}
			reverseMovement = false;
			
			// Standing still heads straight for the last waypoint; while moving, the target moves
			// one waypoint further, capped at the last.
			if(!isMoving){
				currentWayPoint = currentUsedWaypoints.Count-1;
			}else if(isMoving && currentWayPoint < currentUsedWaypoints.Count-1){
					currentWayPoint++;	
				}
			
			
			// LastPlaceVisited is saved at request time, before arrival.
			PlayerPrefs.SetString("LastPlaceVisited", moveTo.ToString());
			
			isMoving = true;
		}
	}
	
	void LoadCurentPointLevel(){
		// MAINPOINT matches no case and loads nothing.
		switch(currentIn){
			case Places.HOUSE:
				SceneTransition.instance.LoadScene(reachPointHouseLevel);
			break;
			
			case Places.PEN:
				SceneTransition.instance.LoadScene(reachPointPenLevel);
			break;
			
			case Places.STABLE:		
				SceneTransition.instance.LoadScene(reachPointStableLevel);
			break;
			
			case Places.LAKE:
				SceneTransition.instance.LoadScene(reachPointLakeLevel);
			break;
		}
		// The script disables itself in every case, so Update stops moving the player.
		enabled = false;
	}
}
