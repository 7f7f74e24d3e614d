using UnityEngine;
using Xunit;

public class OuyaTests {
	[Fact]
	public void ArrowKeysMoveTheFocusAndReturnTapsIt() {
		Scene.Boot();
		RollModel.releaseVersion = RollEnums.RollRelease.Droid_OUYA;
		try {
			ControlPointManager.Init();
			Scene.Boot();
			Assert.Equal("StoryButton", ControlPointManager.focusGroup.Current().name);
			Scene.Key(KeyCode.RightArrow);
			Assert.Equal("ChallengeButton", ControlPointManager.focusGroup.Current().name);
			Scene.Key(KeyCode.LeftArrow);
			Scene.Key(KeyCode.Return);
			Assert.True(GameObject.Find("Story_0").activeInHierarchy);
			Assert.Equal("LevelSelectBtn(Clone)", ControlPointManager.focusGroup.Current().name);
		} finally {
			RollModel.releaseVersion = RollEnums.RollRelease.Droid_GooglePlay;
			Object.DestroyImmediate(GameObject.Find("OuyaControls"));
		}
	}
}
