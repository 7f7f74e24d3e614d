/*
 * Keeps one persistent instance so that static helpers can reach a MonoBehaviour. SaveScreenshot
 * plays the attached audio, captures the screen, saves the file to the device gallery and then
 * calls back. MarkRateRewardGiven clears and saves the rating-reward flag half a second later.
 * Both need Awake to have run.
 */
using UnityEngine;
using System.Collections;
using System;




public class ScreenshotManager : MonoBehaviour {
	private static ScreenshotManager myInstance;
	
	private static string screenshotName = "VictoryScreenshot";
	private static string fileFormat = ".png";
	
	void Awake(){
		myInstance = this;
		DontDestroyOnLoad(this);
	}
	
	
	
	/// <summary>
	/// Must be run with StartCoroutine; the 3 s wait gives the capture time to be written under
	/// persistentDataPath before the gallery save reads it.
	/// </summary>
	public static IEnumerator SaveScreenshot(Action completeMethod){
		yield return new WaitForSeconds(.2f);
		if(RollAudio.isSoundOn()){
			myInstance.audio.Play();
		}
		Application.CaptureScreenshot(screenshotName + fileFormat);
		yield return new WaitForSeconds(3);
		EtceteraAndroid.saveImageToGallery(Application.persistentDataPath + "/" + screenshotName + fileFormat, "Victory Screenshot");
		yield return new WaitForSeconds(1);
		if(completeMethod != null)completeMethod();
	}
	
	public static void MarkRateRewardGiven(){
		myInstance.Invoke("DoMarkRateRewardGiven",.5f);
		
	}
	
	void DoMarkRateRewardGiven(){
		
		RollData.data.needToGiveRatingReward = false; 
		RollData.Save();
		Debug.Log("===> CONFIRMED REWARD GIVEN");
	}
}
