/*
 * Spawns steam effects at intervals while the object is visible, at the FX_Origin child or at the
 * object itself when it has no children. The 1.5 s interval halves to 0.75 s on HQ devices, and a
 * random first delay within one interval keeps sources out of step.
 */
using UnityEngine;

public class SteamSource : MonoBehaviour {

	private Transform fxOrigin;
	private float initialTime;
	private float spawnTime = 1.5f;
	
	void Awake(){
		
		if(transform.childCount > 0){
			fxOrigin = transform.FindChild("FX_Origin").transform;
		}else{
			fxOrigin = transform;
		}
		if(RollDisplay.HQcapable){
			spawnTime *= .5f;
		}
		
		initialTime = UnityEngine.Random.value*spawnTime;
		
		
		
	}
	void OnBecameVisible(){
		BeginSteam();
	}
	
	void OnBecameInvisible(){
		EndSteam();
	}
	
	public void BeginSteam(){
		if(fxOrigin!= null){
			fxOrigin.gameObject.SetActive(true);
			CW.InvokeRepeatingSafe(this,SpawnSteam, initialTime, spawnTime);
		}
	}
	
	public void EndSteam(){
		
		// CancelInvoke stops every pending Invoke on this component, including the repeating
		// spawn.
		CancelInvoke();
	}
	
	void SpawnSteam(){
		RollFX.spawnSteam(fxOrigin.position);
		
	}
}
