/*
 * Plays a pooled firework burst with a random explosion sound. Awake collects the main, MiniBurst
 * and Sparkles particle systems, and destroys the sparkle system on devices without HQ support.
 * Replay(Color) recolors the main system and restarts it together with its children. The
 * parameterless Replay resets the color to white, restarts each collected system and plays the
 * clip that is already assigned.
 */
using UnityEngine;

public class FireworkExplosion : MonoBehaviour 
{
	public AudioClip[] explosionSounds;
	
	private ParticleSystem mainPS;
	private ParticleSystem burstPS;
	private ParticleSystem sparklePS;
	private ParticleSystem[] systems;
	
	void Awake()
	{
		mainPS = particleSystem;
		burstPS = transform.Find("MiniBurst").particleSystem;
		sparklePS = transform.Find("Sparkles").particleSystem;
		
		if( RollDisplay.HQcapable )
		{
			systems = new ParticleSystem[]{ mainPS, burstPS, sparklePS };
		}
		else
		{
			Destroy( sparklePS );
			systems = new ParticleSystem[]{ mainPS, burstPS };
		}
	}

	public void Replay( Color newColor )
	{
		mainPS.startColor = newColor;
		mainPS.Stop(true);
		mainPS.Play(true);

		audio.volume = RollAudio.GetRandomVolume();
		audio.pitch = RollAudio.getRandomPitch();
		audio.clip = explosionSounds.RandomItem();

		if( RollAudio.isSoundOn() )
			audio.Play();
	}

	public void Replay()
	{
		mainPS.startColor = Color.white;

		foreach( ParticleSystem ps in systems )
		{
			ps.Clear();
			ps.Stop();
			ps.Play();
		}
		
		audio.volume = RollAudio.GetRandomVolume();
		audio.pitch = RollAudio.getRandomPitch();
		audio.Play();
	}
}
