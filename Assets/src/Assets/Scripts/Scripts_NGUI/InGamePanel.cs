/*
 * Base for sliding in-game panels. AnimateIn tweens the panel in from x 250 plus aspectOffset and
 * then calls PanelAdded. AnimateOut and TempOut tween it off to the left and then call RemovePanel
 * or Disable. All tweens ignore time scale, so panels move while the game is paused.
 */
using UnityEngine;

public class InGamePanel : MonoBehaviour {

	public void AnimateIn () {
		gameObject.SetActive(true);
		iTween.MoveFrom (gameObject, iTween.Hash (
			"x", 250f + RollDisplay.aspectOffset, 
			"time", RollDisplay.panelInTime,
			"easetype", RollDisplay.panelInTween,
			"ignoretimescale",true,
			"oncomplete", "PanelAdded",
			"oncompletetarget", gameObject
			));
	}

	public void AnimateOut () {
		iTween.MoveTo (gameObject, iTween.Hash (
			"x", -250f - RollDisplay.aspectOffset, 
			"time", RollDisplay.panelOutTime,
			"easetype", RollDisplay.panelOutTween,
			"ignoretimescale",true,
			"oncomplete","RemovePanel",
			"oncompletetarget",gameObject
			));
	}

	public void TempOut () {
		iTween.MoveTo (gameObject, iTween.Hash (
			"x", -250f - RollDisplay.aspectOffset, 
			"time", RollDisplay.panelOutTime * 0.3f,
			"easetype", iTween.EaseType.easeInSine,
			"ignoretimescale",true,
			"oncomplete","Disable",
			"oncompletetarget",gameObject
			));
	}

	/// <summary>
	/// Input-delegate overload: only a TAP event starts AnimateOut.
	/// </summary>
	public void AnimateOut(ref POINTER_INFO e) {
		if (e.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			AnimateOut();
		}
	}

	public virtual void PanelAdded () {
	}

	public virtual void RemovePanel () {
		// Passes 0 to CW.Set_X before deactivating; subclasses can replace this step, as
		// ChallengePregame does.
		CW.Set_X(0f, transform);
		gameObject.SetActive(false);
	}

	public virtual void Disable () {
		CW.Set_X(0f, transform);
		gameObject.SetActive(false);
	}
}
