using UnityEngine;
using System.Collections.Generic;

//the menu page of every achievement with its progress, right of the title screen
public class AchievementsScreen : MenuScreen {

	public override void Init (MenuSystem menuSystem, int worldID, bool skipToMe) {
		base.Init(menuSystem, worldID, skipToMe);
		AddHomeButton();
		screenControls = new ControlGroup(new List<RollSprite>{homeButton});
		ResetElements();
	}

	public override void ResetElements () {
		ListAchievements(transform, AchievementManager.allAchievements);
	}

	//a row under the list for each achievement: its name, description and progress (a bar and a percentage)
	public static void ListAchievements (Transform list, AchievementInfo[] achievements) {
		// Clears rows from any earlier call. Destroy takes effect only at the end of the frame, so
		// the children being looped over do not change here.
		foreach (Transform row in list) {
			if (row.name == "AchievementRow(Clone)") {
				Destroy(row.gameObject);
			}
		}
		int count = 0;
		foreach (AchievementInfo a in achievements) {
			if (a != null) {
				// Each row sits 14 units below the one before, starting at y 60, so row 3 is at y
				// 18. Null entries are skipped and take no slot.
				Transform row = CW.NewGO("GUI/AchievementRow", list, new Vector3(0, 60f - 14f * count++, -1f)).transform;
				row.Find("Name").GetComponent<SpriteText>().Text = a.name;
				row.Find("Description").GetComponent<SpriteText>().Text = a.description;
				// The percentage is floored and capped at 100, so 99.7 shows as 99.
				row.Find("Progress").GetComponent<SpriteText>().Text = Mathf.Min(100, Mathf.FloorToInt(RollData.PlayerAchievementProgress(a.ID))) + "%";
				row.Find("ProgressBar").GetComponent<ProgressBar>().Init(1, AchievementManager.GetAchievedPercentage(a.ID, RollData.CurrentPlayer().achievements[a.ID]), 60f);
			}
		}
	}
}
