/*
 * Keeps only the title at index worldID and the flare named Flare_{world}_{level}, destroying the
 * rest. The subtitle shows a 1-based level number, so levelID 0 reads LEVEL 1.
 */
using UnityEngine;

public class WorldLevelHeader : MonoBehaviour 
{
	public GameObject[] worldTitles;
	public GameObject[] worldFlares;

	public SpriteText subTitle;


	public void Init(int worldID, int levelID)
	{
		for ( int i = 0; i < worldTitles.Length; i++ ) {
			if ( i != worldID ) {
				Destroy( worldTitles[i] );
			}
		}

		foreach ( GameObject flare in worldFlares ) {
			if ( flare.name != ("Flare_" + worldID+ "_" + levelID) ) {
				Destroy( flare );
			}
		}

		RollDisplay.SetTitleTextTheme(subTitle,worldID);
		subTitle.Text = "LEVEL " + (levelID+1);
	}

}
