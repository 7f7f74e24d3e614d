using UnityEngine;

using RollSaveData;

public static class RollDisplay
{
	// Global Aspect Ratio Variables
	
		public static float screenAspect;		// Save current screen aspect ratio on start
		public static bool screenMasked;		// See if the screen is non-native and being retrofitted
		public static float aspectOffset;		// How much to move objects off 1.3 aspect ratio
		public static float screenWidth;		// Pixel Width 
		public static float screenHeight;		// Pixel Height
	
	// Position math variables
		
		private static float screenAspectMin = 1.32f;		
		/// <summary>
		/// The minimum sits just under 4:3, so aspectOffset can go slightly negative (about -1.3 at
		/// 1.32), moving objects the other way.
		/// </summary>
		private static float screenAspectMax = 1.79f;		
		private static double defaultAspect = 1.3333333333333333;		
		/// <summary>
		/// 130.9 / 1.3333 gives about 98.175 world units of offset per unit of aspect above 4:3. At
		/// 16:9 (1.778) Init gets (1.778 - 1.333) * 98.175 ≈ 43.6, and at the 1.79 cap about 44.8.
		/// </summary>
		private static float aspectMultiplier = (float)(130.9 / defaultAspect);		
		public static float overallAspectMultiplier = 201.09372f;		// Global Multiplier, dynamically set in Camera component
	
		public static bool isDesktop = false;		// Variable determines special desktop handling
		
	// Graphics Quality Settings
	
		// Forcing all devices to use HQCapability, reasoning:
		// 	This should always stay at 20 FPS when Mesh Combine is switched on 
		// (I only say this because it will always be quicker to target just one setting instead of two or three...which makes development time cheaper)
		
		public static bool HQcapable = true;		// Is this device capable of running in HQ
		public static bool superHQcapable = false;		// Is this device capable of "super HQ"
	
	// Handle Retina HUD Switch
		
		public static float phoneScale = 1.6f;			// How much should larger logos/buttons be scaled on iPhone4/iPad2/Nexus
	
		public static bool useBigUI = false;
	
	// Forcing Mesh Combine on everywhere for debug
	
		public static bool meshCombineOn = true;										// Are we using mesh combine
		
	// Load / Save Settings
	
		public static float loadFadeTime = 0.6f;
		
		public static float panelInTime = 1.4f;
		public static float panelOutTime = 0.6f;
		public static iTween.EaseType panelInTween = iTween.EaseType.easeOutElastic;
		public static iTween.EaseType panelOutTween = iTween.EaseType.easeInCubic;
	
	// End Game Actions
	
		public static PanelButtons currentPanelButtons;


	/// <summary>
	/// Call this before anything else in this class. screenWidth, screenHeight and screenAspect
	/// start at zero, so GetTouchPosition would divide by zero and the width helpers would return
	/// 0.
	/// </summary>
	public static void Init ()
	{
			
		// If we're running on desktop, flag it		
		if (SystemInfo.deviceType == DeviceType.Desktop)
			isDesktop = true;
		
		// Override by going HQ on desktop.
		if (isDesktop && RollModel.isDevelopmentBuild)
			HQcapable = true;
		
		// Get the pixel height and width of the screen
		RollDisplay.screenWidth = Screen.width;
		RollDisplay.screenHeight = Screen.height;
		
		// Get that as a normalized ratio
		RollDisplay.screenAspect = RollDisplay.screenWidth / RollDisplay.screenHeight;
		
		Debug.Log("Screen aspect is " + RollDisplay.screenAspect);
		
		// If we don't fit in the acceptable area, then we need to adjust
		if (RollDisplay.screenAspect > screenAspectMax)
		{
			// Only the wide case sets screenMasked. The narrow clamp below leaves it false.
			RollDisplay.screenMasked = true;
			// From here screenAspect no longer equals screenWidth / screenHeight. GetTouchPosition
			// and the width helpers use this clamped value.
			RollDisplay.screenAspect = screenAspectMax;
			Debug.Log("Masking to " + RollDisplay.screenAspect);
		}
		else if (RollDisplay.screenAspect < screenAspectMin)		// Not sure if we need to mask in the other direction, but doing it anyway.
		{
			RollDisplay.screenAspect = screenAspectMin;
			Debug.Log("Forcing to " + RollDisplay.screenAspect);
		}

		// Do the offset based on aspect
		RollDisplay.aspectOffset = (float)((RollDisplay.screenAspect - defaultAspect) * aspectMultiplier);
		
		// Set the graphics quality based on platform
		setQuality();
		
		string[] bypassFonts = new string[5] {"Body_QueueBypass", "Header_0_QueueBypass", "Header_1_QueueBypass", "Header_2_QueueBypass", "Header_Red_QueueBypass"};
		string[] normalFonts = new string[5] {"Body", "Header_0", "Header_1", "Header_2", "Header_Red"};
		
		// Bypass fonts get a higher queue than normal fonts, so they draw after them.
		SetFontDepth(bypassFonts, 3020);
		SetFontDepth(normalFonts, 3000);

		// Set the Orientation Allowed
		SetAllowedOrientations();
	}
	
	static void SetFontDepth(string[] names, int depth)
	{
		foreach (string name in names)
		{
			// Each name must exist as a Material under a Resources "fonts" folder. Otherwise the
			// cast gives null and the next line throws.
			Material mat = Resources.Load("fonts/" + name) as Material;
			// This changes the loaded asset, so every renderer sharing the material is affected.
			mat.renderQueue = depth;
		}
	}
	
	static void setQuality()
	{
		// Default mode is HQ for everyone.  Downsize guarantees >25fps on all devices...
		// Calculations thinks all FPS are around 60fps worse case on all devices + mask off 
		// Downsize to 20 if SQ.
		
		// Make sure to set GarbageCollector to Incremental in Player Settings.

        if (HQcapable)
		{
			Debug.Log("Running in HQ Mode");
			// 0 keeps full-resolution textures. 1 drops one mip level, halving texture size.
			QualitySettings.masterTextureLimit = 0;
			// HQ doubles the effect count multiplier.
			RollFX.countMultiplier = 2;
		}
		else
		{
			Debug.Log("Running in SQ Mode");
			QualitySettings.masterTextureLimit = 1;
			RollFX.countMultiplier = 1;
		}
	}
	
	// General Functions

		public static float getScreenWidthInWU()
		{
			return RollDisplay.screenAspect * overallAspectMultiplier;
		}
		
		public static void SetOrientationLock(bool toOn)
		{
			if (toOn)
			{
				// Get the current orientation, and only allow that one to be future options
				switch (Screen.orientation)
				{
					case ScreenOrientation.LandscapeLeft : 
						Screen.autorotateToLandscapeLeft = true;
						Screen.autorotateToLandscapeRight = false;
						break;
					
					case ScreenOrientation.LandscapeRight : 
						Screen.autorotateToLandscapeLeft = false;
						Screen.autorotateToLandscapeRight = true;
						break;
					
					// Any portrait, face-up or unknown orientation locks to LandscapeLeft.
					default : 
						Screen.autorotateToLandscapeLeft = true; 
						Screen.autorotateToLandscapeRight = false;
					break;
				}
				
				// Portrait stays off in every branch, matching SetAllowedOrientations.
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
			}
			else
			{
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
			}
		}
		
		/// <summary>
		/// Returns the same value as getScreenWidthInWU.
		/// </summary>
		public static float getScreenWidth()
		{
			return overallAspectMultiplier * RollDisplay.screenAspect;
		}
		
		/// <summary>
		/// With the multiplier at 201.09 and aspect 1.778, the width is about 357.5 units. A column
		/// width of 100 then gives 3 columns.
		/// </summary>
		public static int GetColumnCount(float width)
		{
			// Takes the WIDTH of the column one passes in to count how manpy columns to display
			return Mathf.FloorToInt((overallAspectMultiplier * screenAspect) / width);
		}
	
	// Positioning
	
		public static void aspectOffsetRight(Transform t)
		{
			// Move right
			t.position = t.position + new Vector3(RollDisplay.aspectOffset, 0, 0);
		}

		public static void aspectOffsetLeft(Transform t)
		{
			// Move left
			t.position -= new Vector3(RollDisplay.aspectOffset, 0, 0);
		}
		
	// Scaling
		
		public static void setScaleByDevice(Transform t)
		{
			// Overload for main grid objects, since no logos need to be re-scaled specifially
			if (useBigUI)
				t.localScale *= phoneScale;
		}
		
		public static void setScaleByDevice(Transform t, float scaleOverride)
		{
			// Overload for logos that should get bigger, but maybe not as big as phoneScale
			if (useBigUI)
				t.localScale *= scaleOverride;
		}
	
	// Render Order
	
		public static void SetRenderOrder(GameObject above, GameObject below)
		{
		}
	
	// Materials
	
		public static void SetHeaderTheme(GameObject g)
		{ 
			// Set this object's texture to the currentWorld and Access value
			if (g.renderer != null)
				g.renderer.sharedMaterial = Resources.Load("Materials/Menus/Headers_" + LevelManager.currentWorld) as Material;
		}
		
		public static void SetTitleTextTheme(SpriteText s, int worldID)
		{
			Material titleTextMaterial = Resources.Load("Fonts/Header_" + worldID) as Material;
			s.renderer.sharedMaterial = titleTextMaterial;
		}
		
		public static void SetTitleTextTheme(SpriteText s, bool setToTop)
		{
			
			if (setToTop)
			{
				Material titleTextMaterial = Resources.Load("Fonts/Header_" + LevelManager.currentWorld + "_QueueBypass") as Material;
				
				// Keep this equal to the bypass queue set in Init.
				titleTextMaterial.renderQueue = 3020;
				
				s.renderer.sharedMaterial = titleTextMaterial;
			}
			else 
			{
				Material titleTextMaterial = Resources.Load("Fonts/Header_" + LevelManager.currentWorld) as Material;
				
				s.renderer.sharedMaterial = titleTextMaterial;
			}
		}
	
		public static void SetMenuPanelTheme(GameObject g)
		{ 
			// Set this object's texture to the currentWorld and Access value
			if (g.renderer != null)
				g.renderer.sharedMaterial = Resources.Load("Materials/Menus/MenuPanel_" + LevelManager.currentWorld) as Material;
		}

		public static void SetMenuPartTheme(GameObject g)
		{ 
			// Set this object's texture to the currentWorld and Access value
			if (g.renderer != null)
				g.renderer.sharedMaterial = Resources.Load("Materials/Menus/InGame_" + LevelManager.currentWorld) as Material;
		}
	
		public static void ScreenCanSleep(bool canSleep)
		{
			// true means "CanSleep = True"
			if (canSleep)
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			else
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
	// Position Translation

		public static Vector3 GetTouchPosition(Touch theTouch)
		{
			// On desktop the Touch argument is ignored and the mouse position is used instead.
			if (isDesktop)
				return GetTouchPosition(Input.mousePosition);
			else
				return GetTouchPosition((Vector3)theTouch.position);
		}
		
		public static Vector3 GetTouchPosition(Vector3 position)
		{
				// X is centred on zero, spanning -aspect/2 to +aspect/2, and screen Y goes into Z
				// as 0..1. With 1024 px width at 1.333, x = 0 gives -0.667 and x = 1024 gives
				// 0.667.
				Vector3 point = new Vector3(
					position.x / screenWidth * screenAspect - 0.5f * screenAspect, 
					0, 
					position.y / screenHeight);
			
			return point;
		}
	
	// Orientation
		
		public static void SetAllowedOrientations()
		{
			// This function sets all orientations to bet allowed, that way we can toggle it
			// at will later.  Otherwise, we'll never be able to reset it.
			
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
		}
}
