/*
 * In the SnowCaves world, when CW.Chance(.7f) passes, it detaches from the camera and copies only
 * the camera's position each LateUpdate, not its rotation; it also lowers emission by 30% on
 * non-HQ devices.
 */
using UnityEngine;

public class Snow : MonoBehaviour {
	Transform camTransform;
	Transform myTransform;
	
	
	void Awake(){
		if(LevelManager.currentWorld == (int)LevelWorld.IDs.SnowCaves && CW.Chance(.7f)) {
			myTransform = transform;
			camTransform = myTransform.parent;
			myTransform.parent = camTransform.parent;
			if(!RollDisplay.HQcapable){
				particleSystem.emissionRate *= .7f;
			}
		}else{
			Destroy(gameObject);

		}
		
	}

	void LateUpdate(){
		myTransform.position = camTransform.position;
	}
}
