using UnityEngine;

//this sucks.  I had to make a special script for the boost sparkles because the boost pads go active/inactive to power down
//so I couldn't just use a particle emitter, the emitter turns off with the parent

//curtain call script, make into a prefab with the particle spawner then add it to the boost pad architecture.
public class BoostSparkles : MonoBehaviour 
{
	private Transform fxOrigin;
	private float spawnTime = 0.75f;
	
	void Start () 
	{
		// FX_Origin must be a child of this object's parent; Find returns null otherwise.
		fxOrigin = transform.parent.Find("FX_Origin").transform;
	}
	
	void OnBecameVisible()
	{
		// Sparkles every 0.75 seconds only while a camera sees this renderer; CancelInvoke stops
		// them once it leaves view.
		InvokeRepeating("spawnSparkle", spawnTime, spawnTime);
	}
	
	void OnBecameInvisible()
	{
		CancelInvoke();
	}
	
	void spawnSparkle()
	{
		RollFX.spawnBoostSparkle(fxOrigin.position);
	}
}
