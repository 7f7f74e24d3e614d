/*
 * Plays an explosion sound, chosen once in Awake, each time it is enabled. Any rigidbody entering
 * its trigger is pushed away with an explosion force.
 */
using UnityEngine;

public class Explosion : MonoBehaviour 
{
	public AudioClip[] explosionSounds;

	private Transform thisTransform;
	
	void Awake()
	{
		thisTransform = transform;
		audio.pitch = RollAudio.getRandomPitch();
		audio.clip = explosionSounds.RandomItem();
	}

	void OnEnable()
	{
		if( RollAudio.isSoundOn() )
			audio.Play();
	}

	void OnTriggerEnter( Collider c )
	{
		if( c.rigidbody )
			c.rigidbody.AddExplosionForce( 3000, thisTransform.position, 40, 30 );
	}
}
