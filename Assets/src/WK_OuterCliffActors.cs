using UnityEngine;

public class Bird : MonoBehaviour 
{
	private Transform thisTransform;
	
	/// <summary>
	/// Negative, so the bird turns about its local z at 30 degrees per second the other way.
	/// </summary>
	private float rotationTime = -30.0f;
	
	void Awake()
	{
		thisTransform = transform;

		//default rotation put them a bit too low.  Creator thought it looked cooler, but I'm second guessing it
		thisTransform.Rotate(CW.NewV3_X(-5.475f));
		// iTween RotateBy counts whole turns: 0.03 is about 10.8 degrees, swung back and forth
		// every 0.48 seconds.
		iTween.RotateBy(gameObject, iTween.Hash("x", 0.03f, "time", 0.483333f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
	}
	
	void Update () 
	{
		thisTransform.Rotate(Vector3.forward * Time.deltaTime * rotationTime);
	}
}
