/*
 * Debug keys for development builds that persist across scenes; in other builds the component
 * removes itself in Start. Backquote saves a timestamped PNG to persistentDataPath, Tab toggles
 * between freezing time and resuming at 0.6 speed, and Q hides or shows the object named
 * GUI_Layer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class DevScreenshot : MonoBehaviour 
{
	public int highResolutionMultiplier = 1;

	private bool paused;
	private bool guiHidden;
	private GameObject guiLayer;

	void Awake () 
	{
        DontDestroyOnLoad( this );
    }

    void Start()
    {
        if( !RollModel.isDevelopmentBuild )
            Destroy( this );
    }

    void Update()
    {
    	if( Input.GetKeyDown("`") )
		{
	        // A UTC timestamp down to ten-thousandths of a second gives each screenshot a distinct
	        // file name.
	        string screenshotPath = Path.Combine( Application.persistentDataPath, "screenshot_" + DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd-HH-mm-ss-ffff") + ".png" );
	        Application.CaptureScreenshot( screenshotPath, highResolutionMultiplier );
	        Debug.Log( "Saved screenshot: " + screenshotPath );
		}

    	if( Input.GetKeyDown( KeyCode.Tab ) )
    	{
    		if( paused )
    		{
				ShowGUI();
				paused = false;
				// Resuming sets the time scale to 0.6 rather than 1, and it also shows the GUI
				// again.
				Time.timeScale = 0.6f;
    		}
    		else
    		{
    			paused = true;
				Time.timeScale = 0.0f;
    		}
    	}

    	if( Input.GetKeyDown( KeyCode.Q ) )
    	{
			if( guiHidden )
				ShowGUI();
			else
				HideGUI();
    	}
	}

	void HideGUI()
	{
		// The found object is kept because GameObject.Find does not return inactive objects, and
		// ShowGUI needs this reference to reactivate it.
		guiLayer = GameObject.Find( "GUI_Layer" );

		if( guiLayer != null )
		{
			guiHidden = true;
			GameObject.Find( "GUI_Layer" ).SetActive(false); 
		}
	}

	void ShowGUI()
	{
		if( guiLayer != null )
			guiLayer.SetActive(true); 

		guiHidden = false;
	}

	IEnumerator ScreenshotEncode()
	{
		yield return new WaitForEndOfFrame();

        string screenshotPath = Path.Combine( Application.persistentDataPath, "screenshot_" + DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd-HH-mm-ss-ffff") + ".png" );
        Application.CaptureScreenshot( screenshotPath, highResolutionMultiplier );
        Debug.Log( "Saved screenshot: " + screenshotPath );
	}
}
