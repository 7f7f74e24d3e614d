/*
 * Bootstraps the game once: on the first Awake it copies the inspector values into the static
 * RollModel, RollStore and RollDisplay settings and initializes the model. In development builds
 * it then applies the store, UI and graphics overrides, keeps the screen awake and loads the
 * RollMenu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettings : MonoBehaviour 
{
	public int buildNumber;
	public RollEnums.RollRelease releaseVersion;

	public bool isDevelopmentBuild;

	public bool fakeStoreServer;
	public bool forceBigUI;
	public bool forceLowQualityGraphics;
	public bool forceSuperHighQualityGraphics;

	public List<StoreProduct> releaseProducts;
	public List<StoreProduct> masterProductList;
	
	public string[] sceneWhitelist;

	void Awake()
	{
		if( !RollModel.gameHasInitialized )
		{
			RollModel.buildNumber = buildNumber;
			
			RollModel.releaseVersion = releaseVersion;

			RollModel.isDevelopmentBuild = isDevelopmentBuild;

			RollStore.releaseProducts = releaseProducts;
			RollModel.InitializeWhitelist( sceneWhitelist );
			RollModel.initializeGame();

            if( isDevelopmentBuild )
            {
				if( fakeStoreServer )
					foreach( StoreProduct p in RollStore.releaseProducts )
						p.confirmed = true;

				if( forceBigUI )
					RollDisplay.useBigUI = true;

				if( forceLowQualityGraphics )
					RollDisplay.HQcapable = false;

				if( forceSuperHighQualityGraphics )
					RollDisplay.superHQcapable = true;
            }

            RollDisplay.ScreenCanSleep(false);
			Application.LoadLevel( "RollMenu" );
		}

		// This runs whether or not initialization happened, so a copy of this object never
		// outlives its first Awake, including copies placed in later scenes.
		Destroy( gameObject );
	}
}
