/*
 * Shows a wrong-way arrow and text once the camera has faced more than 80 degrees away from a
 * smoothed tracker of the target for over three seconds. It hides them after the camera has faced
 * back within range for over one second. Update moves the tracker toward the target and calls
 * Track while play is on and both target and camera are set. Track points the arrow and runs both
 * timers. AnimateIn and AnimateOut tween the scale, with Show and Hide switching visibility.
 */
using UnityEngine;

public class WrongWayArrow : MonoBehaviour
{
	public Transform arrow;
	public Transform target{ get; set; }
	public Transform gameCamera{ get; set; }
	public bool isActive{ get; private set; }
	
	/// <summary>
	/// A separate object that trails the target, so brief jumps in the target's position do not
	/// swing the arrow.
	/// </summary>
	private Transform targetTracker;
	private GameObject wrongWayText;
	private bool trackingBad;
	private float timeMark;
	private Vector3 direction;
	private Quaternion targetRot;
	private float yAngle;
	private float displayDelay = 3f;
	private float hideDelay = 1f;
	private float angleThreshold = 80f;
	
	void Awake()
	{
		arrow 				= transform.Find("Arrow");
		wrongWayText		= transform.Find("Text").gameObject;
		targetTracker		= new GameObject().transform;
		targetTracker.name	= "TargetTracker";
	}
	
	public void Update()
	{
		if(target && gameCamera && RollModel.gameInPlay)
		{
			//tracker for smoothing out camera motion
			if((targetTracker.position-target.position).sqrMagnitude>0.5f)
			{
				// Moves only when more than about 0.71 units away (squared distance 0.5), covering
				// 2*deltaTime of the gap each frame.
				targetTracker.position = Vector3.Lerp(targetTracker.position, target.position, Time.deltaTime*2);
			}
			Track(gameCamera, targetTracker);
		}
	}
	
	public void SetTarget(Transform newTarget)
	{
		if(!target)
		{
			// On the first target the tracker snaps to it instead of gliding from wherever it was.
			targetTracker.position = newTarget.position;
		}
		target = newTarget;
	}

	//===ANIMATION ELEMENTS===========================================================================================
	public void AnimateIn()
	{
		if(RollModel.gameInPlay)
		{
			Show();
			if(RollAudio.isSoundOn())
			{
				audio.Play();
				wrongWayText.audio.Play();
			}
			iTween.ScaleTo(gameObject, iTween.Hash(
				"scale", CW.NewV3(1f), 
				"time", 1.5f, 
				"easetype", iTween.EaseType.easeOutElastic));
		}
	}

	public void AnimateOut()
	{
		iTween.ScaleTo(gameObject, iTween.Hash(
				"scale", CW.NewV3(0.1f), 
				"time", 0.3f,
				"easetype",iTween.EaseType.easeInSine,
				"oncomplete","Hide"));
	}
	
	public void Show()
	{
		isActive = true;
		arrow.gameObject.SetActive(true);
		wrongWayText.SetActive(true);
	}
	public void Hide()
	{
		isActive = false;
		// Shrinks to 0.1 so the next AnimateIn's elastic scale starts small.
		transform.localScale = CW.NewV3(0.1f);
		arrow.gameObject.SetActive(false);
		wrongWayText.SetActive(false);
	}
		
	private void Track(Transform fromT, Transform toT)
	{
		direction = toT.position - fromT.position;
		targetRot = Quaternion.LookRotation(direction.normalized);
		// Signed difference in -180..180. Camera yaw 10 and target yaw 120 give 110, which is past
		// the 80 threshold.
		yAngle = Mathf.DeltaAngle(fromT.eulerAngles.y, targetRot.eulerAngles.y);
		arrow.localEulerAngles = new Vector3(270,0,yAngle-180);
		
		if(Mathf.Abs(yAngle)>angleThreshold)
		{
			// timeMark records when the state flipped between facing wrong and facing right. Both
			// delays are measured from it.
			if(!trackingBad)
			{
				trackingBad = true;
				timeMark = Time.time;
			}
				
			// The isActive check keeps AnimateIn from restarting every frame once shown.
			if(Time.time-timeMark>displayDelay && !isActive)
			{
				AnimateIn();
			}
		}
		else
		{
			if(trackingBad)
			{
				trackingBad = false;
				timeMark = Time.time;
			}
			
			if(Time.time-timeMark>hideDelay && isActive)
			{
				AnimateOut();
			}
		}
	}
}
