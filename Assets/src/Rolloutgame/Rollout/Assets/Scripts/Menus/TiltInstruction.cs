/*
 * Pulses the object's Y scale between 0.04 and 0.095 in a 0.8-second ping-pong loop while enabled,
 * starting from a fixed scale each time.
 */
using UnityEngine;

public class TiltInstruction : MonoBehaviour {

	void OnEnable () {
		Animate();
	}

	void OnDisable() {
		StopAnimation();
	}

	public void Animate () {

		transform.localScale = new Vector3 (0.18f,0.04f,0.18f);
		iTween.ScaleTo(gameObject, iTween.Hash("y",0.095f, "time",.8f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong, "ignoretimescale",true));

	}
	public void StopAnimation () {
		iTween.Stop(gameObject);
	}


}
