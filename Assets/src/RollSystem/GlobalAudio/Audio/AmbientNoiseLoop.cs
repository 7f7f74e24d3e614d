using UnityEngine;

public class AmbientNoiseLoop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Checked once at Start. Toggling sound later does not unmute or mute this loop.
		if(!RollAudio.isSoundOn()){
           	audio.mute = true;
        }
	}
}
