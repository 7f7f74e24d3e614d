/*
 * Drag-and-throw control for the ball in Challenge mode. Awake builds a helper assembly with two
 * child trackers and caches the camera. Start either removes this component outside Challenge mode
 * or spawns a throw plane and parents the kinematic ball under the assembly. Once SetActiveControl
 * has been called, Update turns pointer input into a camera ray, and Move places the ball where
 * that ray meets the throw plane; FixedUpdate also records per-step displacement. On release,
 * ThrowBoulder derives a velocity and makes the rigidbody dynamic, and CheckEnd, OnTriggerExit and
 * EndGame then end the challenge.
 */
using UnityEngine;

public class BallControlChallenge : MonoBehaviour
{
	private bool isActive;
	private bool gameOver;
	private bool ballThrown;
	private bool trackingTouch;
	private int killGameCount;

	//System Controllers
	private GameObject cameraObject;
	private Camera gameCamera;
	private CameraController cameraController;
	private Transform cameraTransform;
	private Transform thisTransform;

	//Gameplay Constraints
	private float heroDistance;
	private float maxDistance;
	/// <summary>
	/// Squared limit on how far from the camera a plane hit may be; Awake derives maxDistance = 50
	/// from it.
	/// </summary>
	private float maxDistanceSqr = 2500;
	private GameObject throwPlaneObj;
	private BoxCollider throwPlane;
	private float rayDepth = 1000;
	private Ray touchRay;
	private RaycastHit rayIntersection;

	//Touch Variables
	private Touch touch;
	private Vector3 prevPosition;
	private Transform touchTrackerAssembly;
	private Transform touchTracker;
	private Transform moveTracker;
	/// <summary>
	/// Scales the touch position in TertiaryMove; the zero y keeps the aim point level with the
	/// assembly.
	/// </summary>
	private Vector3 touchTrackFactor = new Vector3(170, 0, 120);
	private bool isDesktop;
	/// <summary>
	/// Five-step history of sampled velocities, oldest at index 0 and newest at the end, filled by
	/// ShiftVelocities.
	/// </summary>
	private Vector3[] velocityList = new Vector3[5];
	private float speedAdjust = 15; //used to calibrate the physics.

	private float touchStartTime;
	private Vector2 touchStartPosition;
	private float touchEndTime;
	private Vector2 touchEndPosition;

	//Ouya
	private Vector3 originalPosition;
	private float analogDepth = 10;
	private float moveX;
	private float moveY;
	private float lastAnalogInterest;
	private float highMove;
	private float highMoveX;
	private float highMoveY;
	private float highWatermark;

	//Physics
	private Vector3 averageVelocity = Vector3.zero;

	void Awake()
	{
		// sqrt(2500) = 50, so SecondaryMove and TertiaryMove place the ball 0.9 * 50 = 45 units
		// from the throw origin.
		maxDistance = Mathf.Sqrt(maxDistanceSqr);
		touchTracker = new GameObject().transform;
		touchTracker.name = "TouchTracker";
		moveTracker = new GameObject().transform;
		moveTracker.name = "MoveTracker";
		touchTrackerAssembly = new GameObject().transform;
		touchTrackerAssembly.name = "TouchTrackerAssembly";

		// Both trackers are children, so setting their localPosition to zero puts them at the
		// assembly origin, which Start aligns with the ball's starting pose.
		touchTracker.parent = touchTrackerAssembly;
		moveTracker.parent = touchTrackerAssembly;

		gameCamera = Camera.mainCamera;
		cameraObject = gameCamera.gameObject;
		cameraTransform = cameraObject.transform;
		cameraController = cameraObject.GetComponent<CameraController>();
		// Gravity stays off so the ball holds whatever position the input code gives it until a
		// throw.
		rigidbody.useGravity = false;

		thisTransform = transform;
		if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
		{
			// Pushes the ball analogDepth units along its local z; originalPosition below captures
			// this offset, and Update resets to it every frame.
			thisTransform.Translate(CW.NewV3_Z(analogDepth));
		}
		prevPosition = thisTransform.position;
		originalPosition = thisTransform.position;
	}

	void Start()
	{
		if(LevelManager.currentMode != RollEnums.GameMode.Challenge)
		{
			// Removes only this component; the ball object itself stays.
			Destroy(this);
		}
		else
		{
			throwPlaneObj = Instantiate(Resources.Load("Core/ChallengeThrowPlane"), thisTransform.position, thisTransform.rotation) as GameObject;
			throwPlane = throwPlaneObj.GetComponent<BoxCollider>();
			// Moves the box centre forward by 45% of its depth so it lies mostly ahead of the
			// spawn point. For example, size.z 100 gives centre z 45, so the box spans local z -5
			// to 95.
			throwPlane.center = new Vector3(0, 0, throwPlane.size.z * 0.45f);
			touchTrackerAssembly.position = thisTransform.position;
			touchTrackerAssembly.rotation = thisTransform.rotation;

			// With the ball parented, its localPosition.z measures how far ahead of the throw
			// origin it is, which ThrowBoulder checks.
			thisTransform.parent = touchTrackerAssembly;
			isDesktop = RollDisplay.isDesktop;
			// Kinematic so that setting the position directly doesn't fight the physics engine
			// before release.
			rigidbody.isKinematic = true;
		}
	}


	/*
	 * Update is called once per frame
	 * We use it soley to check input location and pass it into the Move function.
	 * We do physics calculation in the Move function so it can happen in Update
	 * or FixedUpdate
	 */
	void Update() {
		// isActive is only set by SetActiveControl, and ballThrown stops all input once the ball
		// is released.
		if (!ballThrown && isActive)
		{
			if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
			{
				// Stick values are scaled by analogDepth, with the horizontal axis 1.5 times
				// wider; full right gives 1 * 10 * 1.5 = 15.
				moveX = (Input.GetAxisRaw("Horizontal") * analogDepth) * 1.5f;
				moveY = Input.GetAxisRaw("Vertical") * analogDepth;
				//Ouya Axes - we have too if themselves because both are classified as buttons
				moveX = (OuyaInputManager.GetAxis("LX", OuyaSDK.OuyaPlayer.player1) * analogDepth) * 1.5f;
				moveY = OuyaInputManager.GetAxis("LY", OuyaSDK.OuyaPlayer.player1) * analogDepth;

				// Only pulling back (negative local z) is allowed; pushing forward is clamped to
				// zero.
				if (moveY > 0) {
					moveY = 0;
				}

				//Set our watermark based on timetime
				if (Time.time - highWatermark > 1) {
					highWatermark = 0;
				}

				//add to the watermark if we are away
				//the highwatermark is so that we can know what the last anglog value was before "keyup"
				if ( (moveX + moveY) < highMove) {
					highMoveX = moveX;
					highMoveY = moveY;
					highMove = moveX + moveY;
					highWatermark = Time.time;
				}


				// The 0.25 and 0.2 thresholds give hysteresis, in the scaled units. A throw fires
				// when both axes fall below 0.2 within 0.1 s of the last reading above 0.25, which
				// catches a quick snap back to centre.
				if (Mathf.Abs(moveX) > 0.25f || Mathf.Abs(moveY) > 0.25f) {
					lastAnalogInterest = Time.time;
				} else if (Mathf.Abs(moveX) < 0.2f && Mathf.Abs(moveY) < 0.2f && Time.time - lastAnalogInterest < 0.1f) {
					//We haven't heard from the analog stick in a while, therefor we've been let go of.
					Debug.Log("Throw");
					ThrowBoulder();
				}

				// The offset is reapplied from originalPosition each frame, so it is absolute
				// rather than accumulating.
				thisTransform.position = originalPosition;
				thisTransform.Translate(new Vector3(moveX, 0, moveY));

				cameraController.challengeLook(thisTransform.position);

			}
			else
			{
				if (Input.touchCount > 0)
				{
					touch = Input.touches[0];

					// A drag only starts if the ray through the touch hits this ball's own
					// collider within rayDepth.
					if(touch.phase == TouchPhase.Began && !RollModel.gameIsPaused)
					{
						RayTest(touch.position);
						if(collider.Raycast(touchRay, out rayIntersection, rayDepth))
						{
							trackingTouch = true;
							touchStartPosition = touch.position;
							touchStartTime = Time.time;
						}
					}
					else 
						if(touch.phase == TouchPhase.Ended && trackingTouch)
						{
							touchEndPosition = touch.position;
							touchEndTime = Time.time;
							
							ThrowBoulder();
							return;
						}
						else
						{
							if(trackingTouch)
							{
								// An ongoing drag only refreshes touchRay; Move below and
								// FixedUpdate do the actual placement.
								RayTest(touch.position);
							}
						}
				}

				// The mouse path mirrors the touch path, and both can run in the same frame on
				// desktop.
				if(isDesktop)
				{
					if(Input.GetMouseButtonDown(0) && !RollModel.gameIsPaused)
					{
						RayTest(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
						if(collider.Raycast(touchRay, out rayIntersection, rayDepth))
						{
							trackingTouch = true;
							touchStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
							touchStartTime = Time.time;
						}
					}

					if(trackingTouch)
					{
						if(Input.GetMouseButtonUp(0))
						{
							touchEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
							touchEndTime = Time.time;

							ThrowBoulder();
							return;
						}
						else
						{
							//Outside of Bounds
							if(Input.mousePosition.y > Screen.height || Input.mousePosition.y < 0 ||
							   Input.mousePosition.x > Screen.width || Input.mousePosition.x < 0)
							{
								touchEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
								touchEndTime = Time.time;
								
								ThrowBoulder();
								return;
							}

							RayTest(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
						}
					}
				}

				//////////////////// Move the TouchTracker
				if (trackingTouch)
				{
					// Update passes false so the ball follows the pointer every frame, while
					// velocity is sampled only at FixedUpdate's fixed interval.
					Move(false);
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Reuses the touchRay from the most recent Update; the analog path never sets
		// trackingTouch, so it never gets here.
		if (!ballThrown && trackingTouch)
		{
			Move(true);
		}
	}

	//Trace a ray and determine the handling of the movement based on the raytrace results
	void Move(bool isFixed)
	{
		// There are three outcomes: a hit within range goes to PrimaryMove, a hit beyond range
		// falls through PrimaryMove to SecondaryMove, and a ray that misses the plane goes to
		// TertiaryMove.
		if(throwPlane.Raycast(touchRay, out rayIntersection, rayDepth))
		{
			PrimaryMove(isFixed, rayIntersection.point);
		}
		else
		{
			TertiaryMove(isFixed);
		}

		// The camera is re-aimed at the ball after every placement, including the trial moves in
		// CalculateSwipeVelocity.
		cameraController.challengeLook(thisTransform.position);
	}

	void PrimaryMove(bool isFixed, Vector3 target)
	{
		//check the hit's distance from the camera
		float distance = GetSqrDistance(rayIntersection.point);
		if(distance < maxDistanceSqr)
		{
			// A blocked position leaves the ball where it was, but the velocity is still sampled,
			// which records a near-zero entry.
			if(!CheckForCollision(rayIntersection.point))
			{
				thisTransform.position = rayIntersection.point;
			}

			if(isFixed)
			{
				UpdateVelocity();
			}
		}
		else
		{
			SecondaryMove(isFixed);
		}
	}


	void SecondaryMove(bool isFixed)
	{
		// Resets the tracker to the throw origin, turns it toward the hit and steps 45 units along
		// that line, so far hits are pulled in to that radius.
		moveTracker.localPosition = Vector3.zero;
		moveTracker.LookAt(rayIntersection.point);
		moveTracker.Translate(new Vector3(0, 0, maxDistance * 0.9f));

		if(!CheckForCollision(moveTracker.position))
		{
			thisTransform.position = moveTracker.position;
		}

		if(isFixed)
		{
			UpdateVelocity();
		}		
	}

	void TertiaryMove(bool isFixed)
	{
		//Extends the ray test by some arbitrary amount
		touchTracker.localPosition = Vector3.Scale(RollDisplay.GetTouchPosition(touch), touchTrackFactor);
		moveTracker.localPosition = Vector3.zero;
		moveTracker.LookAt(touchTracker);
		moveTracker.Translate(CW.NewV3_Z(maxDistance * 0.9f));

		if(!CheckForCollision(moveTracker.position))
		{
			thisTransform.position = moveTracker.position;
		}

		if(isFixed)
		{
			UpdateVelocity();
		}
	}

	bool CheckForCollision(Vector3 worldPosition)
	{
		// Casts from the throw plane's origin toward the target, 1.775 units past it, against
		// layers 8, 10, 16, 17 and 21. It returns true if anything lies in the way or just beyond
		// the target.
		return Physics.Raycast(throwPlaneObj.transform.position, worldPosition - throwPlane.transform.position, Vector3.Distance(throwPlane.transform.position, worldPosition) + 1.775f, (1 << 8) | (1 << 10) | (1 << 16) | (1 << 17) | (1 << 21));
	}

	void UpdateVelocity()
	{
		// Displacement per fixed step times 15 stands in for velocity; a 0.5 unit step records
		// magnitude 7.5.
		ShiftVelocities((thisTransform.position - prevPosition) * speedAdjust);
		prevPosition = thisTransform.position;
	}


	////////////////////
	//////////////////// Utility functions
	////////////////////

	float GetSqrDistance(Vector3 v)
	{
		//returns the distance from the THROWING POINT not the ball, which may have moved from it ever so slightly
		return (v - cameraTransform.position).sqrMagnitude;
	}

	public void SetActiveControl()
	{
		Debug.Log("Challenge Control Enabled");
		isActive = true;
		cameraController.challengeRot();
	}
	
	//perform a raytrace to find the intersection with the touchPressurePoint
	void RayTest(Vector2 testPoint)
	{
		touchRay = gameCamera.ScreenPointToRay(new Vector3(testPoint.x, testPoint.y, 0));
	}

	void ShiftVelocities(Vector3 newVelocity)
	{
		// Shifts everything one slot left, dropping the oldest: [a,b,c,d,e] becomes [b,c,d,e,new].
		System.Array.Copy(velocityList, 1, velocityList, 0, velocityList.Length - 1);
		velocityList[velocityList.Length - 1] = newVelocity;
	}

	void CalculateThrowVelocity()
	{

		averageVelocity = Vector3.zero;

		int velCount = 0;
		foreach (Vector3 vel in velocityList) {
			Debug.Log ("Velocity: " + vel.sqrMagnitude);
			// Only samples with squared magnitude above 300 (speed about 17.3) count toward the
			// average.
			if (vel.sqrMagnitude > 300) {
				velCount += 1;
				averageVelocity += vel;
			}
		}

		if (velCount > 0) {

			Debug.Log ("Method A Success");
			averageVelocity /= velCount;

			Vector3 averageVelocityOriginal = averageVelocity;
			Debug.Log ("Calculated Velocity Method A: " + averageVelocity.sqrMagnitude);
			// CalculateSwipeVelocity overwrites averageVelocity, and the larger of the two
			// estimates is kept.
			CalculateSwipeVelocity ();

			if (averageVelocityOriginal.sqrMagnitude > averageVelocity.sqrMagnitude) {
				Debug.Log ("ORIGINAL OVERRIDE");
				averageVelocity = averageVelocityOriginal;
			}

		} else {
			Debug.Log ("Method A Failure");
			CalculateSwipeVelocity ();
			// With no qualifying samples, a swipe speed under 10 (squared 100) becomes zero, which
			// ThrowBoulder treats as no throw.
			if (averageVelocity.sqrMagnitude < 100) {
				averageVelocity = Vector3.zero;
				Debug.Log ("It's a drop.");
			}
		}
	}

	void CalculateSwipeVelocity ()
	{
		// Move repositions the ball, so its position is saved here and restored after both trial
		// moves.
		Vector3 prevPos = thisTransform.position;
		
		RayTest (touchStartPosition);
		Move (false);
		
		Vector3 startPos = thisTransform.position;
		
		RayTest (touchEndPosition);
		Move (false);
		
		Vector3 endPos = thisTransform.position;
		
		thisTransform.position = prevPos;
		
		// For example, 20 units between start and end over 0.5 s gives 20 * 15 / 0.5 * 0.0385 =
		// 23.1.
		averageVelocity = ((endPos - startPos) * speedAdjust / (touchEndTime - touchStartTime)) * 0.0385f;
		
		Debug.Log ("Calculated Velocity Method B: " + averageVelocity.sqrMagnitude);
	}



	//end gameplay, generally after ball released from camera control.
	void ThrowBoulder()
	{
		// Cleared first so FixedUpdate stops moving the ball while the throw is evaluated.
		trackingTouch = false;
		CalculateThrowVelocity();
		// Pointer throws need a nonzero velocity with the ball ahead of the origin; the Droid_OUYA
		// release always throws.
		if((averageVelocity != Vector3.zero && thisTransform.localPosition.z > 0) || RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA)
		{
			ballThrown = true;
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;

			if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA){
				rigidbody.AddRelativeForce (new Vector3(highMoveX * -400000, 0, highMoveY * -400000));
			}else{
				// Scaled by 0.9 and capped at 140; a velocity of 200 becomes 180 and then 140.
				rigidbody.velocity = Vector3.ClampMagnitude(averageVelocity * 0.9f, 140);
			}

			LevelManager.levelController.ballThrown = true;
			cameraController.startFollowing();

			CW.InvokeRepeatingSafe(this, CheckEnd, 2, 2);
			RollDisplay.ScreenCanSleep(false);
		}
		else
		{
			Debug.Log ("Prevented accidental drop.  Velocity:" + averageVelocity.magnitude + "  Z:" + thisTransform.localPosition.z);
			// A rejected throw clears the history so stale samples don't feed the next attempt;
			// trackingTouch is already false, so the ball can be grabbed again.
			velocityList = new Vector3[velocityList.Length];
		}

	}

	void CheckEnd()
	{
		// Speed under about 10.95 (squared 120) on two checks in a row ends the game; any faster
		// check resets the count.
		if(rigidbody.velocity.sqrMagnitude < 120 && !gameOver)
		{
			killGameCount++;
			if(killGameCount > 1)
			{
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;

				EndGame();
			}
		}
		else
		{
			killGameCount = 0;
		}
	}

	//Catch out of bound events
	void OnTriggerExit(Collider c)
	{
		// Leaving the bounds trigger only counts after a throw while the game is in play.
		if (c.gameObject.CompareTag("miniLevelBounds") && RollModel.gameInPlay && isActive && ballThrown)
		{
			Debug.Log("Bounds Death");
			EndGame();
		}
	}

	//End the game.
	void EndGame()
	{
		Debug.Log("Challenge Ended");
		gameOver = true;
		LevelManager.levelController.loseChallenge();
		// Stops the CheckEnd polling and any other pending Invoke calls on this component.
		CancelInvoke();
	}
}
