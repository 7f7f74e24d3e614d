using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the camera through the story and challenge intros, following the ball in play, splash
/// zoom-outs and the end-of-level circle.
/// </summary>
public class CameraController : MonoBehaviour {
	private Transform hero;
	public Transform target;
	private Vector3 lookAt;
	private GameObject finalCircle;
	private GameObject finalLookAt;
	private Transform postGamePauseSpot;

	public bool customEnd;

	private bool introStarted;

	private IntroTarget[] introTargets;
	private float introTargetDistance;
	private int focusTarget;
	private float orbitConstantDist;
	private float orbitEasingDist;
	private float orbitTime = 6f;
	private float orbitConstantPercent = .25f; //This controls how much of the 360 orbit should be constant speed instead of easing
	private float orbitAmount = .5f; //how far we rotate, 1.0f would be 360

	//Global Movement Stuff
	private float smoothTime;

	//We need to transition out of this start location
	private Vector3 startSpot;
	private Quaternion startRot;
	private Transform challengeLookTarget;
	//We need to use these temp locations for where we start and finish a challenge before going back to the original story location
	private Vector3 challengeStartSpot;
	private Quaternion challengeStartRot;

	//Transition Vars
	private Transform thisTransform;
	private Transform originalParent;

	private RollEnums.CamMode camStatus;

	//Pre-Game Rotaton
	void Awake () {

		hero = GameObject.Find ("our-hero").transform;
		thisTransform = transform;


		originalParent = thisTransform.parent;
		startSpot = thisTransform.position;
		// Saved before the camera is moved below; goToStoryStart and IntroChallenge return to this
		// pose.
		startRot = thisTransform.rotation;


		//Set the camera to start in a location first before we go to intro targets, this is important

			//For story mode, we'll target the hero and then bump the camera back to a nice overview rotation
			thisTransform.position = hero.position;
		thisTransform.rotation = hero.rotation;

			// Translate works in the camera's own space, which here matches the hero's facing, so
			// this puts the camera 10 up and 10 behind the hero.
			thisTransform.Translate (new Vector3 (0, 10, -10));

			//Create a little target dummy to lookAt for challenge. We have to do this to get the rotations world centered and not object centered
			challengeLookTarget = new GameObject ().transform;
			challengeLookTarget.position = hero.position;
			challengeLookTarget.rotation = hero.rotation;
			// 2 up and 10 ahead of the hero; the pose that looks at this point is stored as the
			// challenge start.
			challengeLookTarget.Translate (new Vector3 (0f, 2, 10));
			thisTransform.LookAt (challengeLookTarget.position);

			challengeStartSpot = thisTransform.position;
			challengeStartRot = thisTransform.rotation;
	}

	void Start()
	{

		GameObject postPullbackPause = GameObject.Find ("PostGamePauseSpot");
		if(postPullbackPause)
		{
			postGamePauseSpot = postPullbackPause.transform;
		}

		finalCircle = GameObject.Find ("EndingCameraCircle");
		if(!finalCircle)
				Debug.Log ("Final Camera Circle Missing!");

		finalLookAt = GameObject.Find ("FinalLookAt");

		// With the defaults, the constant part is 0.25 × 0.5 = 0.125 turns, and each of the two
		// easing halves is (0.5 − 0.125) × 0.5 = 0.1875, for 0.5 turns in total.
		orbitConstantDist = orbitConstantPercent * orbitAmount;
		orbitEasingDist = (orbitAmount - orbitConstantDist) * .5f;
	}

	public void FixedUpdate () {
		switch(camStatus)
		{

			case RollEnums.CamMode.Game:

				// A squared speed above 500, or about 22.4 units/s, pulls the camera closer (5
				// behind, 5 up); otherwise it sits 15 behind when more than 30 units away, or 20
				// behind when closer.
				if (target.rigidbody.velocity.sqrMagnitude > 500) 
				{
					smoothToHeroView(5f, 5f);
				} 
				else if (Mathf.Abs(Vector3.Distance(target.position, thisTransform.position)) > 30) 
				{
					smoothToHeroView(15f, 6f);
				}
				else 
				{
					smoothToHeroView(20f, 6f);
				}
				// Aims 5 units above the target instead of at its centre.
				thisTransform.LookAt(target.position + new Vector3 (0, 5f, 0));

			break;


			case RollEnums.CamMode.Look:

				lookToTarget(2f);

			break;


		}
	}

	void Update()
	{

	

		switch(camStatus)
		{
		
			case RollEnums.CamMode.CustomPostgame:
				lookToTarget (1f);
				break;


			case RollEnums.CamMode.Postgame:

				//We're going to speed it up for 0.25f
				lookToTarget (.25f);

				break;


			//This should happen during story mode only
			case RollEnums.CamMode.Intro:

			//This ratio changes how quickly the camera matches it's intro spot with the beginning of the path.
			//For story mode this will be super quick, so it'll match paths instantly. For challenge mode this will be
				// slower, allowing a cool transition
				float blend;
			
				if(target)
				{

					float distance = Vector3.Distance (thisTransform.position, introTargets [focusTarget].getStartPosition ());
					// Rises from 0 to 5 as the camera closes on the next start point; for example,
					// a leg of 100 with 40 left gives 3. The value is held at no less than 1.5,
					// and at exactly 1.5 before the first leg begins.
					blend = ((introTargetDistance - distance) / introTargetDistance) * 5;

					//As you move further we want to lessen this factor

					if(blend < 1.5f || !introStarted)
					{
						blend = 1.5f;
					}
				
				}
				else
				{
					blend = 3.0f;
				}



				lookToTarget (blend);
				break;

			//This will lerp from the beginning starting rotation to the path rotation
			//Story Intro is immediate, so this should only be in challenge
			case RollEnums.CamMode.IntroChallenge:

				// Only rotation is blended here; position is left to whatever tween is running.
				thisTransform.rotation = Quaternion.Slerp (thisTransform.rotation, startRot, Time.deltaTime * 2);

				break;
		
		
		}

	}

	void smoothToHeroView(float distance, float cameraHeight)
	{
		// Points opposite the velocity; at rest the normalized vector is zero, so the goal is just
		// above the target.
		behind = (target.rigidbody.velocity.normalized) * -distance;
		// Slower balls get a longer smooth time: at 22 units/s it is 0.5 s, and at 1 unit/s or
		// less it is 11 s.
		smoothTime = 11f * (1f/Mathf.Max(target.rigidbody.velocity.magnitude, 1f));
		// Each axis keeps its own SmoothDamp velocity in a field between calls, so these must not
		// be reset every frame.
		float x = Mathf.SmoothDamp(thisTransform.position.x, target.position.x + behind.x, ref xvelocity, smoothTime);
		float y = Mathf.SmoothDamp(thisTransform.position.y, target.position.y + cameraHeight + behind.y, ref yvelocity, smoothTime);
		float z = Mathf.SmoothDamp(thisTransform.position.z, target.position.z + behind.z, ref zvelocity, smoothTime);
		thisTransform.position = new Vector3(x,y,z);


	}

	//Turns the camera towards the target, faster for a bigger time value
	void lookToTarget(float time)
	{
		if(target)
		{
			lookAt = target.position - thisTransform.position;
			rot = Quaternion.LookRotation(lookAt);
			// The slerp step is deltaTime × time × 2; for example, time 2 at a 0.02 s step moves
			// 8% of the way.
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, rot, Time.deltaTime * time * 2f);
		}
	}



	//Changing camStatus here to NoLook
	//Slerping to our given rotation
	public void challengeLook(Vector3 v)
	{
		// NoLook stops Update and FixedUpdate from turning the camera afterwards.
		camStatus = RollEnums.CamMode.NoLook;
		rot = Quaternion.LookRotation(v - thisTransform.position);
		// Always blends a quarter of the way from the stored challenge start rotation, not from
		// the current rotation.
		thisTransform.rotation = Quaternion.Slerp(challengeStartRot, rot, .25f);

	}

	//used for challenge mode to blend with postGameCam from the pausemenu to the camera rotation thing. should be taken out when we replace all camera easing
	private float xvelocity = 0.0f;
	private float yvelocity = 0.0f;
	private float zvelocity = 0.0f;


	private Quaternion rot;
	private Vector3 behind;





	//We'll use this function to deal with locking onto intro targets
	public void setTargets(IntroTarget[] inputTargets)
	{
		thisTransform = transform;

			introTargets = inputTargets;
			foreach(IntroTarget individual in introTargets)
			{
				individual.spawnPanel ();		
			}
			// Places the camera at the current focus target right away, before any tween starts.
			thisTransform.eulerAngles = introTargets [focusTarget].getStartRotation();
			thisTransform.position = introTargets [focusTarget].getStartPosition();

			//we'll then start the tween to right after this

			//this will be the intro initial spot

	}

	//makes the camera tween to the target
	//calls the story intro coroutine when reaching the starting target
	public void beginIntroAnimation()
	{
		if (introTargets.Length > 0) {

			// Only the empty case is handled; this indexes the array at focusTarget.
			target = introTargets[focusTarget].focusPoint;

			if (LevelManager.currentMode == RollEnums.GameMode.Story) {
					StartCoroutine ("StartStoryIntro");
			} else {	

				StartChallengeIntro ();
			}
		}
		else{
			Debug.Log ("Targets Missing");
		}

	}

	IEnumerator StartStoryIntro(){

		yield return new WaitForSeconds (.1f);

		orbitIntroTarget ();
	}


	//Rotates a seperate transform using native iTween that the camera is a child of. Might be able to do some dividing to make this look nicer but this sorta works..
	public void orbitIntroTarget()
	{

		// Only the first target snaps the rotation; later targets keep the orientation the camera
		// arrived with.
		if(focusTarget == 0)
		{
			thisTransform.eulerAngles = introTargets [focusTarget].getStartRotation();
		}
		thisTransform.position = introTargets [focusTarget].getStartPosition();

		introTargets[focusTarget].showPanel ();

		//camera is parented to this and the cameraRigConstant is a child of this. Rotating cameraRigEasing will take cameraRigConstant's rotations with it
		//this will really fuck up the rotation if we find a reason to remove this parent temporarily, but keep that in mind. Either make sure transitions parent to targets or do 
		//seperate stuff
		transform.parent = introTargets [focusTarget].cameraRigEasing;

		// Both tweens run at once: the linear constant turn lasts orbitTime, and the eased turn is
		// split into two halves of orbitTime × 0.5, so both end together.
		orbitConstant ();
		orbitStart ();

	}


	//These will be the primary rotating object in every intro. We can tweak the times by conditon here with the IntroTarget Class
		//these will call goToNextRtarget first
	public void orbitConstant()
	{
		// Completion of this tween, not the easing one, advances to the next target.
		iTween.RotateBy (introTargets [focusTarget].cameraRigConstant.gameObject, iTween.Hash("y", - orbitConstantDist * introTargets[focusTarget].orbitModifier(), "time", orbitTime, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "goToNextIntroTarget"));

	}

	public void orbitStart()
	{
		iTween.RotateBy (introTargets [focusTarget].cameraRigEasing.gameObject, iTween.Hash("y", - orbitEasingDist * introTargets[focusTarget].orbitModifier(), "time", orbitTime * .5f, "easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", "orbitEnd"));

	}

	public void orbitEnd()
	{
		// This tween has no completion callback; the constant tween drives the sequence.
		iTween.RotateBy (introTargets [focusTarget].cameraRigEasing.gameObject, iTween.Hash("y", - orbitEasingDist * introTargets[focusTarget].orbitModifier(), "time", orbitTime * .5f, "easetype", iTween.EaseType.easeInCubic));

	}



	//Moves us to the next target, then the cleanup, then calls orbit again
	//will also reset from the first one - used in both challenge and story modes

	public void goToNextIntroTarget()
	{
		introStarted = true;
		// The camera is unparented first so the move below is not carried along by the rig.
		thisTransform.parent = originalParent;

		introTargets [focusTarget].hidePanel ();
		focusTarget++;




		//We're at the last one so go back to the first a jump in there
		if(focusTarget >= introTargets.Length)
		{
			// After the last target the loop wraps to the first one without a move tween, so the
			// camera jumps there; introStarted is cleared so the blend stays at 1.5.
			introStarted = false;
			focusTarget = 0;
			target = introTargets[focusTarget].focusPoint;


			orbitIntroTarget ();

		}
		else
		{

			target = introTargets[focusTarget].focusPoint;

			Vector3[] path;

			Vector3 current = thisTransform.position;
			Vector3 destination = introTargets[focusTarget].getStartPosition();

			introTargetDistance = Vector3.Distance (current, destination);
			// Time is proportional to the distance: 200 units gives 1 s before any multiplier.
			float time = .005f * introTargetDistance;

			iTween.EaseType easeType;

			if (introTargets[focusTarget].customPathIn.Length > 0) 
			{
				path = iTweenPath.GetPath (introTargets [focusTarget].customPathIn);



				// The path's ends are replaced with the real start and end, so the curve joins the
				// current position to the target.
				path[0] = current;
				path[path.Length-1] = destination;
				// A multiplier of 0 counts as unset: custom paths then take 1.5x the time, and
				// generated paths keep 1x.
				if(introTargets[focusTarget].timeMultiplier != 0)
				{
				time *= introTargets[focusTarget].timeMultiplier;
				}
				else
				{
				time *= 1.5f;
				}
				easeType = iTween.EaseType.linear;

			} 
			else 
			{
				Vector3 startControl = Vector3.Lerp (current, destination, .5f);
				// The control point is the midpoint raised to the higher end's height, so the arc
				// never dips below either end.
				if (current.y > destination.y) 
				{
					startControl = new Vector3 (startControl.x, current.y, startControl.z);
				} 
				else 
				{
					startControl = new Vector3 (startControl.x, destination.y, startControl.z);
				}
				
				path = new Vector3[] {current, startControl, destination};
				
				easeType = iTween.EaseType.easeInSine;


				if(introTargets[focusTarget].timeMultiplier != 0)
				{
				time *= introTargets[focusTarget].timeMultiplier;
				}



			}

			//time, easetype, orienttopath, movetopath, oncomplete, looktarget
			iTween.MoveTo (this.gameObject, iTween.Hash ("easetype", easeType, "time", time, "position", destination, "path", path, "orienttopath", false, "movetopath", false, "oncompletetarget", gameObject, "oncomplete", "orbitIntroTarget"));
		}



	}

	//region beginning

	//this is used for what we see when we see challenge/story mode after clicking the play button.
	//Used to deactivate the camera constant thing
	public void goToStoryStart()
	{
		camStatus = RollEnums.CamMode.NoLook;

		// Stops any intro move or path tween before the camera is unparented and put back at the
		// saved start.
		iTween.Stop (this.gameObject);
		transform.parent = originalParent;

		thisTransform.position = startSpot;
		thisTransform.rotation = startRot;

		//Destroy all gameObjects in the introTargets array
		if(introTargets != null)
		{
			foreach(IntroTarget introTarget in introTargets)
			{
				introTarget.removeParts();
			}
			// Replaced with an empty array, so a later beginIntroAnimation logs the missing
			// targets instead of using removed parts.
			introTargets = new IntroTarget[0];
		}

	}

	public void startLooking()
	{
		target = hero;
		camStatus = RollEnums.CamMode.Look;
	}

	public void startFollowing()
	{
		target = hero;
		camStatus = RollEnums.CamMode.Game;
	}




	//endregion beginning


	//region challenge


	//Don't think we need to get rid of "NoLook" status in Challenge since looks will be deactivated
	//but if necessary: CamController needs looking deactivated for in-between transitions
	//				look back at startLooking and use it as an example

	void StartChallengeIntro()
	{
		introTargets [focusTarget].cameraRigConstant.gameObject.SetActive(true);

		thisTransform.position = introTargets [focusTarget].getStartPosition ();
		transform.parent = introTargets [focusTarget].cameraRigEasing;
		// Turns the rig one full turn over 20 s and calls itself again when done, so it loops
		// until transitionToChallenge stops the rig.
		iTween.RotateBy (introTargets [focusTarget].cameraRigConstant.gameObject, iTween.Hash("y", 1, "time", 20, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "StartChallengeIntro"));

	}


	public void transitionToChallenge()
	{
		thisTransform.parent = originalParent;
			
		// The rig loop has to stop here, or its completion would reparent the camera to the rig
		// again.
		iTween.Stop (introTargets [focusTarget].cameraRigConstant.gameObject);

		//current position, we want this to middle out between the two end points
		Vector3 current = thisTransform.position;
		Vector3 destination = challengeStartSpot;
		Vector3 startControl = Vector3.Lerp (current, destination, .5f);
		
		if (current.y > destination.y) 
		{
			startControl = new Vector3 (startControl.x, current.y, startControl.z);
		} 
		else 
		{
			startControl = new Vector3 (startControl.x, destination.y, startControl.z);
		}

		// Slower than the intro legs: 100 units takes 1.5 s.
		float time =  .015f * Vector3.Distance (current, destination);

		iTween.MoveTo (gameObject, iTween.Hash ("easetype", iTween.EaseType.easeInOutSine, "time", time, "position", destination, "path", new Vector3[] {current, startControl, destination}, "orienttopath", false, "oncomplete", "challengeTransitionCleanup"));
	}

	//This will be called if the ball falls off the map while the camera transitions back to the start of the level. Move it back to the start and exectue challengeTransitionCleanup
	//which will revert just the look back to normal so we can follow again
	public void cancelChallengeTransition()
	{
		iTween.Stop (gameObject);
		// Snaps to where the transition would have ended, then runs the same cleanup as a normal
		// finish.
		thisTransform.position = challengeStartSpot;
		thisTransform.rotation = challengeStartRot;
		challengeTransitionCleanup ();
	}


	//This will gracefully transition us so the start of the challenge match the story. Challenge Mode will have to deactivate buttons so we can't move the game yet
	public void challengeTransitionCleanup()
	{
		//This will re-enable the ball's ability to move
		hero.gameObject.GetComponent<BallControlChallenge>().SetActiveControl();

		LevelManager.levelController.challengePregameCleanup ();
	}

	//We can start looking and giving challengeRot once the position iTween has completed
	public void challengeRot()
	{
		target = challengeLookTarget;
	}

		//This is used in the story transition
	public void tweenToStartRotation()
	{
		thisTransform.rotation = startRot;
	}

	//endregion challenge

	//region general

	//This is used on Challenge and Story
	//We're using our target to see where we're hitting to zoom out on 
	public void splashDown(float time) {

		if(RollModel.gameInPlay)
		{
			camStatus = RollEnums.CamMode.Look;
			Vector3 diff = thisTransform.position - hero.position;
			// Moves the camera straight away from the hero: the new offset from the hero is the
			// old one scaled by 21 horizontally and 6 vertically.
			Vector3 pos = Vector3.Scale(diff, new Vector3(20,5,20)) + thisTransform.position;

			iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", time, "easetype", iTween.EaseType.easeInOutSine));
		}
	}
	
	public void splashReset() {
		camStatus = RollEnums.CamMode.Game;
	}

	public void LevelComplete() {

		camStatus = RollEnums.CamMode.Postgame;

		if (LevelManager.levelController.endPullbackPause > 0 && postGamePauseSpot)
		{
			// The move takes 60% of the pause, so it finishes before goToEndCircle acts at the end
			// of the full pause; a pause of 5 gives a 3 s move.
			iTween.MoveTo(gameObject, iTween.Hash("position", postGamePauseSpot.position, "easetype", iTween.EaseType.easeOutQuad, "time", LevelManager.levelController.endPullbackPause * .6f));
		}
		
		StartCoroutine(goToEndCircle());
	}

	public void rewardHalfCircle(){
		if(finalCircle)
		{
			camStatus = RollEnums.CamMode.Postgame;
			target = finalLookAt.transform;
			// 133 units along the circle's local z; the camera is placed before parenting so it
			// then rides the circle's rotation.
			thisTransform.position = finalCircle.transform.TransformPoint(new Vector3 (0,0,133));
			thisTransform.parent = finalCircle.transform;
			thisTransform.LookAt(target);
			
			// The circle is turned back 45 degrees first, so the quarter-turn ping-pong swings
			// evenly from −45 to +45 degrees.
			finalCircle.transform.RotateAround(finalCircle.transform.position, Vector3.up, -45);
			iTween.RotateBy(finalCircle, iTween.Hash ("amount", new Vector3(0,0.25f,0), "time", 30, "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));
		}
	}
	
	public void easterCircle(){
		if(finalCircle)
		{
			camStatus = RollEnums.CamMode.Postgame;
			target = finalLookAt.transform;
			thisTransform.position = finalCircle.transform.TransformPoint(new Vector3 (0,0,133));
			thisTransform.parent = finalCircle.transform;
			thisTransform.LookAt(target);
			
			// One full turn every 100 s, repeated.
			iTween.RotateBy(finalCircle, iTween.Hash ("amount", new Vector3(0,1f,0), "time", 100, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
		}
	}

	IEnumerator goToEndCircle(){

		
		yield return new WaitForSeconds(LevelManager.levelController.endPullbackPause);
		
		
		if(customEnd)
		{
			Debug.Log("Custom Ending");
		}
		else if (finalCircle && finalLookAt) {
			Vector3 destination = finalCircle.transform.TransformPoint (new Vector3 (0, 0, 133));
			target = finalLookAt.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", destination, "easetype", iTween.EaseType.easeOutQuad, "time", 4.5f, "oncompletetarget", gameObject, "onComplete", "circleCamera"));
		} else 
		{
			Debug.Log ("There's no ending animation set up. Just end the level.");
		}
	}

	public void circleCamera()
	{
		thisTransform.parent = finalCircle.transform;
		// One full turn every 60 s, repeated; finalCircle was checked before this callback was
		// scheduled.
		iTween.RotateBy(finalCircle, iTween.Hash ("amount", new Vector3(0,1f,0), "time", 60, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
	}
	//endregion general


}
