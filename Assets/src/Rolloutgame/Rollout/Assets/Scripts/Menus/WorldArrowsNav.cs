/*
 * Places the world navigation arrows under owner and gives both arrows the world's material. Taps
 * go to menuSystem.ChangeWorld with 0 for back and 1 for forward.
 */
using UnityEngine;

public class WorldArrowsNav : MonoBehaviour 
{

	public RollSprite leftArrow;
	public RollSprite rightArrow;
	
	private MenuSystem menuSystem;
	private int worldID;
	
	// Init
	
	public void Init(MenuSystem menuSystem, int newWorldID, Transform owner)
	{	
		this.menuSystem = menuSystem;
		worldID = newWorldID;
		
		transform.parent = owner;
		transform.localPosition = new Vector3(1.6f, 70.0f, 0);
		
		Material worldIcon = Resources.Load("Materials/Menus/Menus-WM_W"+worldID) as Material;
		
		leftArrow.SetTapDelegate( prevWorld,true,true );
		rightArrow.SetTapDelegate( nextWorld,true,true );

		leftArrow.renderer.sharedMaterial = worldIcon;
		rightArrow.renderer.sharedMaterial = worldIcon;

		RollDisplay.setScaleByDevice( leftArrow.transform );
		RollDisplay.setScaleByDevice( rightArrow.transform );

		// The right arrow is removed for the last world: with four challenge menus, worldID 3
		// loses it (3 >= 3). The left arrow is always kept.
		if (worldID >= ( menuSystem.challengeMenus.Length - 1 ) ) {
			Destroy ( rightArrow.gameObject );
		}
	}
	
	// Communication
	
	private void prevWorld () {
		if ( menuSystem != null ) {
			menuSystem.ChangeWorld(0);
		}
	}
	
	private void nextWorld () {
		if ( menuSystem != null ) {
			menuSystem.ChangeWorld(1);
		}
	}
	
}
