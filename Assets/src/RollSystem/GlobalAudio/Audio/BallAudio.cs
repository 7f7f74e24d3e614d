using UnityEngine;

public class BallAudio : MonoBehaviour {
	
	/// <summary>
	/// These values index audioSources, so the array sizes below must equal the member count.
	/// </summary>
	private enum Sources {Rolling, Landing, Crashing, Boosting, Splashing};
	public AudioClip[] landSounds;	
	public AudioClip[] treeSounds;	
	public AudioClip[] bushSounds;	
	public AudioClip[] boostSounds;
	public AudioClip[] splashSounds;
	public AudioClip rollingBallClip;
	public AudioClip swimmingBallClip;
	public AudioClip skatingBallClip;
	public AudioClip respawnClip;
	
	private AudioSource[] audioSources = new AudioSource[5];
	private GameObject[] audioObjects = new GameObject[5];
	private bool audioFadeOut = true;
	
	private float soundPitch;
	
	private int randSound;
	
	void Start () {				
		for(int i = 0; i < audioSources.Length; i++){
			audioObjects[i] = new GameObject();
			audioObjects[i].name = "BallAudioSource";
			audioObjects[i].transform.parent = transform;
			audioObjects[i].transform.localPosition = new Vector3(0,0,0);
			audioSources[i] = audioObjects[i].AddComponent<AudioSource>();
			audioSources[i].volume = 1;
			audioSources[i].loop = false;
			audioSources[i].pan = 0;
			audioSources[i].playOnAwake = false;
			
			// A minDistance this large keeps the sounds at full volume wherever the listener is.
			audioSources[i].minDistance = 10000;
			audioSources[i].maxDistance = 1000000;
		}
		
		audioSources[(int)Sources.Rolling].clip = rollingBallClip;
		audioSources[(int)Sources.Rolling].loop = true;
		// Starts silent. FixedUpdate drives the volume from speed.
		audioSources[(int)Sources.Rolling].volume = 0;
		audioSources[(int)Sources.Rolling].Play();		
		
		
        // Only the looping source is muted here. One-shot sounds check isSoundOn on every call
        // instead.
        if(!RollAudio.isSoundOn()){
            audioSources[(int)Sources.Rolling].mute = true;

        }
	}
	
	void FixedUpdate () {		
		if(audioFadeOut){
			if(audioSources[(int)Sources.Rolling].volume > 0){				
				// Fades from full to silent in 10 fixed steps after leaving the ground.
				audioSources[(int)Sources.Rolling].volume -= 0.1f;
			}	
		}
		else if(rigidbody.velocity.magnitude < 30f){
			// Volume scales with speed up to 30, e.g. speed 15 gives 0.5.
			audioSources[(int)Sources.Rolling].volume = rigidbody.velocity.magnitude/30f;
		}else{
			//if it's super fast
			audioSources[(int)Sources.Rolling].volume = 1;
		}
	}	
	
	public void pause()
	{
		audioSources[(int)Sources.Rolling].Pause();
	}
	
	public void unPause()
	{
		audioSources[(int)Sources.Rolling].Play();
	}
	
	void OnCollisionEnter(Collision other){
		
		if(other.collider.gameObject.CompareTag("Tree")){			
			playSound("tree");
		}
			
			
		if(other.collider.gameObject.CompareTag("ground") || other.collider.gameObject.CompareTag("ice")){
			
			audioFadeOut = false;
			
			// Only hard landings play a sound, where vertical impact speed exceeds 25.
			if(other.relativeVelocity.y > 25){
				playEventSound(landSounds,audioSources[(int)Sources.Landing]);
			}			
		}			
	}
	
	void OnCollisionExit(Collision other){	
		if(other.collider.gameObject.CompareTag("ground") || other.collider.gameObject.CompareTag("ice")){
			
			audioFadeOut = true;
		}	
	}
	
	public void playSound(string theSound){
		
		if(RollAudio.isSoundOn()){
		
			switch(theSound){				
				case "tree":					
					// Trees make a sound only above speed 12.
					if (rigidbody.velocity.magnitude > 12){
						playEventSound(treeSounds,audioSources[(int)Sources.Crashing]);
					}	
					break;				
				case "bush":					
					playEventSound(bushSounds,audioSources[(int)Sources.Crashing]);	
					break;				
				case "boost":					
					// An empty boostSounds would make this index fail.
					randSound = Random.Range(0, boostSounds.Length);
					audioSources[(int)Sources.Boosting].PlayOneShot(boostSounds[randSound]);				
					break;				
				case "waterIn":
					audioSources[(int)Sources.Splashing].volume = 1;
					playEventSound(splashSounds,audioSources[(int)Sources.Splashing]);
					changeRollingSource(swimmingBallClip);
					break;
				case "waterOut":
					audioSources[(int)Sources.Splashing].volume = .5f;
					playEventSound(splashSounds,audioSources[(int)Sources.Splashing]);
					changeRollingSource(rollingBallClip);
					break;
				case "iceIn":
					changeRollingSource(skatingBallClip);
				break;
				
				case "iceOut":
					changeRollingSource(rollingBallClip);
				break;
				
			}			
		}
		
	}
	
	public void playWaterSplash(){
		if(RollAudio.isSoundOn()){
			audioSources[(int)Sources.Splashing].volume = 1;
			playEventSound(splashSounds,audioSources[(int)Sources.Splashing]);
			audioSources[(int)Sources.Splashing].volume = .5f;
		}
	}
	
	public void boostOverride(AudioClip overrideAudio){
		if(RollAudio.isSoundOn()){
			audioSources[(int)Sources.Boosting].PlayOneShot(overrideAudio);
		}
	}
	
	public void respawn(){
		if(RollAudio.isSoundOn()){
			audioSources[(int)Sources.Boosting].PlayOneShot(respawnClip);
		}
	}
	
	private void playEventSound(AudioClip[] possibleSounds,AudioSource soundSource){
		if(RollAudio.isSoundOn()){
			// Pitch is set on the shared source, so it also applies to later one-shots on that
			// source.
			soundSource.pitch = RollAudio.getRandomPitch();
			soundSource.PlayOneShot(possibleSounds[Random.Range(0,possibleSounds.Length)]);	
		}
	}
	
	private void changeRollingSource(AudioClip newClip){
		if(RollAudio.isSoundOn()){
			// Swapping the clip restarts the loop from its beginning.
			audioSources[(int)Sources.Rolling].clip = newClip;
			
			audioSources[(int)Sources.Rolling].Play();
		}
	}
}
