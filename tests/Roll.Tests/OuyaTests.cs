using UnityEngine;
using Xunit;

public class OuyaTests {
	// The game on the OUYA release, where the menu scene holds the pointer and the cursor keys and the UI is not
	// enlarged; play starts its own scene.
	static void OnTheOuya(System.Action play) {
		Scene.Boot();
		// Set before ControlPointManager.Init so the controls it sets up are the OUYA ones.
		RollModel.releaseVersion = RollEnums.RollRelease.Droid_OUYA;
		bool bigUI = RollDisplay.useBigUI;
		RollDisplay.useBigUI = false; // as NativeBridge.Init sets it on the OUYA
		try {
			ControlPointManager.Init();
			play();
		} finally {
			RollModel.releaseVersion = RollEnums.RollRelease.Droid_GooglePlay;
			RollDisplay.useBigUI = bigUI;
			Object.DestroyImmediate(GameObject.Find("OuyaControls"));
		}
	}

	[Fact]
	public void ArrowKeysMoveTheFocusAndReturnTapsIt() {
		OnTheOuya(() => {
			Scene.Boot();
			Assert.Equal("StoryButton", ControlPointManager.focusGroup.Current().name);
			GameObject challenge = GameObject.Find("ChallengeButton");
			// With the cursor set to Below, the control point must sit lower than the button.
			challenge.GetComponent<RollSprite>().cursorDirection = RollEnums.CursorDirection.Below;
			Scene.Key(KeyCode.RightArrow);
			Assert.Equal("ChallengeButton", ControlPointManager.focusGroup.Current().name);
			Assert.True(GameObject.Find("ControlPoint(Clone)").transform.position.y < challenge.transform.position.y);
			// Left puts the focus back on the Story button, and Return opens it.
			Scene.Key(KeyCode.LeftArrow);
			Scene.Key(KeyCode.Return);
			Assert.True(GameObject.Find("Story_0").activeInHierarchy);
			// Opening a world puts the focus on its first level button.
			Assert.Equal("LevelSelectBtn(Clone)", ControlPointManager.focusGroup.Current().name);
			Scene.Tap("RightArrow");
			Scene.Tap("LevelSelectBtn"); // the full version's dialog: the arrow reaches its store button
			Scene.Key(KeyCode.RightArrow);
			Scene.Key(KeyCode.Return);
			Assert.Equal("Roll Complete", GameObject.Find("StoreDetailView").transform.Find("Title").GetComponent<SpriteText>().Text);
		});
	}

	[Fact]
	public void TheStickPulledBackAndLetGoThrowsTheChallengeBallAsHardAsItWasPulled() {
		OnTheOuya(() => {
			Scene.PlayJungleChallenge1();
			// Fully back for two frames, then eased to rest over four; the throw's strength comes
			// from the pull before the release.
			foreach (float pull in new[] { -1, -1, -0.5f, -0.1f, -0.01f, 0 }) {
				Input.axes["LY"] = pull;
				Loop.Frame();
			}
			Scene.Run(1);
			Assert.True(LevelManager.levelController.challengeWon);
		});
	}

	[Fact]
	public void TheStickSteersTheStoryBallAndThePointerPressesTheResultsSelectLevel() {
		OnTheOuya(() => {
			Scene.RollJungle1();
			Scene.Tap("CloseButton", 0.1f);
			Input.axes["LX"] = 0.05f;
			Scene.Run(1);
			Input.axes["LX"] = 0;
			Assert.True(GameObject.Find("our-hero").transform.position.x > 0.1f); // a run without the stick stays on x 0
			// The run finishes and the results show; the stick then moves the pointer onto Select
			// Level and O presses it.
			Scene.Run(35);
			Input.axes["LX"] = -0.2f;
			Input.axes["LY"] = -0.35f;
			Scene.Run(1);
			Input.axes["LX"] = Input.axes["LY"] = 0;
			Input.buttonsDown.Add("O");
			Scene.Run(5);
			Assert.True(GameObject.Find("Story_0").activeInHierarchy);
		});
	}

	[Fact]
	public void ThePointerOnTheWorldSelectsRightArrowOpensTheNextWorld() {
		OnTheOuya(() => {
			Scene.Boot();
			Scene.Tap("StoryButton");
			Input.axes["LX"] = 8; // one frame takes the pointer from the centre to the right arrow at (32, 70)
			Input.axes["LY"] = 17.5f;
			Loop.Frame();
			Input.axes["LX"] = Input.axes["LY"] = 0;
			Input.buttonsDown.Add("O");
			Scene.Run(1);
			Assert.True(GameObject.Find("Story_1").activeInHierarchy);
		});
	}
}
