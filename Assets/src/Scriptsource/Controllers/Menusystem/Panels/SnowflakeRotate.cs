using UnityEngine;

public class SnowflakeRotate : MonoBehaviour {
	float rotationDirection = 1;
	float speedVariation = 1;
	bool isAnimating = false;
	
	// Use this for initialization
	void Awake () {
		// The direction is random per flake, and the speed ranges from 10 to 10.25 degrees per
		// second.
		if(CW.Chance()) rotationDirection = -1;
		speedVariation = Random.value*0.25f;
	}
	void OnEnable(){
		isAnimating = true;
	}
	void OnDisable(){
		isAnimating = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Multiplying by deltaTime makes the speed per second rather than per frame.
		if(isAnimating) transform.Rotate((Vector3.forward)*((10f+speedVariation)*rotationDirection*Time.deltaTime));
	}
}
