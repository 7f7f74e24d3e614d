/*
 * Dims the material of the object named our-hero while colliders on layer 9 are inside this
 * trigger, by tweening its color toward fadeAmmount and back to full brightness.
 * LevelManager.dimTriggerCount is shared by every LightChange, so overlapping zones dim only on
 * the first entry and brighten only when the last one is left.
 */
using UnityEngine;

public class LightChange : MonoBehaviour 
{
	public float fadeAmmount = 0.50f;
	public float fadeTime = 0.15f;
	private float fadeUpValue = 1.00f;
	
	private Material heroMaterial;

	void Start()
	{
		if( fadeAmmount > 1.00f )
			fadeAmmount = 1.00f;
		
		if( fadeAmmount < 0.00f )
			fadeAmmount = 0.00f;
		
		heroMaterial = GameObject.Find("our-hero").renderer.material;
	}
	
	void OnTriggerEnter( Collider c )
	{
		if( heroMaterial )
		{
			if( c.gameObject.layer == 9 )
			{
				if( LevelManager.dimTriggerCount == 0 )
				{
					iTween.ValueTo( gameObject , iTween.Hash(
						"onupdate", "setIntensity",
						"from", heroMaterial.color.r,
						"to", fadeAmmount,
						"time", fadeTime,
						"easeType", iTween.EaseType.easeInOutSine ));
				}
				LevelManager.dimTriggerCount ++;
			}
		}
	}

	void OnTriggerExit( Collider c )
	{
		if( heroMaterial )
		{
			if( c.gameObject.layer == 9 )
			{
				LevelManager.dimTriggerCount --;
				if( LevelManager.dimTriggerCount <= 0 )
				{
					iTween.ValueTo( gameObject , iTween.Hash(
						"onupdate", "setIntensity",
						"from", heroMaterial.color.r,
						"to", fadeUpValue,
						"time", fadeTime,
						"easeType", iTween.EaseType.easeInOutSine ));
					// Resetting to zero keeps the shared count from going negative after an exit
					// that had no matching entry.
					LevelManager.dimTriggerCount = 0;
				}
			}
		}
	}

	void setIntensity( float newValue )
	{
		// All three color channels get the same value, so the hero is tinted gray, and alpha stays
		// at 1.
		Color newHeroColor = new Color( newValue, newValue, newValue, fadeUpValue );
		heroMaterial.color = newHeroColor;
	}
}
