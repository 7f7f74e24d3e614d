using UnityEngine;

public class SpriteXZ : MonoBehaviour {
	
	private Transform mainCamera;
	private Transform thisTransform;
	
	// Use this for initialization
	void Start () {
		
		thisTransform = transform;
		// Starts disabled until first visible.
		mainCamera = Camera.mainCamera.transform;
		enabled = false;
	}
	
	void OnBecameVisible(){
		enabled = true;
	}
	
	void OnBecameInvisible(){
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		 
		// Keeping its own height turns it only about the vertical axis.
		thisTransform.LookAt(new Vector3(mainCamera.position.x, transform.position.y, mainCamera.position.z));
	}
}
