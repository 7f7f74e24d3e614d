/*
 * Deletes child objects named Cube, then removes this component.
 */
using UnityEngine;

public class Marker : MonoBehaviour 
{
	void Awake()
	{
		foreach( Transform child in transform )
		{
			if( child.gameObject.name == "Cube" )
				Destroy( child.gameObject );
		}
		
		Destroy( this );
	}
}
