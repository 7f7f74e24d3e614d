/*
 * Moves spawned characters around a closed loop of waypoints at even spacing. Start collects child
 * waypoints named WaypointA, WaypointB and so on, can replace each with three points for a rounded
 * corner, and links the points into a ring with distances. It then spawns the characters
 * totalPathLength / numberOfCharacters apart and links them into a ring too. FixedUpdate steers
 * each live character toward its target waypoint and scales its speed by the distance to its
 * neighbour, so the spacing evens out. Characters deactivated elsewhere are dropped from the ring,
 * and the spacing is recomputed.
 */
using UnityEngine;

public class WalkingObstacle : MonoBehaviour {

	public string animationName = "walk";
	public GameObject character;
	public directionType direction;
	
	public int numberOfCharacters = 1;
	public float walkSpeed = 5f;
	
	public bool createRoundedCorners = true;
	public float cornerRadius = 10f;
	
	public bool useAccurateDistanceManagement = true;
	
	public int[] levelAchievementIDs;
	public bool isChallengeObjective;
	public bool willLoseChallenge;
	
	public bool showWaypointMarkers;
	public bool makeKinematic;
	
	//these variables are for the corner rounding.  The user shouldn't set them.
	private float turnAngle = 55.0f;
		
	/// <summary>
	/// Desired spacing along the path between neighbouring characters; recomputed when a character
	/// drops out.
	/// </summary>
	private float characterGap;
	
	/// <summary>
	/// Waypoint transforms in letter order; the array grows by one element for each waypoint found.
	/// </summary>
	private Transform[] initialWPs = new Transform[0];
	/// <summary>
	/// Runtime path points linked in a ring: three per initial waypoint when corners are rounded,
	/// one otherwise.
	/// </summary>
	private Waypoint[] waypoints = new Waypoint[0];
	
	/// <summary>
	/// Length of the whole closed loop, including the segment from the last point back to the
	/// first.
	/// </summary>
	private float totalPathLength = 0;

	
	private WalkingCharacter[] characters;
	
	private bool walkInitialized = false;

	
	/// <summary>
	/// Scratch values reused for each character in FixedUpdate.
	/// </summary>
	private Vector2 characterTopDown;
	private Vector2 targetTopDown;
	private Vector3 lookAt;
	private Quaternion rot;
	private float nextDistance;
	
	private float spaceRatio;
	private float adjustedSpeed;
	
	private Waypoint wpToCheck;
	
	public enum directionType {Clockwise, CounterClockwise}
	
	// Use this for initialization
	void Start () {
		// Collection stops at the first missing letter, so WaypointA, WaypointB and WaypointD
		// yield only A and B.
		for(char letter = 'A'; letter <= 'Z'; letter++) {
		  Transform wayPoint = transform.FindChild("Waypoint"+letter.ToString().ToUpper());
		  
		  if(wayPoint != null){
		  
			  Transform[] tempWaypoints = new Transform[initialWPs.Length+1]; 
			  for(int i = 0; i < initialWPs.Length;i++){
			  	tempWaypoints[i] = initialWPs[i];
			  }
			  
			  tempWaypoints[tempWaypoints.Length-1] = wayPoint;
			  initialWPs = tempWaypoints;
			  
			  //remove the primitive
			  Transform cube = wayPoint.FindChild("Cube");
			  // Each waypoint's Cube child is removed so that it does not show at runtime.
			  if((bool)cube)Destroy(cube.gameObject);
			}else{
				break;
			}
		}
		// A scale other than 1 is reset to 1 with a warning.
		if(transform.localScale.x != 1 || transform.localScale.y != 1 || transform.localScale.z != 1){

			Debug.LogWarning("WALKING OBSTACLE NOT SET TO SCALE 1");
			transform.localScale = CW.NewV3(1);
		}
		
		// No character prefab, fewer than two waypoints or fewer than one character disables the
		// whole obstacle.
		if(character == null  || initialWPs.Length < 2 || numberOfCharacters < 1){
			Debug.Log("Error starting walking obstacle");
			gameObject.SetActive(false);
			return;	
		}
		
		
		// Speed, count and corner radius are clamped to 15, 50 and 50.
		if(walkSpeed > 15) {
			walkSpeed = 15;
			Debug.Log("Don't be an asshole.  Setting speed to 15");
		}
		
		if(numberOfCharacters > 50) {
			numberOfCharacters = 50;
			Debug.Log("Don't be an asshole.  Setting characters to 50");
		}
		
		if(cornerRadius > 50) {
			cornerRadius = 50;
			Debug.Log("Don't be an asshole.  Setting radius to 50");
		}
		if(createRoundedCorners && cornerRadius > 0){
			
			//create rounded corners
			
			for(int i = 0; i < initialWPs.Length; i++){
				
				// Each initial waypoint appends three points, so n waypoints become 3n.
				Waypoint[] roundedWPs = new Waypoint[waypoints.Length+3];
				
				for(int w = 0; w < waypoints.Length;w++){
					roundedWPs[w] = waypoints[w];
				}
				
				for(int w = waypoints.Length; w < roundedWPs.Length;w++){
					roundedWPs[w] = new Waypoint();
				}
				
				// Three temporary transforms start at the waypoint with its rotation, turned
				// around by 180 degrees.
				Transform[] bend = new Transform[3];
				
				for(int b = 0; b < bend.Length;b++){
					GameObject bendObj = new GameObject();
					bend[b] = bendObj.transform;
					
					bend[b].parent = initialWPs[i];
					bend[b].position = initialWPs[i].position;
					bend[b].rotation = initialWPs[i].rotation;
					bend[b].Rotate(new Vector3(0,180,0));
				}
								
				// The outer two are turned 55 degrees to either side, fanning the three directions
				// around the reversed facing.
				bend[0].Rotate(new Vector3(0,-turnAngle,0));
				bend[2].Rotate(new Vector3(0,turnAngle,0));
				
				
				for(int b = 0; b < bend.Length;b++){					
	
					// Moving each one cornerRadius along its own forward axis puts the three
					// points on a circle of that radius around the waypoint. Only the world
					// position is kept before the helper is destroyed, so the shape depends on how
					// each waypoint is rotated.
					bend[b].Translate(new Vector3(0,0,cornerRadius));
					
					roundedWPs[waypoints.Length+b].position = bend[b].position;
	
					Destroy(bend[b].gameObject);
				}
	
				waypoints = roundedWPs;
			}
		}
		else{
			waypoints = new Waypoint[initialWPs.Length];
			for(int i = 0; i < initialWPs.Length;i++){
				waypoints[i] = new Waypoint();
				waypoints[i].position = initialWPs[i].position;
			}
		}
		
		//assign next and prev waypoints
		for(int i = 1; i < waypoints.Length;i++){
			// Together with the next loop and the two lines that join the ends, every point gets
			// prevWP and nextWP, with the last and first points closing the ring.
			waypoints[i].prevWP = waypoints[i-1];
		}
		for(int i = waypoints.Length-2; i >= 0;i--){
			waypoints[i].nextWP = waypoints[i+1];
		}
		//because the above only fills in half of the prev and next we have to link the two
		waypoints[0].prevWP = waypoints[waypoints.Length-1];
		waypoints[waypoints.Length-1].nextWP = waypoints[0];


		for(int j = 0; j < waypoints.Length; j++){
			Waypoint wp = waypoints[j];
			wp.index = j;
			wp.nextDist = Vector3.Distance(wp.position, wp.nextWP.position);
			wp.prevDist = Vector3.Distance( wp.position, wp.prevWP.position);
			totalPathLength += wp.nextDist;
		}
		// Example: segments of 50, 40 and 30 give totalPathLength 120, so 4 characters get
		// characterGap 30.
		characterGap = totalPathLength / numberOfCharacters;
		
		
		// create place holder for all of the real waypoints

		if(showWaypointMarkers){
			for(int j = 0; j < waypoints.Length; j++){
				Instantiate(Resources.Load("Testing/Marker"),waypoints[j].position, new Quaternion(0,0,0,0));
			}
		}
		
		//create place holders for all of the real characters (will be placed later);
		characters = new WalkingCharacter[numberOfCharacters];
		
		// Character j is placed j * characterGap along the path, measured from the first point.
		for(int j = 0; j < numberOfCharacters; j++){
			characters[j] = new WalkingCharacter();
			Vector3 position = new Vector3(0,0,0);
			
			
			float targetCharGap = j*characterGap;
			float currentLength = 0;
			
			//find corresponding path place
			for(int k = 0; k < waypoints.Length; k++){
			
				float currentdist = waypoints[k].nextDist;
				// Segment lengths are summed until one contains the target distance. With segments
				// 50, 40 and 30 and a target of 60, the first segment ends at 50 and the second
				// reaches 90, so the character sits at (60 - 50) / 40 = 0.25 of the second segment
				// and heads to its end.
				if(currentLength + currentdist > targetCharGap){
					//we've found our place
					//store current path indicies for character to use
					characters[j].prevWP = waypoints[k];
					characters[j].targetWP = waypoints[k].nextWP;
	
					
					float lerpValue = (targetCharGap-currentLength)/currentdist;
					position = Vector3.Lerp(waypoints[k].position,waypoints[k].nextWP.position, lerpValue);
					break;
				}else{
					currentLength += currentdist;
				}
			}
			
			//place the character
			characters[j].character = Instantiate(character, position, new Quaternion(0,0,0,0)) as GameObject;
			characters[j].transform = characters[j].character.transform;
			// Faces the character toward its first target before parenting it under the obstacle.
			characters[j].transform.LookAt(characters[j].targetWP.position);
			characters[j].transform.parent = transform;
			
			
			// The Character component takes the challenge and achievement settings from this
			// obstacle.
			characters[j].controller = characters[j].character.GetComponent<Character>();
			characters[j].controller.willLoseChallenge = willLoseChallenge;
			characters[j].controller.levelAchievementIDs = levelAchievementIDs;
			characters[j].controller.isChallengeObjective = isChallengeObjective;
			//remove attack charge
			Component charge = characters[j].character.GetComponent("CharacterCharge");
			// Any CharacterCharge component is destroyed.
			if((bool)charge){
				Destroy(charge);
			}
			
			// Kinematic characters lose their Character component, along with the settings just
			// copied to it.
			if(makeKinematic){
				characters[j].character.rigidbody.isKinematic = true;
				Destroy(characters[j].controller);
			}
			
			//play walk animation
			Animation anim = characters[j].character.GetComponent<Animation>();
			if((bool)anim){
				anim.Play(animationName);
			}
		}
		
		
		// Characters are linked in a ring like the waypoints; nextC is the character placed one
		// gap further along the path.
		for(int j = 1; j < characters.Length; j++){
			characters[j].prevC = characters[j-1];
		}
		for(int j = characters.Length-2; j >= 0; j--){
			characters[j].nextC = characters[j+1];
		}
		characters[0].prevC = characters[characters.Length-1];
		characters[characters.Length-1].nextC = characters[0];
		
		// CounterClockwise calls reverse on every waypoint and character, then aims each character
		// at its targetWP again.
		if(direction == directionType.CounterClockwise){
			foreach(Waypoint wp in waypoints){
				wp.reverse();
			}
			
			foreach(WalkingCharacter character in characters){
				character.reverse();
				character.transform.LookAt(character.targetWP.position);
			}
		}
		

		walkInitialized = true;
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so turning and movement
	/// advance once per physics step.
	/// </summary>
	void FixedUpdate () {
		if(walkInitialized){
				foreach(WalkingCharacter character in characters){
					
					// A deactivated character is handled only once: it is marked dead, removed
					// from the ring and the gap widens; when none remain, updates stop.
					if(!character.character.activeInHierarchy){
						if(character.alive){

							character.alive = false;
							
							// Example: with totalPathLength 120 and 4 characters, losing one
							// changes characterGap from 30 to 40.
							numberOfCharacters--;
							if(numberOfCharacters > 0){
								characterGap = totalPathLength / numberOfCharacters;	
								
								character.prevC.nextC = character.nextC;
								character.nextC.prevC = character.prevC;
							}else{
								walkInitialized = false;
							}
						}
						continue;
					}
					
					
					characterTopDown = new Vector2(character.transform.position.x, character.transform.position.z);
					targetTopDown = new Vector2(character.targetWP.position.x,character.targetWP.position.z);
					
					Vector2 diff = targetTopDown-characterTopDown;
					// Within 2 units horizontally (squared distance 4), the character switches to
					// the next waypoint; height is ignored here and in the rotation below.
					if(diff.SqrMagnitude() < 4){
					
						character.prevWP = character.targetWP;
						character.targetWP = character.targetWP.nextWP;	
					}
					
					//rotation
					lookAt = character.targetWP.position - character.transform.position;
					lookAt.y = 0;
					rot = Quaternion.LookRotation(lookAt);
					
					// The turn eases toward the target by three times the step time instead of
					// snapping.
					character.transform.rotation = Quaternion.Slerp(character.transform.rotation,rot, Time.deltaTime*3);
					
					if(numberOfCharacters > 1){
						
						if(useAccurateDistanceManagement){
							// When both characters head for the same waypoint, the straight
							// distance is used. Otherwise the distance is measured along the path:
							// to this character's target, then whole segments up to nextC's
							// previous waypoint, then from there to nextC.
							if(character.targetWP.index == character.nextC.targetWP.index){
								nextDistance = Vector3.Distance(character.transform.position, character.nextC.transform.position);
							}else{	
								nextDistance = Vector3.Distance(character.transform.position, character.targetWP.position);
					
								wpToCheck = character.targetWP;
								// The walk ends because the waypoints form a ring that contains
								// nextC.prevWP.
								while(true){
									if(wpToCheck.index == character.nextC.prevWP.index) break;
									nextDistance += wpToCheck.nextDist;
									
									wpToCheck = wpToCheck.nextWP;
								}
								nextDistance += Vector3.Distance(character.nextC.transform.position, wpToCheck.position);
							}
							// Example: characterGap 30 and a path distance of 45 give 1.5, so
							// walkSpeed 5 becomes 7.5; a distance of 15 halves the speed, and
							// anything past 48 is capped at 1.6, giving 8.
							spaceRatio = nextDistance/characterGap;
						}else{
							// The approximate mode compares the squared distances to nextC and
							// prevC, so equal distances give 1.
							spaceRatio = (character.transform.position - character.nextC.transform.position).sqrMagnitude / (character.transform.position - character.prevC.transform.position).sqrMagnitude;
						}
						
	
						if(spaceRatio > 1.6f) spaceRatio = 1.6f;
						
						adjustedSpeed = walkSpeed * spaceRatio;
					}else{
						// A lone character keeps walkSpeed.
						adjustedSpeed = walkSpeed;
					}
					
					
					//movement
					
					character.transform.Translate(0,0,adjustedSpeed*Time.deltaTime);
				}
				
				
				
			}
	}
}
