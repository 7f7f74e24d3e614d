/*
 * Holds inspector settings for an iTween pan and has no methods of its own.
 */
using UnityEngine;

public class IntroPan : MonoBehaviour 
{
	public GameObject endPoint;
	public bool followLook;
	public int time = 4;
	public iTween.EaseType easetype = iTween.EaseType.easeInOutQuad;
	public int extraWaitCount = 300;

}
