/*
 * Turns a sprite object into a tappable button. A UIButton3D input delegate sends TAP events to
 * ActivateImmediately, which acts on the current mode: it runs tap callbacks, opens a modal window
 * or runs a disabled callback. The Set*Delegate methods choose the mode and make sure the button
 * and collider exist, while SetEnabled switches between that mode and Disabled. After each
 * activation, input stays locked until an iTween punch finishes or a 0.3 s delayed reset fires. A
 * child AudioSource plays the click, and a sparkle effect is created or destroyed to match the
 * sparkle flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RollSprite : MonoBehaviour {
	/// <summary>
	/// Set by btnSetup and used by SetActive, so the button must be set up first, through
	/// createButton or any Set*Delegate call.
	/// </summary>
	public BoxCollider bx {get;private set;}
	public UVcord overrideCordinates;
	public bool createButton;
	public RollEnums.CursorDirection cursorDirection;
	public float aspectRatio = 1;
	
	UIButton3D btn;
	RollEnums.BtnMode btnMode;
	/// <summary>
	/// Mode to restore on SetEnabled(true); setMode writes it together with btnMode, and
	/// SetModeDisabled keeps it while the button is Disabled.
	/// </summary>
	RollEnums.BtnMode previousBtnMode;
	private Action disabledMethod;
	/// <summary>
	/// Callbacks accumulate: every SetTapDelegate call appends one, and only ResetDelegates clears
	/// them.
	/// </summary>
	private List<Action> tapMethods = new List<Action>();
	private bool doAnimate;
	/// <summary>
	/// Cleared at each activation and set again by ResetAfterInput, so taps that arrive during the
	/// feedback are ignored.
	/// </summary>
	private bool canReceiveInput = true;
	private string modalMessage;
	private Action modalMethod;
	private bool doesSparkle;
	private GameObject buttonSparkles;
	private AudioSource soundPlayer;
	private bool  playSound;
	
	void Awake(){
		btn = this.gameObject.GetComponent<UIButton3D>();
		if(createButton)btnSetup();
		soundPlayer = CW.NewComponentGO<AudioSource>("ButtonAudio");
		soundPlayer.transform.parent = this.transform;
		soundPlayer.clip = Resources.Load("Audio/GenericButton") as AudioClip;
		soundPlayer.playOnAwake = false;
		
	}
	void OnEnable(){
		RefreshSparkles();
	}
	void RefreshSparkles(){
		
		// The sparkle object is created once and reused; turning sparkle off destroys it, and
		// enabling it later makes a new one.
		if(doesSparkle){
			if(buttonSparkles == null){
				buttonSparkles = CW.NewGO("GUI/HollySparkles", transform);
				buttonSparkles.transform.localPosition = CW.NewV3_Z(-1);
			}
			// A random start time of up to 10 s keeps several sparkling buttons out of step.
			buttonSparkles.GetComponent<ParticleSystem>().time = UnityEngine.Random.value*10;
		}
		else if(buttonSparkles != null)
			Destroy(buttonSparkles);
			
	}
	public void SetSparkle(bool toOn){
		if(toOn){
			doesSparkle = true;
			RefreshSparkles();
		}
		else{
			doesSparkle = false;
			RefreshSparkles();
		}
	}
	/// <summary>
	/// Called by Awake and by each Set*Delegate method; an existing UIButton3D or BoxCollider is
	/// reused, so repeat calls only register InputDel again.
	/// </summary>
	void btnSetup(){
		if(!btn){
			btn = this.gameObject.AddComponent<UIButton3D>();
		}
		btn.SetInputDelegate(InputDel);
		bx = this.gameObject.GetComponent<BoxCollider>();
		if(bx == null){
			bx = this.gameObject.AddComponent<BoxCollider>();
			// A newly added collider gets one extra unit of depth on z.
			bx.size += new Vector3(0,0,1);
		}
			
	}
	public void SetActive(bool on){
		bx.enabled = on;
	}
	/// <summary>
	/// Enabling restores the mode saved before disabling; disabling switches to Disabled, where a
	/// tap only runs disabledMethod. Both tint the material, if a MeshRenderer exists.
	/// </summary>
	public void SetEnabled(bool setON){
        Color btnColor;
		if(setON){
            btnColor =CW.NewColor(.5f, 1);
			btnMode = previousBtnMode;
		}
		else{
            btnColor =CW.NewColor(.5f, .5f);
			SetModeDisabled();
		}
		MeshRenderer mr = GetComponent<MeshRenderer>();
			if(mr != null)mr.material.color =  btnColor;
				
	}
	private void SetEnabled(bool setOn, Action disabledAction){
		disabledMethod = disabledAction;
		SetEnabled(setOn);
	}
	void setMode(RollEnums.BtnMode newMode){
		btnMode = newMode;
		previousBtnMode = newMode;
	}
	/// <summary>
	/// Skipping the save when already Disabled keeps the real mode: Delegate, then disable,
	/// disable, enable, still returns to Delegate.
	/// </summary>
	private void SetModeDisabled(){
		if(btnMode != RollEnums.BtnMode.Disabled)previousBtnMode = btnMode;
		btnMode = RollEnums.BtnMode.Disabled;
	}
	public void SetDisabledDelegate(Action disabledAction){
		disabledMethod = disabledAction;
	}
	public void SetTapDelegate(Action newMethod){
		// Reuses the current doAnimate value and always turns the sound on.
		SetTapDelegate(newMethod,doAnimate,true);
	}
	public void SetTapDelegate(Action newMethod,bool doAnimate,bool playSound){
		this.playSound = playSound;
		setMode(RollEnums.BtnMode.Delegate);
		this.doAnimate = doAnimate;
		tapMethods.Add(newMethod);
		btnSetup();
	}
	public void SetModalDelegate(string message){
		SetModalDelegate(message,doAnimate,true);
	}
	public void SetModalDelegate(string message, bool doAnimate,bool playSound)
	{
		this.playSound = playSound;
		setMode(RollEnums.BtnMode.ModalMessage);
		modalMessage = message;
		this.doAnimate = doAnimate;
		btnSetup();
	}
	public void SetModalDelegate(string message,Action newMethod){
		SetModalDelegate(message,newMethod, doAnimate);
	}
	public void SetModalDelegate(string message,Action newMethod,bool doAnimate){
		// This overload always turns the sound on, while the three-argument message overload lets
		// the caller choose.
		this.playSound = true;
		setMode(RollEnums.BtnMode.Modal);
		modalMessage = message;
		modalMethod = newMethod;
		this.doAnimate = doAnimate;
		btnSetup();
	}
	
	/// <summary>
	/// Returns to Sprite mode, where a tap does nothing except lock input for 0.3 s.
	/// </summary>
	public void ResetDelegates(){
		tapMethods.Clear();
		modalMethod = null;
		setMode(RollEnums.BtnMode.Sprite);
	}
	/// <summary>
	/// Only TAP events act; other pointer events are ignored.
	/// </summary>
	private void InputDel(ref POINTER_INFO p){
		if(p.evt == POINTER_INFO.INPUT_EVENT.TAP){
			if(canReceiveInput)
			{
				ActivateImmediately();
			}
		}
	}
	/// <summary>
	/// Code can call this to act like a tap; it honours the same input lock.
	/// </summary>
	public void ActivateImmediately(){
		if(canReceiveInput){
			canReceiveInput = false;

			switch(btnMode){
			case RollEnums.BtnMode.Delegate:
				foreach(Action method in tapMethods){
					method();
				}
				PlaySound();
				break;
			
			// Modal mode runs the tap callbacks first, then opens the modal window with
			// modalMessage and modalMethod.
			case RollEnums.BtnMode.Modal:
				foreach(Action method in tapMethods){
					method();
				}
				ModalWindow.instance.DisplayReset(modalMessage, modalMethod);
				PlaySound();
				break;
			case RollEnums.BtnMode.ModalMessage:
				ModalWindow.instance.Display(modalMessage);
				PlaySound();
				break;
			// Disabled mode plays no sound.
			case RollEnums.BtnMode.Disabled:
				if(disabledMethod != null)disabledMethod();
				break;
			}
			
			// The punch only runs in the interactive modes; its oncomplete message calls
			// ResetAfterInput by name when the 0.6 s punch ends, which unlocks input.
			if(doAnimate && (btnMode != RollEnums.BtnMode.Sprite && btnMode != RollEnums.BtnMode.Disabled)){
				iTween.PunchScale(gameObject, iTween.Hash(
					"amount", CW.NewV3(0.5f*transform.lossyScale.x),
					"time", 0.6f,
					"ignoretimescale", true,
					"islocal", true,
					"oncomplete", "ResetAfterInput"
					));
					
			}else{
				// Without animation, input unlocks after 0.3 s.
				CW.InvokeSafe(this, ResetAfterInput,0.3f);
			}
		}
	}
	void PlaySound(){
		if(playSound && RollAudio.isSoundOn()){
			soundPlayer.Play();
		}
	}
	void Sparkle(){
		
	}
	
	void ResetAfterInput(){
		canReceiveInput = true;
	}
}
