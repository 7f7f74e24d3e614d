using UnityEngine;

//steers the story ball while the game is in play: by tilting the device, or with the on-screen joystick when the player chose touch;
//on the OUYA with the controller's left stick
public class BallControlStory : MonoBehaviour {
	/// <summary>
	/// steerForce is multiplied by the ball's mass below, so it acts as an acceleration and balls
	/// of any mass steer alike.
	/// </summary>
	public float steerForce = 30f;

	void FixedUpdate() {
		if (LevelManager.currentMode != RollEnums.GameMode.Story || !RollModel.gameInPlay || RollModel.gameIsPaused) {
			return;
		}
		//the level GUI is mirrored: the stick's x grows as the finger moves left
		float x = -JoystickControl.xVal;
		float y = JoystickControl.yVal;
		// the OUYA stick takes priority. Tilt replaces the on-screen joystick only when the
		// current player has chosen it.
		if (RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA) {
			x = OuyaInputManager.GetAxis("LX", OuyaSDK.OuyaPlayer.player1);
			y = OuyaInputManager.GetAxis("LY", OuyaSDK.OuyaPlayer.player1);
		} else if (RollData.CurrentPlayer().tiltToSteer) {
			x = Input.acceleration.x;
			y = Input.acceleration.y;
		}
		// the camera's right and forward are flattened onto the ground and normalized, so steering
		// stays relative to the view at any camera pitch.
		Transform view = Camera.mainCamera.transform;
		Vector3 right = new Vector3(view.right.x, 0, view.right.z).normalized;
		Vector3 forward = new Vector3(view.forward.x, 0, view.forward.z).normalized;
		rigidbody.AddForce((right * x + forward * y) * steerForce * rigidbody.mass);
	}
}
