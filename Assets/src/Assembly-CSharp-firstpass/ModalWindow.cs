using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using RollSaveData;

using UnityEngine;

/// <summary>
/// Single shared popup that shows one message at a time with a button set chosen by ModalType.
/// </summary>
public class ModalWindow : MonoBehaviour
{
	/// <summary>
	/// The different types of modal windows.
	/// </summary>
	public enum ModalType
	{
		Alert 	= 0,
		Reset 	= 1,
		Unlock 	= 2,
		Store 	= 3,
		Confirm = 4
	}
	
	/// <summary>
	/// Reference to the ModalWindow singleton.
	/// </summary>
	public static ModalWindow instance { get; private set; }
	
	/// <summary>
	/// Is this modal window visible?
	/// </summary>
	public static bool isOpen { get; private set; }
	
	/// <summary>
	/// Is this modal window currently dismissing?
	/// </summary>
	public static bool isDismissing { get; private set; }
	
	/// <summary>
	/// The type of this modal window.
	/// </summary>
	private ModalType modalType;
	
	/// <summary>
	/// The callback method that will be called upon the window's dismissal.
	/// </summary>
	private Action dismissDelegate;

	/// <summary>
	/// Whether or not to use the dismiss relegate.
	/// </summary>
	private bool useDismissDel;
	
	/// <summary>
	/// The Message.
	/// </summary>
	private SpriteText windowMessage;
	
	/// <summary>
	/// Buttons
	/// </summary>
	private RollSprite storeButton;
	private RollSprite unlockButton;
	private RollSprite resetButton;
	private RollSprite cancelButton;
	private RollSprite okButton;
	private RollSprite goButton;
	private RollSprite backButton;
	private RollSprite[] allButtons;
	
	/// <summary>
	/// The fade out sprite.
	/// </summary>
	private PackedSprite modalFade;
	
	/// <summary>
	/// The message's default Y position
	/// </summary>
	private float messageY;
	
	/// <summary>
	/// The scale of the message; this can be changed
	/// depending on whether or not we're on retina or 
	/// not.
	/// </summary>
	private float messageScale = 1.0f;
	
	private bool payDialogue;
	
	/// <summary>
	/// Control Groups
	/// </summary>
	private ControlGroup alertControls;
	private ControlGroup unlockControls;
	private ControlGroup storeControls;
	private ControlGroup resetControls;
	private ControlGroup confirmControls;
	
	/// <summary>
	/// Init function to be called from RollMenuMaster.
	/// </summary>
	public static void Init()
	{
		// Scene code reaches the window through this static reference, so Init must run before any
		// Display call.
		instance = CW.NewGO<ModalWindow>("GUI/ModalWindow");
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	public void Awake()
	{
		// The fade sprite is a separate object, so it needs its own DontDestroyOnLoad to survive
		// scene loads with the window.
		DontDestroyOnLoad(this);
		modalFade = CW.NewGO<PackedSprite>("GUI/ModalFade");
		modalFade.gameObject.SetActive(false);
		DontDestroyOnLoad(modalFade);
		
		// Window message
		windowMessage = this.transform.Find("MessageText").GetComponent<SpriteText>();
		
		// Buttons
		storeButton 	= this.transform.Find("StoreButton").GetComponent<RollSprite>();
		unlockButton 	= this.transform.Find("UnlockButton").GetComponent<RollSprite>();
		resetButton 	= this.transform.Find("CommitButton").GetComponent<RollSprite>();
		cancelButton 	= this.transform.Find("CancelButton").GetComponent<RollSprite>();
		okButton 		= this.transform.Find("OkButton").GetComponent<RollSprite>();
		goButton 		= this.transform.Find("GoButton").GetComponent<RollSprite>();
		backButton 		= this.transform.Find("BackButton").GetComponent<RollSprite>();
		// Every button, so SetButtonsActive and SetButtonsVisible can switch all of them before
		// Activate turns the wanted ones back on.
		allButtons 		= new RollSprite[]{storeButton, unlockButton, resetButton, cancelButton, okButton, goButton, backButton};
		
		// Button groups
		alertControls 	= new ControlGroup(new List<RollSprite>{okButton});
		unlockControls 	= new ControlGroup(new List<RollSprite>{cancelButton, unlockButton});
		storeControls 	= new ControlGroup(new List<RollSprite>{cancelButton, storeButton});
		resetControls 	= new ControlGroup(new List<RollSprite>{cancelButton, resetButton});
		confirmControls = new ControlGroup(new List<RollSprite>{cancelButton, goButton});
		
		// Approximately 1.3x sprite on retina.
		if(RollDisplay.useBigUI)
		{
			messageScale = 1.3f;
		}
		
		okButton.SetTapDelegate(Dismiss, true, true);
		
		cancelButton.SetTapDelegate(Dismiss, true, true);
		backButton.SetTapDelegate(Dismiss, false, false);
		
		// Captured before Deactivate, which moves the message back to this height after a long
		// text was raised.
		messageY = windowMessage.transform.localPosition.y;
		Deactivate();
	}
	
	/// <summary>
	/// This method is called every frame.
	/// <summary>
	private void Update()
	{
		// Escape closes any open type, the same as a cancel or OK tap; the guard in Dismiss stops
		// a second close during the out animation.
		if(Input.GetKeyDown(KeyCode.Escape) && isOpen)
		{
			Dismiss();
		}
	}
	
	/// <summary>
	/// Display the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
	public void Display(string message)
	{
		// A request made while a window is open is dropped, not queued.
		if(isOpen)
		{
			return;
		}
	
		modalType 				= ModalType.Alert;
		windowMessage.Text 		= message;		
		Display();
		
		ControlPointManager.EnterGroup(alertControls);
	}
	
	/// <summary>
	/// Display the modal window with the specified text and commit button.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="commitMethod">Commit method.</param>
	public void DisplayUnlock(string message, Action commitMethod)
	{
		if(isOpen)
		{
			return;
		}
		
		modalType = ModalType.Unlock;
		
		// The button is reused between calls, so old callbacks are cleared before the new commit
		// callback is added.
		unlockButton.ResetDelegates();
		unlockButton.SetTapDelegate(commitMethod);
		unlockButton.SetTapDelegate(Dismiss, true, true);
	
		windowMessage.Text 		= message;
		Vector3 oldPos = windowMessage.transform.localPosition;
	
		// Messages longer than three lines are moved up 3 units; Deactivate puts them back at
		// messageY.
		if(windowMessage.GetDisplayLineCount() > 3)
		{
			windowMessage.transform.localPosition = new Vector3(oldPos.x, oldPos.y + 3.0f, oldPos.z);
		}
		
		Display();
		
		ControlPointManager.EnterGroup(unlockControls);
	}
	
	/// <summary>
	/// Display the modal window with text and a link to the store.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="commitMethod">Commit method.</param>
	public void DisplayStoreLink(string message, Action commitMethod)
	{
		if(isOpen)
		{
			return;
		}
		
		modalType = ModalType.Store;
		
		storeButton.ResetDelegates();
		storeButton.SetTapDelegate(commitMethod);
		storeButton.SetTapDelegate(Dismiss, true, true);
	
		windowMessage.Text 		= message;
		Vector3 oldPos = windowMessage.transform.localPosition;
	
		if(windowMessage.GetDisplayLineCount() > 3)
		{
			windowMessage.transform.localPosition = new Vector3(oldPos.x, oldPos.y + 3.0f, oldPos.z);
		}

		Display();
		
		ControlPointManager.EnterGroup(storeControls);
	}
	
	/// <summary>
	/// Display the modal window with the specified text and commit button.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="commitMethod">Commit method.</param>
	public void DisplayReset(string message, Action commitMethod)
	{
		if(isOpen)
		{
			return;
		}
		
		modalType = ModalType.Reset;
		
		resetButton.ResetDelegates();
		resetButton.SetTapDelegate(commitMethod, true, true);
		resetButton.SetTapDelegate(Dismiss);
	
		windowMessage.Text 		= message;
		Vector3 oldPos = windowMessage.transform.localPosition;	
		
		if(windowMessage.GetDisplayLineCount() > 3)
		{
			windowMessage.transform.localPosition = new Vector3(oldPos.x, oldPos.y + 3.0f, oldPos.z);
		}
		
		Display();
		
		ControlPointManager.EnterGroup(resetControls);
	}
	
	/// <summary>
	/// Display the modal window with the specified text and commit button.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="commitMethod">Commit method.</param>
	public void DisplayConfirm(string message, Action commitMethod)
	{
		if(isOpen)
		{
			return;
		}
		
		modalType = ModalType.Confirm;
		
		goButton.ResetDelegates();
		goButton.SetTapDelegate(commitMethod, true, true);
		goButton.SetTapDelegate(Dismiss);
	
		windowMessage.Text 		= message;
		Vector3 oldPos = windowMessage.transform.localPosition;	
		
		if(windowMessage.GetDisplayLineCount() > 3)
		{
			windowMessage.transform.localPosition = new Vector3(oldPos.x, oldPos.y + 3.0f, oldPos.z);
		}
		
		Display();
		
		ControlPointManager.EnterGroup(confirmControls);
	}
	
	/// <summary>
	/// Display this modal window with an animation and model fading.
	/// </summary>
	private void Display()
	{
		// isOpen is set before the tween starts so that any Display call made during the pop-in is
		// rejected.
		isOpen = true;
		// Input stays off until the scale tween finishes and EnableControlPoint runs, so taps
		// during the pop-in are ignored.
		ControlPointManager.Disable();
		
		Activate();
		
		// The whole window grows from 0.1 to messageScale, which is 1.3 on big UI, so the buttons
		// are scaled as well.
		CW.SetLocalScale(transform, .1f);		
		ModalFadeTo(0.85f, 0.3f, null);

		iTween.ScaleTo(gameObject, 
			iTween.Hash("time", 0.9f,
					"scale", CW.NewV3(messageScale), 
					"easetype", iTween.EaseType.easeOutElastic,
					"ignoretimescale", true,
					"oncomplete", "EnableControlPoint"
				)
			);
	}
	
	/// <summary>
	/// Call back method from displaying the modal window.
	/// </summary>
	private void EnableControlPoint()
	{
		ControlPointManager.Enable();
	}
	
	/// <summary>
	/// Dismisses this window, calling Clean at the end.
	/// Fading also occurs if we're not already dismissing.
	/// </summary>
	public void Dismiss()
	{
		// Repeated taps or Escape during the 0.4 s shrink do nothing, because isDismissing stays
		// true until Clean runs.
		if(isOpen && !isDismissing)
		{
			isDismissing = true;
			// The buttons are switched off first so that no tap can fire a commit callback while
			// the window shrinks.
			SetButtonsActive(false);
			
			// Stops the opening scale tween, if one is running, so it cannot finish and call
			// EnableControlPoint during the dismissal.
			iTween.Stop(gameObject);
			// The 0.2 s fade ends before the 0.4 s shrink, so the fade is hidden before Clean
			// deactivates the window.
			ModalFadeTo(0.0f, 0.2f, DeactivateFade);
			
			iTween.ScaleTo(gameObject, 
				iTween.Hash("time", 0.4f,
						"scale", CW.NewV3(0.01f),
						"easetype", iTween.EaseType.easeInQuint,
						"oncomplete", "Clean",
						"ignoretimescale", true
						)
				);
			
			ControlPointManager.ExitCurrent();
		}
	}
	
	private void BlockInput()
	{
	}
	
	/// <summary>
	/// Dismisses this window, but uses the set delegate.
	/// </summary>
	private void DelDismiss()
	{
		// The flag makes Clean call dismissDelegate after the window closes.
		useDismissDel = true;
		Dismiss();
	}
	
	/// <summary>
	/// Dismisses this window, calling Deactivate and possibly the delegate at
	/// the end.
	/// </summary>
	private void Clean()
	{
		// The open flags are cleared before the delegate runs, so the delegate can open another
		// window without being rejected.
		isDismissing = false;
		isOpen = false;
		
		Deactivate();
		
		if(useDismissDel && dismissDelegate != null)
		{
			dismissDelegate();
		}
		
		// Both values are reset after each close, so a delegate never carries over to a later
		// window.
		dismissDelegate = null;
		useDismissDel = false;	
	}
	
	/// <summary>
	/// Sets the modal window buttons' active or inactive.
	/// </summary>
	/// <param name="setTo">If set to <c>true</c> set to.</param>
	private void SetButtonsActive(bool setTo)
	{
		foreach(RollSprite r in allButtons)
		{
			r.SetActive(setTo);
		}
	}
	
	/// <summary>
	/// Sets the modal window buttons' visible or not.
	/// </summary>
	/// <param name="setON">If set to <c>true</c> set on.</param>
	private void SetButtonsVisible(bool setON)
	{
		foreach(RollSprite r in allButtons)
		{
			r.gameObject.SetActive(setON);
		}
	}
	
	/// <summary>
	/// Activate this window in the correct manner.
	/// </summary>
	public void Activate()
	{
		this.gameObject.SetActive(true);
		// Everything is hidden first, then only the buttons for modalType are shown; the back
		// button is visible for every type.
		SetButtonsVisible(false);
		
		backButton.gameObject.SetActive(true);
		
		switch(modalType)
		{
			case ModalWindow.ModalType.Alert:
				okButton.gameObject.SetActive(true);
				break;
			case ModalWindow.ModalType.Reset:				
				resetButton.gameObject.SetActive(true);
				cancelButton.gameObject.SetActive(true);
				break;
			case ModalWindow.ModalType.Confirm:
				goButton.gameObject.SetActive(true);
				cancelButton.gameObject.SetActive(true);
				break;
			case ModalWindow.ModalType.Unlock:				
				unlockButton.gameObject.SetActive(true);
				cancelButton.gameObject.SetActive(true);
				break;
			case ModalWindow.ModalType.Store:
				storeButton.gameObject.SetActive(true);
				cancelButton.gameObject.SetActive(true);
				break;
			// Unknown types fall back to the alert layout.
			default:
				okButton.gameObject.SetActive(true);
				break;
		}
		
		SetButtonsActive(true);
	}
	
	/// <summary>
	/// Actions to occur when deactivating this modal window
	/// </summary>
	public void Deactivate()
	{
		Vector3 oldPos = windowMessage.transform.localPosition;
		windowMessage.transform.localPosition = new Vector3(oldPos.x, messageY, oldPos.z);
	
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fade this window to a certain alpha.
	/// </summary>
	/// <param name="endAlpha">End alpha.</param>
	/// <param name="fadeTime">Fade time.</param>
	private void ModalFadeTo(float endAlpha, float fadeTime, EZAnimation.CompletionDelegate onComplete)
	{
		// An inactive fade is set to alpha 0 before it is shown, so each open fades in from
		// transparent and not from its last alpha.
		if(!modalFade.gameObject.activeInHierarchy)
		{
			modalFade.color = CW.NewColor(modalFade.color, 0.0f);
			modalFade.gameObject.SetActive(true);
		}
		
		FadeSprite.Do(modalFade, EZAnimation.ANIM_MODE.FromTo, modalFade.color, CW.NewColor(modalFade.color, endAlpha), EZAnimation.sinusInOut, fadeTime, 0.0f, null, onComplete);
	}
	
	/// <summary>
	/// Call back method for deactivating the fade.
	/// </summary>
	/// <param name="a">EZAnimation.</param>
	private void DeactivateFade(EZAnimation a)
	{
		// Runs when the fade-out ends, so the dark overlay does not stay active at alpha 0.
		modalFade.gameObject.SetActive(false);
	}
}
