/*
 * Fades the global AudioListener volume through an iTween value tween that runs on the one
 * AudioHelper object, which survives scene loads. The static methods need an AudioHelper to have
 * run Awake first. Fade out snaps the volume to 1 and goes to 0, and fade in snaps it to 0 and
 * goes to 1.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour
{
	private static AudioHelper instance;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void FadeAudioOut()
	{
		FadeAudioOut(RollDisplay.loadFadeTime * 0.9f);
	}
	
	public static void FadeAudioOut(float fadeTime)
	{
		AudioListener.volume = 1f;
		FadeAudio(fadeTime, 0);
	}

	public static void FadeAudioIn()
	{
		FadeAudioIn(1.2f);
	}
	
	public static void FadeAudioIn(float fadeTime)
	{
		AudioListener.volume = 0;
		FadeAudio(fadeTime, 1);
	}

	static void FadeAudio(float fadeTime, float targetVolume)
	{
		// Ignoring timescale keeps fades running while the game is paused. Each tween step calls
		// UpdateGameVolume.
		iTween.ValueTo(instance.gameObject, iTween.Hash(
				"from", AudioListener.volume, "to", targetVolume,
				"time", fadeTime,
				"easetype", iTween.EaseType.easeInOutSine,
				"onupdatetarget", instance.gameObject,
				"onupdate", "UpdateGameVolume",
				"ignoretimescale", true));
	}
	
	private void UpdateGameVolume(float newVolume)
	{
		AudioListener.volume = newVolume;
	}
}
