/*
 * Scrolls a credits list back and forth. StartRoll tweens the scroll position to 1 and on
 * completion calls RollBack, which tweens it to 0 and calls StartRoll again, so the loop runs
 * until Clean stops it. Touching the list stops the tween, and releasing it resumes the roll in
 * the last direction after two seconds. Init must be called before Open so the touch handler is
 * registered. The panel also hosts toggles for several RollModel modes and a jump to another
 * scene.
 */
using UnityEngine;

public class RollingCredits : MonoBehaviour {
	
	public Transform creditsAssembly;
	public AudioClip pootBtnSound;
	public UIScrollList scrollManager;
	public AudioClip pootBtnSoundOff;
	public AudioClip wilhelmBtnSound;
	public AudioClip wilhelmBtnSoundOff;
	public AudioClip sparkleBtnSound;
	public AudioClip sparkleBtnSoundOff;
	MenuSystem menuSystem;
	/// <summary>
	/// True while rolling toward the end. It decides which tween resumes after the user lets go.
	/// </summary>
	bool scrollDown;
	
	public void Init (MenuSystem menuSystem)
	{
		this.menuSystem = menuSystem;
		scrollManager.AddInputDelegate(UserInteract);
	}
	
	void UserInteract(ref POINTER_INFO pi) {
		if(pi.evt==POINTER_INFO.INPUT_EVENT.RELEASE||pi.evt==POINTER_INFO.INPUT_EVENT.RELEASE_OFF) {
			if(scrollDown) {
				// Resumes the roll in the direction it was going when the user grabbed the list.
				CW.InvokeSafe(this,StartRoll,2f);
			} else {
				CW.InvokeSafe(this,RollBack,2f);
			}
		} else if (pi.evt==POINTER_INFO.INPUT_EVENT.PRESS || pi.evt==POINTER_INFO.INPUT_EVENT.DRAG || pi.evt==POINTER_INFO.INPUT_EVENT.TAP) {
			Clean();
		}
	}
	
	public void Open(float delay) {
		scrollManager.ScrollPosition = 0;
		scrollDown = true;
		CW.InvokeSafe(this,StartRoll,delay);
	}
	
	void StartRoll() {
		scrollDown = true;
		iTween.ValueTo(gameObject,iTween.Hash(
				"from",scrollManager.ScrollPosition,
				"to",1,
				"time",TweenTime(scrollManager.ScrollPosition,1),
				"easetype",iTween.EaseType.linear,
				"onupdate","UpdateListPosition",
				"oncomplete","RollBack",
				"oncompletetarget",gameObject
	     ));
	}
	
	void RollBack() {
		scrollDown = false;
		iTween.ValueTo(gameObject,iTween.Hash(
				"from",scrollManager.ScrollPosition,
				"to",0,
				"time",TweenTime(scrollManager.ScrollPosition,0),
				"easetype",iTween.EaseType.linear,
				"onupdate","UpdateListPosition",
				"oncomplete","StartRoll",
				"oncompletetarget",gameObject
	     ));
	}
	
	void UpdateListPosition(float f) {
		scrollManager.ScrollPosition = f;
	}
	
	float TweenTime(float b, float a) {
		// The duration scales with the distance left, 100 seconds for the full span from 0 to 1.
		// From 0.4 to 1 that is 60 seconds, and the clamp keeps short moves at 0.2 seconds or
		// more.
		float t = Mathf.Abs(a - b)*100;
		return CW.Clamp(t,0.2f,1000);
	}
	
	public void Clean() {
		// Stops the running tween and cancels invokes on this behaviour, so a touch freezes the
		// list where it is.
		iTween.Stop(gameObject);
		CancelInvoke();
	}
	
	public void ToggleAllPootMode()
	{
		if(RollModel.allPootMode) {
			RollModel.allPootMode = false;
			audio.PlayOneShot(pootBtnSoundOff);
		} else {
			RollModel.allPootMode = true;
			audio.PlayOneShot(pootBtnSound);
		}
	}
	
	public void ToggleSparkleVision()
	{
		if(RollModel.sparkleVision==null){
			// Sparkle vision is a spawned object kept across scene loads, and the toggle reads
			// whether that object exists rather than a flag.
			RollModel.sparkleVision = CW.NewGO("GUI/SparkleVision",CW.NewV3_Z(0.6f));
			DontDestroyOnLoad(RollModel.sparkleVision);
			audio.PlayOneShot(sparkleBtnSound);
		} else {
			Destroy(RollModel.sparkleVision);
			audio.PlayOneShot(sparkleBtnSoundOff);
		}
	}
	
	public void ToggleWilhelmMode()
	{
		if(RollModel.wilhelmMode) {
			RollModel.wilhelmMode = false;
			audio.PlayOneShot(wilhelmBtnSoundOff);
		} else {
			RollModel.wilhelmMode = true;
			audio.PlayOneShot(wilhelmBtnSound);
		}
	}
	
	public void EasterJalrano() {
		menuSystem.fadeOutMusic();
		LevelManager.loadLevelDirect("EasterJalrano");
	}
}
