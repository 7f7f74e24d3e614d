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
		target = transform.Find( "Target" );
	}
}
