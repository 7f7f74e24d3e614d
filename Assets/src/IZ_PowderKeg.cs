using UnityEngine;

//this is the forward boosting pad, the mortor cannon?
public class PowderKeg : MonoBehaviour 
{
	public int forwardForce = 0;
	public int upForce = 0;
	
	private Transform thisTransform;
	private int onLayer = 15;
	private int offLayer = 19;
	private int impactExplosionThreshold = 2500; //50 squared, compared against Vector3.sqrMagnitude since it's much cheaper

	void Start () 
	{
		thisTransform = transform;
	}
	
	void OnCollisionEnter(Collision c)
	{
		// On a layer 9 hit, the keg is pushed along the relative velocity and lifted. It then
		// spends 0.5 s on offLayer before onLayer is restored.
		if (c.collider.gameObject.layer == 9)
		{
			gameObject.layer = offLayer;
			Vector3 v = c.relativeVelocity;
			rigidbody.AddForce(v * forwardForce + Vector3.up * upForce);
			
			if (gameObject.activeInHierarchy)  //maximum flexibility matched lack of control.
			{
				Invoke("waitAndReactivate", 0.5f);
			}
		}
		else if (c.relativeVelocity.sqrMagnitude > impactExplosionThreshold) //if something falls on the keg, not the ball, it can explode too
		{
			checkCollision(c.gameObject);
		}
	}
	
	//new in 6.x to solve non-standard gravity direction issues.
	void OnTriggerEnter(Collider c)
	{
		// c.rigidbody must exist for any layer 16 collider entering this trigger.
		if (c.gameObject.layer == 16)	//projectile
		{
			//this is the same as the collider, but it does detonate if the physics route doesn't
			if ((c.rigidbody.velocity - rigidbody.velocity).sqrMagnitude > impactExplosionThreshold)
			{
				checkCollision(c.gameObject);
			}
			else //but if it doesn't, make it bounce back a bit
			{
				// Reverses and damps the keg's own velocity, e.g. (10, 0, 0) becomes (-9, 0, 0).
				rigidbody.velocity = rigidbody.velocity * -0.9f;
			}
		}
			
	}
	
	/// <summary>
	/// A layer not listed leaves the keg intact. A listed one spawns an explosion and deactivates
	/// the keg, which stops any further collisions.
	/// </summary>
	void checkCollision(GameObject g)
	{
		switch (g.layer)
		{
			case 8: //generic collisions, such as walking phantom projectiles rolling through the level, or untagged rocks
			case 10: //other hot dog / the hero ball
			case 15: //throwable ball / hot dog
			case 16: //projectile / throwable phantoms
			case 17: //decoy?  Stupid name.
			
				RollFX.spawnExplosion(thisTransform.position);
				gameObject.SetActive(false);
			
				break;
		}
	}
	
	void waitAndReactivate()
	{
		gameObject.layer = onLayer;
	}
}
