using UnityEngine;

public class SpriteXYZ : MonoBehaviour {
	
	private Transform mainCamera;
	private Transform thisTransform;
	
	// Use this for initialization
	void Start () {
	
		thisTransform = transform;
		// The camera is resolved once, so a later main camera change is not followed.
		mainCamera = Camera.mainCamera.transform;
		
	}
	
	void OnBecameVisible(){
		// Update runs only while the object is rendered.
		enabled = true;
	}
	
	void OnBecameInvisible(){
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		thisTransform.LookAt(mainCamera.position);
	}
}
