/*
 * Hides its object five seconds after it starts, in Story mode only; in other modes it stays
 * visible.
 */
using UnityEngine;
using System.Collections;

public class BuildingDead : MonoBehaviour {
	private int aliveTime = 5;

	IEnumerator Start()
	{
		if(aliveTime > 0 && LevelManager.currentMode == RollEnums.GameMode.Story)
		{
			yield return new WaitForSeconds(aliveTime);
			gameObject.SetActive(false);
		}
	}
}
