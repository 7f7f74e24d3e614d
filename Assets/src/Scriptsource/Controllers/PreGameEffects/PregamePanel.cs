/*
 * Plays the attached audio on wake and again 0.2 seconds after each enable when sound is on. It
 * also sets the render order of the text against the panel and of the title against the text.
 */
using UnityEngine;
using System.Collections;

public class PregamePanel : MonoBehaviour {
	public GameObject panelObject;
	public GameObject textObject;
	public GameObject titleText;
	public Transform focusPoint;
	
	void Awake() {
		if(RollAudio.isSoundOn()) {
			audio.Play();
		}
		// Setting this on the shared material affects every renderer that uses that material.
		textObject.renderer.sharedMaterial.renderQueue=3001;
		RollDisplay.SetRenderOrder(textObject,panelObject);
		RollDisplay.SetRenderOrder(titleText,textObject);
	}
	
	void OnEnable() {
		if(RollAudio.isSoundOn()) {
			StartCoroutine(playPopSound());
		}
	}
	IEnumerator playPopSound() {
		yield return new WaitForSeconds(0.2f);
		audio.Play();
	}
}
