/*
 * Moves an on-screen pointer with the first OUYA player's left stick and turns button presses into
 * taps on the RollSprite under it. Awake creates the pointer object and copies the inspector mask
 * into a static field, so Awake must run before the static Enable, Disable or Click are called.
 * Enable shows the pointer and sets the flag that Update checks. On any release other than
 * Droid_OUYA the static methods return at once and Update does nothing.
 */
using UnityEngine;

public class VirtualPointer : MonoBehaviour 
{
	public LayerMask castingMask;
	public static Transform virtualPointer;
	public static bool pointerEnabled;
	/// <summary>
	/// Clamp limits for the pointer's world position, applied on both sides: x stays within
	/// -174..174 and y within -98..98.
	/// </summary>
	static float boundsX = 174;	
	static float boundsY = 98;
	
	static float xMove;
	static float yMove;
	
	static RaycastHit hitInfo;

	/// <summary>
	/// Static copy of castingMask, so the static Click can raycast without an instance.
	/// </summary>
	static LayerMask castingLayers;

	void Awake()
	{
		
		castingLayers = castingMask;

		virtualPointer = CW.NewGO("GUI/VirtualPointer",transform).transform;
		virtualPointer.transform.localPosition = CW.NewV3_Z(0.5f);

		virtualPointer.gameObject.SetActive(false);
	}

	// Translate with stick
	void Update()
	{
		if (pointerEnabled && RollModel.releaseVersion == RollEnums.RollRelease.Droid_OUYA ) {
		
			xMove = Input.GetAxis("Horizontal") * 4;
			yMove = Input.GetAxis("Vertical") * 4;

			//Left Stick input
			xMove = OuyaInputManager.GetAxis("LX", OuyaSDK.OuyaPlayer.player1) * 4;
			yMove = OuyaInputManager.GetAxis("LY", OuyaSDK.OuyaPlayer.player1) * 4;

			// Stick values are scaled by 4, so a full deflection moves the pointer 4 units per
			// frame. Clamping follows: for example, an x of 176 after the move is set back to 174.
			virtualPointer.Translate(new Vector3(xMove,yMove,0));
	
			// Bounds Check X
			if (virtualPointer.position.x < (boundsX * -1)) {
				virtualPointer.Set_X(boundsX * -1);
			}
		
			if (virtualPointer.position.x > boundsX) {
				virtualPointer.Set_X(boundsX);
			}
			
			//Bounds Check Y
			if (virtualPointer.position.y < (boundsY * -1)) {
				virtualPointer.Set_Y(boundsY * -1);
			}
			
			if (virtualPointer.position.y > boundsY) {
				virtualPointer.Set_Y(boundsY);
			}
		
			//OUYA Button Input
			if ( OuyaInputManager.GetButtonDown("O", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("U", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("Y", OuyaSDK.OuyaPlayer.player1) || OuyaInputManager.GetButtonDown("A", OuyaSDK.OuyaPlayer.player1) || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3") || Input.GetButtonDown("Jump") ) {
				Click();
			}
		}
	}

	public static void Enable () {
		
		if ( RollModel.releaseVersion != RollEnums.RollRelease.Droid_OUYA ) {
			return;
		}
		pointerEnabled = true;

		virtualPointer.gameObject.SetActive( true );
	}

	public static void Disable () {
		
		if ( RollModel.releaseVersion != RollEnums.RollRelease.Droid_OUYA ) {
			return;
		}
		pointerEnabled = false;

		virtualPointer.gameObject.SetActive( false );
	}

	public static void Click ( ) {

		if ( RollModel.releaseVersion != RollEnums.RollRelease.Droid_OUYA ) {
			return;
		}

		Debug.Log("Virtual click");
		// Casts 200 units straight along +Z from the pointer. Only the first collider hit on
		// castingLayers is checked, and it counts only if it carries a RollSprite.
		if (Physics.Raycast(virtualPointer.transform.position, Vector3.forward, out hitInfo, 200, (int) castingLayers)) {
			RollSprite hitSprite = hitInfo.collider.GetComponent<RollSprite>();

			if (hitSprite) {
				Debug.Log("Hit sprite: " + hitSprite.gameObject.name);
				hitSprite.ActivateImmediately();
			}
		}
	}

}
