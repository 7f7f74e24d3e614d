using UnityEngine;

//this was made for the kraken in creepy cult, grabbing the actor's audio probably isn't necessary
public class KrakenAudio : MonoBehaviour 
{
	void OnTriggerEnter(Collider c)
	{
		// Sound plays only when a collider on layer 9 enters.
		if (c.gameObject.layer == 9)
		{
			audio.Play();
		}
	}
}
