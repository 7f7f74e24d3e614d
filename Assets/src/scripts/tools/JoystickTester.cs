/*
 * Logs which of the first joystick's buttons, numbered 0 through 19, was pressed, which helps
 * check controller button mappings.
 */
using UnityEngine;

public class JoystickTester : MonoBehaviour 
{
	void Update ()
	{
		// GetKeyDown is true only on the frame a button goes down, so holding a button logs it
		// once. Each button is checked on its own, so several presses in the same frame each
		// produce a separate log line.
		if( Input.GetKeyDown( KeyCode.Joystick1Button0 ) )
			Debug.Log( "BTN 0" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button1 ) )
			Debug.Log( "BTN 1" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button2 ) )
			Debug.Log( "BTN 2" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button3 ) )
			Debug.Log( "BTN 3" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button4 ) )
			Debug.Log( "BTN 4" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button5 ) )
			Debug.Log( "BTN 5" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button6 ) )
			Debug.Log( "BTN 6" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button7 ) )
			Debug.Log( "BTN 7" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button8 ) )
			Debug.Log( "BTN 8" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button9 ) )
			Debug.Log( "BTN 9" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button10 ) )
			Debug.Log( "BTN 10" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button11 ) )
			Debug.Log( "BTN 11" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button12 ) )
			Debug.Log( "BTN 12" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button13 ) )
			Debug.Log( "BTN 13" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button14 ) )
			Debug.Log( "BTN 14" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button15 ) )
			Debug.Log( "BTN 15" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button16 ) )
			Debug.Log( "BTN 16" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button17 ) )
			Debug.Log( "BTN 17" );
		
		if( Input.GetKeyDown( KeyCode.Joystick1Button18 ) )
			Debug.Log( "BTN 18" );

		if( Input.GetKeyDown( KeyCode.Joystick1Button19 ) )
			Debug.Log( "BTN 19" );
	}
}
