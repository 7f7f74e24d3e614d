using UnityEngine;

//the in-level list of the level's achievements, over the pause or results panel it came from
public class AchievementsPanel : InGamePanel {

	public RollSprite backButton;

	public InGamePanel parentPanel { get; set; }

	void Awake () {
		backButton.SetTapDelegate(Close, true, true);
	}

	public void Refresh () {
		AchievementsScreen.ListAchievements(transform, AchievementManager.GetLevelAchievements());
	}

	void Close () {
		// parentPanel must be set before the back button is tapped, because this panel hands the
		// screen back to it.
		AnimateOut();
		parentPanel.AnimateIn();
	}
}
