using UnityEngine;

//this is the transparent sphere that lives behind the ball when ceiling tracking gets tricky
public class HeroShadow : MonoBehaviour 
{
	public Transform targetTransform;
	private Transform thisTransform;
	private float yOffset = 5.0f;
	
	void Start () 
	{
		thisTransform = transform;
	}
	
	void Update () 
	{
		// Tracks the target every frame, held 5 units above it; rotation is never changed.
		thisTransform.position = new Vector3(targetTransform.position.x, targetTransform.position.y + yOffset, targetTransform.position.z);
	}
}
