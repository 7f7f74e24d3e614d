using UnityEngine;

/// <summary>
/// Moves the object onto layer 13 each time it is enabled, then back to its starting layer after
/// collisionDelay seconds.
/// </summary>
public class DelayCollisions : MonoBehaviour
{
	private int originalLayer;							//the layer that the object was originally on
	public float collisionDelay = 1f;					//amount of seconds before collision detection is turned back on
	
	private void Awake()
	{
		originalLayer = gameObject.layer;
	}
	
	private void OnEnable()
	{
		// Awake has already run, so originalLayer holds the starting layer rather than 13.
		gameObject.layer = 13;
		Invoke("returnToLayer", collisionDelay);
	}
	
	private void returnToLayer()
	{
		gameObject.layer = originalLayer;
	}
}
