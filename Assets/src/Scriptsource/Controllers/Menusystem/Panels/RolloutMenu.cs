/*
 * Slides a row of menu buttons out from a menu button and back again. Init keeps only the
 * game-service button for the current platform. Each time the menu opens, RefreshPositions
 * re-enables all buttons, drops the leaderboard and store buttons when they are unavailable, and
 * lays the rest out left to right. menuOpen turns true only when the open tween completes, and
 * turns false as soon as closing starts or ForceClose snaps the row back.
 */
using UnityEngine;
using System.Collections.Generic;

public class RolloutMenu : MonoBehaviour {
	public bool menuOpen { get; private set; }
	
	public GameObject rolloutAssembly;
	public RollSprite menuBtn;
	public Transform rolloutBack;
	public Transform settingsBtn;
	public Transform creditsBtn;
	public Transform achievementsBtn;
	public Transform storeBtn;
	public Transform moreGamesBtn;
	public Transform gameServiceBtn;
	
	TitleMenu titleMenu;
	
	List<Transform> activeObjects = new List<Transform>();
	
	float iconSize = 22;
	float outX = 43;
	float inX = -90;
	
	public void Init(TitleMenu titleMenu) {
		this.titleMenu = titleMenu;
		// On the Amazon Android release the other service button is destroyed, so only one of the
		// two exists after Init.
		if(RollModel.releaseVersion == RollEnums.RollRelease.Droid_Amazon) {
			gameServiceBtn = transform.Find("Rollout/main_gameCircle_Btn");
			Destroy(transform.Find("Rollout/main_gameCenter_Btn").gameObject);
		} else {
			gameServiceBtn = transform.Find("Rollout/main_gameCenter_Btn");
			Destroy(transform.Find("Rollout/main_gameCircle_Btn").gameObject);
		}
		RefreshPositions();
		menuBtn.SetTapDelegate(ToggleMenu);
	}
	void ToggleMenu() {
		// A toggle made while the open tween is still running finds menuOpen false, so it restarts
		// the open instead of closing.
		if(menuOpen) {
			Close();
		} else {
			RefreshPositions();
			Open();
		}
		
	}
	
	void Open() {
		iTween.Stop(rolloutAssembly);
		iTween.MoveTo(rolloutAssembly,iTween.Hash(
					"x",outX,
					"time",0.3f,
					"easetype",iTween.EaseType.easeOutCirc,
					"islocal",true,
					"oncomplete","EnableButtons",
					"oncompletetarget",gameObject
		));
		titleMenu.MenuOpened();
	}
	
	void EnableButtons() {
			menuOpen = true;
	}
	
	public void Close() {
		iTween.Stop(rolloutAssembly);
		menuOpen = false;
		iTween.MoveTo(rolloutAssembly,iTween.Hash(
					"x",inX,
					"time",0.3f,
					"easetype",iTween.EaseType.easeInQuad,
					"islocal",true,
					"oncomplete","Cleanup",
					"oncompletetarget",gameObject
		));
	}
	
	void RestockActiveObjects() {
		// The list is rebuilt each time, so buttons removed on an earlier refresh come back once
		// they are available again.
		activeObjects = new List<Transform>{settingsBtn,creditsBtn,achievementsBtn,storeBtn,moreGamesBtn,gameServiceBtn};
		foreach(Transform t in activeObjects) {
			t.gameObject.SetActive(true);
		}
	}
	
	void RefreshPositions() {
		RestockActiveObjects();
		//determine whether to display authentication buttons
		if(!NativeBridge.CheckLeaderboardAvailability()) {
			activeObjects.Remove(gameServiceBtn);
			gameServiceBtn.gameObject.SetActive(false);
		}
		if(!NativeBridge.StoreCheck()) {
			activeObjects.Remove(storeBtn);
			storeBtn.gameObject.SetActive(false);
		}
		//distribute menu buttons
		for (int i = 0; i < activeObjects.Count; i++) {
			// Each button sits 22 units right of the one before it, so five buttons land at 0, 22,
			// 44, 66 and 88.
			CW.SetLocal_X(activeObjects[i],(iconSize)*i);
		}
		
		//distribute background parts next
		CW.SetLocal_X(rolloutBack,activeObjects.Count*iconSize-iconSize*0.5f);
		
	}
	
	public void ForceClose() {
		menuOpen = false;
		CW.SetLocal_X(rolloutAssembly.transform,inX);
	}
}
