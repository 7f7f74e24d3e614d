using UnityEngine;

public class LevelDirection : MonoBehaviour 
{
    public Transform target
    {
        get;
        private set;
    }

	void Awake()
	{
		// The child named Target. It is null when there is no such child.
		target = transform.Find( "Target" );
	}

	//the ball entering this zone points the wrong-way arrow at the zone's target
	void OnTriggerEnter( Collider c )
	{
		if( c.CompareTag( "theBall" ) && LevelManager.levelController )
			LevelManager.levelController.wrongWayArrow.SetTarget( target );
	}
}
