/*
 * Picks one of materialOptions at random, assigns it as the target's shared material and returns
 * it.
 */
using UnityEngine;

public class RandomizeMaterial : MonoBehaviour
{
	public Material[] materialOptions;
	public GameObject targetObject;
	
	private int textureChoice;
	
	/// <summary>
	/// Without a target nothing is assigned, and the material at the last chosen index, zero at
	/// first, is returned.
	/// </summary>
	public Material randomizeMaterial()
	{
		if(targetObject)
		{
			textureChoice =  UnityEngine.Random.Range(0,materialOptions.Length);   
			targetObject.renderer.sharedMaterial = materialOptions[textureChoice];
		}
		
		return materialOptions[textureChoice];
	}
}
