/*
 * Turns a horizontal swipe into a world change. A move of more than 5% of the screen width to the
 * left calls ChangeWorld(1), and one to the right calls ChangeWorld(0). On desktop the mouse is
 * measured on button release, while a touch is measured on every move of the first finger.
 */
using UnityEngine;

public class SlideTracker : MonoBehaviour {
	public GameObject buttonController;
	
	MenuSystem menuSystem;
	float firstTouch;
	float secondTouch;
	float slideLeft;
	float slideRight;
	Vector3 slideStart;
	Vector3 slideEnd;
	float slideDist;
	bool isDesktop;
	
	void Start () {
		// On a screen 1080 pixels wide the threshold is 54 pixels each way.
		slideRight = Mathf.Round(Screen.width*0.05f);
		slideLeft = slideRight*-1;
		menuSystem = RollModel.menuSystem;
		isDesktop = RollDisplay.isDesktop;
	}
	
	// Update is called once per frame
	void Update () {
		if(isDesktop) {
			if(Input.GetMouseButtonDown(0))
			{
				slideStart = Input.mousePosition;
			}
			if(Input.GetMouseButtonUp(0))
			{
				slideEnd =  Input.mousePosition;
				slideDist = Mathf.Round(slideEnd.x-slideStart.x);
				slideMenu(slideDist);
			}
		}
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began)
			{
				slideStart = Input.GetTouch(0).position;
			}
			if(touch.phase == TouchPhase.Moved )
			{
				slideEnd = Input.GetTouch(0).position;
				slideDist = Mathf.Round(slideEnd.x-slideStart.x);
				slideMenu(slideDist);
			}
		}
	}
	
	void slideMenu(float myNum) {
			if(myNum < slideLeft) {
				menuSystem.ChangeWorld(1);
			} else if(myNum > slideRight) {
				menuSystem.ChangeWorld(0);
			}
			slideStart = Input.mousePosition;
	}
}
