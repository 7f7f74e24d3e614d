/*
 * Destroys its whole GameObject on devices without HQ support; otherwise it removes only this
 * component.
 */
using UnityEngine;

public class QualityDependent : MonoBehaviour 
{
	void Awake()
	{
		if( !RollDisplay.HQcapable )
			Destroy( gameObject );
		else
			Destroy( this );
	}
}
