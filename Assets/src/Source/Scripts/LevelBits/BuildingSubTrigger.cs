/*
 * Passes trigger hits on a child collider to the parent's Building script. A hit from the object
 * named "our-hero" always counts. An object tagged deadAnimal counts only when its CharacterDead
 * allows destroying houses.
 */
using UnityEngine;

public class BuildingSubTrigger : MonoBehaviour {
	
	private Building parentScript;

	// Use this for initialization
	void Start () 
	{
		parentScript= transform.parent.gameObject.GetComponent<Building>();
	}
	
	void OnTriggerEnter (Collider collisionSource) {
		
		if (collisionSource.gameObject.name=="our-hero")
		{
			if (parentScript!=null)
			{
				parentScript.wasHitByBall(collisionSource);
			}
		}
		else if (collisionSource.gameObject.CompareTag("deadAnimal"))
		{
			CharacterDead d = collisionSource.gameObject.GetComponent<CharacterDead>();
			//only collide if dead character is a human
			if(d.canDestroyHouse && parentScript!=null)
			{
				parentScript.wasHitByBall(collisionSource);
			}
		}
		
	}//OnTriggerEnter
	
	void OnColliderEnter()
	{
	}//OnColliderEnter
}
