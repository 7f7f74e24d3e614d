/*
 * Shared audio helpers: random pitch and volume ranges for variation, a fixed linear 3D falloff,
 * per-player sound settings saved on each change, and iTween volume fades.
 */
using UnityEngine;

public static class RollAudio
{
	public static float musicVolume = .65f;
	public static float getRandomPitch ()
	{
		// Float overload, so any value from 0.9 to 1.2 can be returned.
		return Random.Range (.9f, 1.2f);
	}
	public static float GetRandomVolume ()
	{
		return Random.Range (.6f, 1f);
	}
	public static void standardizeAudioSource (AudioSource target)
	{
		target.rolloffMode = AudioRolloffMode.Linear;
		// With linear rolloff a source plays at full volume within 75 units and falls to silence
		// at 250.
		target.minDistance = 75f;
		target.maxDistance = 250f;
	}
	public static bool isSoundOn ()
	{
		return RollData.CurrentPlayer ().soundFxOn;
	}

	public static bool isMusicOn ()
	{
		return RollData.CurrentPlayer ().musicOn;
	}

	public static void setSoundFX (bool newStatus)
	{
		RollData.CurrentPlayer ().soundFxOn = newStatus;
		// Each setting change is saved immediately.
		RollData.Save ();
	}
	
	public static void setMusic (bool newStatus)
	{
		RollData.CurrentPlayer ().musicOn = newStatus;
		RollData.Save ();
	}
	public static void FadeInAudio (AudioSource a)
	{
		// The fade takes 80% of the load fade time and ignores time scale, so it still runs while
		// the game is paused.
		iTween.AudioTo(a.gameObject, iTween.Hash("volume", 1, "time", RollDisplay.loadFadeTime * 0.8f, "easetype", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
	}
	public static void FadeOutAudio (AudioSource a)
	{
		iTween.AudioTo(a.gameObject, iTween.Hash("volume", 0, "time", RollDisplay.loadFadeTime * 0.8f, "easetype", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
	}
}
