/*
 * Start creates one child AudioSource each for the win and lose clips, standardized through
 * RollAudio, so win and lose only have to play them.
 */
using UnityEngine;

public class ChallengeAudio : MonoBehaviour {
	
	public AudioClip challengeWin;
	public AudioClip challengeLose;

	AudioSource winSource;
	AudioSource loseSource;
	// Use this for initialization
	void Start () {
		winSource = setUpSound(challengeWin);
		loseSource = setUpSound(challengeLose);
	}
	
	/// <summary>
	/// Each clip gets its own child object, named after the clip, with priority 5 and full volume
	/// before standardization.
	/// </summary>
	AudioSource setUpSound(AudioClip clip){
		GameObject obj = new GameObject();
		obj.transform.parent = transform;
		obj.name ="Audio Source "+clip.name;
		
		AudioSource soundPlayer = obj.AddComponent<AudioSource>();
		soundPlayer.playOnAwake = false;
		soundPlayer.clip = clip;
		soundPlayer.volume = 1;
		soundPlayer.priority = 5;
		
		RollAudio.standardizeAudioSource(soundPlayer);
		
		return soundPlayer;
		
	}
	
	public void win(){
		winSource.Play();
	}
	
	public void lose(){
		loseSource.Play();
	}
}
