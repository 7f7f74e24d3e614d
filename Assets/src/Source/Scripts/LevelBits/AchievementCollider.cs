using UnityEngine;

public class AchievementCollider : MonoBehaviour
{
	public int[] generalAchievementIDs;
	public int[] levelAchievementIDs;
	public bool isChallengeObjective;	//ends game properly
	public bool willLoseChallenge;		//ends game improperly
	
	private void OnTriggerEnter(Collider c)
	{
		// Only colliders on layer 9 count. Each entry runs again, since nothing limits this to a
		// single trigger. Both challenge flags can be set, and then both run.
		if(c.gameObject.layer == 9)
		{
			//for finishing a challenge world
			if(isChallengeObjective)
			{
				LevelManager.IncrementChallenge();
			}
			
			//for failing a challenge world
			if(willLoseChallenge)
			{
				LevelManager.levelController.loseChallenge();
			}
			
			foreach(int i in generalAchievementIDs)
			{
				AchievementManager.IncrementAchievement(i);
			}
			foreach(int i in levelAchievementIDs)
			{
				AchievementManager.IncrementAchievement(i);
			}
		}
	}
}
