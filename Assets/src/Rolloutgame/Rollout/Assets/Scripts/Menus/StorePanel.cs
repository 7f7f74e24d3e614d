/*
 * Base for store panels that pop in and shrink away with iTween; buttons in allButtons are turned
 * on only after the pop-in ends. AnimateIn scales from 0.1 to messageScale, and on completion
 * EnableControlPoint turns the buttons on. AnimateOut turns them off and shrinks to 0.01, then
 * Clean resets both flags and hides the object. Both animations ignore time scale, so they still
 * run with Time.timeScale at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorePanel : MonoBehaviour 
{
	public float messageScale = 1;	

	protected List<RollSprite> allButtons = new List<RollSprite>();

	public bool isOpen {get; private set;}
	public bool isDismissing {get; private set;}
	
	public void AnimateIn () {

		Activate();
		isOpen = true;

		CW.SetLocalScale( transform, 0.1f);
	
		if ( RollDisplay.useBigUI ) {
			messageScale = 1.12f;
		}

		iTween.ScaleTo(gameObject,
		               iTween.Hash("time",.9f,"scale", CW.NewV3(messageScale),
		            	"easetype", iTween.EaseType.easeOutElastic, 
		            	"ignoretimescale",true,
		            	"oncomplete", "EnableControlPoint"));
	}
	
	public void AnimateOut () {

		// Ignores calls on a closed panel and repeat calls during the shrink, so Clean runs once
		// per dismissal.
		if ( isOpen && !isDismissing ) {	

			isDismissing = true;

			SetButtonsActive(false);

			iTween.Stop(gameObject);
			iTween.ScaleTo(gameObject,iTween.Hash(
				"time",.4f,
				"scale", CW.NewV3(0.01f),
				"easetype", iTween.EaseType.easeInQuint,
				"oncomplete", "Clean",
				"ignoretimescale",true));
		}
	}

	void EnableControlPoint () {
		SetButtonsActive(true);
	}

	void SetButtonsActive ( bool setTo ) {
		foreach ( RollSprite button in allButtons ) {
			button.SetActive(setTo);
		}
	}

	void Clean (  ) {
		isDismissing = false;
		isOpen = false;
		Deactivate();
	}

	public void Deactivate () {
		gameObject.SetActive(false);
	}

	public void Activate () {
		gameObject.SetActive(true);
	}

	public virtual void Refresh () { // Parent to override fill
	}
}
