/*
 * Replaces this placeholder object with an instance of originalPrefab at the same position,
 * rotation and parent, then destroys the placeholder. With HQonly set, no instance is made on
 * devices without HQ support. With removeRigidbody set, the copy's rigidbodies, audio sources and
 * CharacterDead components are removed and its colliders are disabled.
 */
using UnityEngine;

public class NestedPrefab : MonoBehaviour 
{
	public Transform originalPrefab;
	public bool HQonly;
	public bool removeRigidbody;
	public bool useNodeScale;
	public string defaultAnimation = string.Empty;

	// Use this for initialization
	void Start () 
	{
		if( HQonly )
		{
			if( RollDisplay.HQcapable && originalPrefab )
				createPrefab();
		}
		else if( originalPrefab )
			createPrefab();
		
		Destroy( gameObject );
	}

	void createPrefab()
	{
		Transform newPrefab = Instantiate( originalPrefab, transform.position, transform.rotation ) as Transform;
		
		if( useNodeScale )
			newPrefab.transform.localScale = transform.localScale;

		// The copy is moved to the placeholder's parent, so it stays in the hierarchy after the
		// placeholder is destroyed.
		newPrefab.parent = transform.parent;
		
		// An empty defaultAnimation skips playing an animation.
		if( defaultAnimation.Length > 0 )
			newPrefab.animation.Play( defaultAnimation );

		if( removeRigidbody )
		{
			Rigidbody[] bodies = newPrefab.GetComponentsInChildren<Rigidbody>();
			foreach( Rigidbody rb in bodies  )
				Destroy( rb );

			Collider[] cols = newPrefab.GetComponentsInChildren<Collider>();
			foreach( Collider c in cols  )
				c.enabled = false;

			AudioSource[] srcs = newPrefab.GetComponentsInChildren<AudioSource>();
			foreach( AudioSource src in srcs  )
				Destroy( src );
			
			CharacterDead[] monsterDeads = newPrefab.GetComponentsInChildren<CharacterDead>();
			foreach( CharacterDead md in monsterDeads  )
				Destroy( md );
		}

		newPrefab.position = transform.position;
		newPrefab.rotation = transform.rotation;
	}
}
