/*
 * Loops a tap gesture on handSkew while enabled. TapDown squashes Y to 3.2 in 0.3 s, and TapUp
 * returns it to 3.5 in 0.3 s. TapPause then tweens to the same 3.5 for 1.5 s, which acts as a wait
 * before TapDown runs again.
 */
using UnityEngine;

public class TouchBrakeInstruction : MonoBehaviour {

	public GameObject handSkew;

	void OnEnable () {
		Animate();
	}
	
	void OnDisable() {
		StopAnimation();
	}

	public void Animate (  ) {

		handSkew.transform.localScale = CW.NewV3( 3.5f );

		TapDown();
	}

	public void TapDown () {

		// oncompletetarget sends the callback to this object, because the tween itself runs on
		// handSkew.
		iTween.ScaleTo(handSkew,iTween.Hash("y",3.2f,"time",.3f, "easetype", iTween.EaseType.easeInSine,"oncomplete","TapUp", "oncompletetarget",gameObject,"ignoretimescale",true));

	}

	public void TapUp () {

		iTween.ScaleTo(handSkew,iTween.Hash("y",3.5f,"time",.3f, "easetype", iTween.EaseType.easeOutSine,"oncomplete","TapPause", "oncompletetarget",gameObject,"ignoretimescale",true));

	}

	public void TapPause () {

		iTween.ScaleTo(handSkew,iTween.Hash("y",3.5f,"time",1.5f, "easetype", iTween.EaseType.linear,"oncomplete","TapDown", "oncompletetarget",gameObject,"ignoretimescale",true));

	}

	public void StopAnimation () {
		iTween.Stop(handSkew);
	}


}
