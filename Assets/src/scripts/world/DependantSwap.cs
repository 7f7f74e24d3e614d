/*
 * Swaps a dependant object for a prepared replacement. Start creates the replacement hidden.
 * swapDependant moves it onto the dependant, hides the dependant, shows the replacement, can spawn
 * points, and increments each listed achievement. The activeInHierarchy check stops later calls
 * from swapping or scoring again.
 */
using UnityEngine;

public class DependantSwap : MonoBehaviour
{
	public GameObject dependant;
	public GameObject dependantReplacement;
	public bool doesAddPoints;
	public int pointValue;
	public int[] levelAchievementIDs;
	private int originalLayer;
	private GameObject replacementInstance;
	
	void Start()
	{
		replacementInstance = Instantiate( dependantReplacement, dependant.transform.position, dependant.transform.rotation) as GameObject;
		replacementInstance.SetActive( false );
	}

	public void swapDependant()
	{
		if( dependant && replacementInstance && dependant.activeInHierarchy )
		{
			replacementInstance.transform.position = dependant.transform.position;
			replacementInstance.transform.rotation = dependant.transform.rotation;
			dependant.SetActive( false );
			replacementInstance.SetActive( true );
			
			if( doesAddPoints )
				RollFX.spawnPoints( pointValue, replacementInstance.transform.position );
			
			foreach( int achievementID in levelAchievementIDs )
				AchievementManager.IncrementAchievement(achievementID);
		}
	}
}
