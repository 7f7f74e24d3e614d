/*
 * Start gives each explosion point and each cloud point its own coroutine. Each one waits a random
 * delay under one second, then spawns its effect at the position read at Start, so the bursts are
 * staggered.
 */
using UnityEngine;
using System.Collections;

public class ValhalaExplode : MonoBehaviour 
{
	public Transform[] explosionPoints;
	public Transform[] cloudPoints;

	void Start() 
	{
		foreach (Transform t in explosionPoints)
		{
			StartCoroutine(delayExplode(t.position));
		}

		foreach (Transform t in cloudPoints)
		{
			StartCoroutine(delayCloud(t.position));
		}
	}

	IEnumerator delayExplode(Vector3 target)
	{
		yield return new WaitForSeconds(Random.value * 1.0f);
		
		RollFX.spawnExplosion(target);
	}

	IEnumerator delayCloud(Vector3 target)
	{
		yield return new WaitForSeconds(Random.value * 1.0f);
		RollFX.spawnCloudExplosionBig(target);
	}
}
