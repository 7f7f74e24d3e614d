/*
 * Floating on-screen joystick. A press on startTouchBtn during play shows it at the touch point,
 * and Update follows the first touch (or mouse release on desktop) until the press ends.
 * PositionUpdate keeps the thumb within radius and publishes its offset divided by radius in the
 * static xVal and yVal. The static instance lets ForceHide and Remove reach the control from other
 * code.
 */
using UnityEngine;

public class JoystickControl : MonoBehaviour {

	public static JoystickControl instance;
	public static bool isEnabled {get; private set;}

	public UIButton3D startTouchBtn;

	public float radius;
	/// <summary>
	/// Squared radius cached so the per-frame check needs no square root; for example, radius 30
	/// under the 0.8 small-UI scale becomes 24, giving 576.
	/// </summary>
	private float sqrRadius;

	private Touch touch;
	private bool trackingTouch;

	private Transform joystick;
	private Transform joystickGroup;
	private float downScale = 0.8f;

	public static float xVal {get; private set;}
	public static float yVal {get; private set;}

	private void Awake () {
		instance = this;
		joystickGroup = transform.Find("JoystickGroup");
		joystick = transform.Find("JoystickGroup/JoystickThumb");
		if (!RollDisplay.useBigUI) {
			joystickGroup.transform.localScale = CW.NewV3(downScale);
			radius *= downScale;
		}
		sqrRadius = Mathf.Pow(radius, 2f);
		joystickGroup.gameObject.SetActive(false);
		startTouchBtn.SetInputDelegate(TouchChange);
	}

	private void TouchChange (ref POINTER_INFO p) {
		if (p.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			// Further presses are ignored while a touch is already tracked.
			if (RollModel.gameInPlay && !trackingTouch) {
				ShowControl(RollDisplay.GetTouchPosition(p.origPos));
				trackingTouch = true;
			}
		}
	}

	void Update () {
		if (RollModel.gameInPlay) {
			if (Input.touchCount > 0) {
				touch = Input.touches[0];
				if (touch.phase == TouchPhase.Ended && trackingTouch) {
					HideControl();
				}
				else if (trackingTouch) {
					PositionUpdate(RollDisplay.GetTouchPosition(touch));
				}
			}
			if (RollDisplay.isDesktop && trackingTouch) {
				if (Input.GetMouseButtonUp(0)) {
					HideControl();
				}
				else {
					PositionUpdate(RollDisplay.GetTouchPosition(touch));
				}
			}
		}
	}

	private void PositionUpdate (Vector3 position) {
		Vector3 newPos = position * RollDisplay.overallAspectMultiplier;
		CW.SetLocal_XY (joystick, joystickGroup.localPosition.x - newPos.x, newPos.z - joystickGroup.localPosition.y);

		Vector2 localVector = new Vector2(joystick.localPosition.x, joystick.localPosition.y);
		float sqrMag = localVector.SqrMagnitude();

		// When the thumb is outside the circle, it is aimed from the center at its dragged world
		// position, moved by Translate with CW.NewV3_Z(radius) in its own space, and then has its
		// rotation cleared.
		if (sqrMag > sqrRadius) {
			Vector3 newPosition = joystick.position;
			CW.SetLocal_XY (joystick, 0f, 0f);
			joystick.LookAt(newPosition);
			joystick.Translate(CW.NewV3_Z(radius));
			joystick.localRotation = Quaternion.identity;
		}
		// For example, a thumb at local x 12 with radius 24 gives xVal 0.5.
		xVal = joystick.localPosition.x / radius;
		yVal = joystick.localPosition.y / radius;
	}

	public void ShowControl (Vector3 position) {
		isEnabled = true;
		Vector3 newPos = position * RollDisplay.overallAspectMultiplier;
		CW.SetLocal_XY (joystickGroup, newPos.x, newPos.z);
		CW.SetLocal_XY (joystick, 0f, 0f);
		joystickGroup.gameObject.SetActive(true);
	}

	public void HideControl () {
		isEnabled = false;
		joystickGroup.gameObject.SetActive(false);
		trackingTouch = false;
		// Zeroed so anything reading xVal and yVal sees no input once the control hides.
		xVal = 0f;
		yVal = 0f;
	}

	public static void ForceHide () {
		if (instance != null) {
			instance.HideControl();
		}
	}

	public static void Remove () {
		if (instance != null) {
			instance.HideControl();
			Destroy(instance.gameObject);
		}
	}
}
