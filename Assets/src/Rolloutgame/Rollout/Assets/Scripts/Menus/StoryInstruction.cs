/*
 * Rocks tabletGraphic between 15 and -15 degrees about Z in a 0.8-second ping-pong loop while
 * enabled, and stops the tween on disable.
 */
using UnityEngine;

public class StoryInstruction : MonoBehaviour {

	public GameObject tabletGraphic;

	void OnEnable () {
		Animate();
	}

	void OnDisable() {
		StopAnimation();
	}

	public void Animate () {
		
		tabletGraphic.transform.localEulerAngles = CW.NewV3_Z(15);

		iTween.RotateTo(tabletGraphic, iTween.Hash("z",-15, "time",.8f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong, "ignoretimescale",true));

	}
	public void StopAnimation () {
		if ( tabletGraphic ) {
			iTween.Stop(tabletGraphic);
		}
	}
}
