/*
 * Runs in the loading scene. It mutes audio, applies the allowed orientations, shows the loading
 * image, runs garbage collection and resets control points. It then loads LevelManager.nextScene
 * only if that scene is in RollModel.levelWhitelist; otherwise it logs the request and goes to the
 * main menu.
 */
using UnityEngine;
using System;

public class Loader : MonoBehaviour 
{
	public PackedSprite loadingScreen;

    void Start()
    {

		AudioListener.volume = 0;

		RollDisplay.SetAllowedOrientations();
		
		LevelManager.loadScreen = loadingScreen;
		LevelManager.setLoadImage();
		
		GC.Collect();
        ControlPointManager.Reset();

		bool canLoad = false;
		foreach( string s in RollModel.levelWhitelist )
			if( s == LevelManager.nextScene )
			{
				canLoad = true;
				break;
			}
		
		if( canLoad )
			Application.LoadLevel( LevelManager.nextScene );
		else
		{
			Debug.Log( "Requested level not on whitelist! " + LevelManager.nextScene + " does not exist!" );
			LevelManager.goToMainMenuDirect();
		}
    }
}
