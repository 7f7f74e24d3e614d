/*
 * On start, squashes the object's z scale to 0.01 over 0.3 seconds.
 */
using UnityEngine;

public class ClothFall : MonoBehaviour 
{
	void Start () 
	{
		iTween.ScaleTo(gameObject, iTween.Hash("z", 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
	}
}
