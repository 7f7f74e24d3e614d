/*
 * A pooled firework shell. Init starts its trail particles and a random whistle sound, then
 * schedules Explode after liveTime seconds. Explode returns the shell to its pool and spawns a
 * colored explosion at the same spot, which despawns after 5 seconds. isBig selects both the shell
 * pool name and the explosion pool name.
 */
using UnityEngine;

public class Firework : MonoBehaviour 
{
	public bool isBig;
	public AudioClip[] whistleSounds;

	private Color explosionColor;
	private Transform explosionPrefab;
	
	public void Init( float liveTime, Color explosionColor, Transform explosionPrefab )
	{
		this.explosionColor = explosionColor;
		this.explosionPrefab = explosionPrefab;

		particleSystem.Play();
		this.InvokeSafe( Explode, liveTime );
		
		audio.volume = RollAudio.GetRandomVolume();
		audio.pitch = RollAudio.getRandomPitch();
		audio.clip = whistleSounds.RandomItem();

		if( RollAudio.isSoundOn() )
			audio.Play();

	}
	
	private void Explode()
	{
		particleSystem.Stop();
		particleSystem.Clear();
		audio.Stop();

		Transform explosion;
		
		if( isBig )
		{
			PoolManager.Pools["FireworksBig"].Despawn( transform );
			explosion = PoolManager.Pools["FireworkExplosionsBig"].Spawn( explosionPrefab );
		}
		else
		{
			PoolManager.Pools["Fireworks"].Despawn( transform );
			explosion = PoolManager.Pools["FireworkExplosions"].Spawn( explosionPrefab );
		}

		if( explosion )
		{
			explosion.position = transform.position;
			explosion.GetComponent<FireworkExplosion>().Replay( explosionColor );

			if( isBig )
				PoolManager.Pools["FireworkExplosionsBig"].Despawn( explosion, 5f );
			else
				PoolManager.Pools["FireworkExplosions"].Despawn( explosion, 5f );
		}

	}
}
