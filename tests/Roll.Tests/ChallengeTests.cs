/*
 * Plays the first Jungle challenge with two different throws and checks the outcome through the
 * level controller, the ChallengeWin or ChallengeLose clone and the save data: one throw wins and
 * unlocks challenge (0, 1), the other leaves no Avoid object to find and records no win.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests {
	// The first Jungle challenge, thrown by dragging the ball from where it sits on screen.
	static void Throw(float x, float y) {
		Scene.PlayJungleChallenge1();
		Program.TouchAt(new Vector2(640, 93));
		Program.TouchAt(new Vector2(x, y));
		Program.Release();
		Scene.Run(6);
	}

	[Fact]
	public void HittingTheTargetWinsAndUnlocksTheNextChallenge() {
		Throw(640, 300);
		Assert.True(LevelManager.levelController.challengeWon);
		Assert.True(GameObject.Find("ChallengeWin(Clone)"));
		Assert.True(RollData.CheckIfChallengeWon(0, 0));
		Assert.True(RollData.CheckIfChallengeUnlocked(0, 1));
	}

	[Fact]
	public void HittingAnAvoidLoses() {
		Throw(266, 475);
		Assert.False(GameObject.Find("Avoid"));
		Assert.False(LevelManager.levelController.challengeWon);
		Assert.True(GameObject.Find("ChallengeLose(Clone)"));
		Assert.False(RollData.CheckIfChallengeWon(0, 0));
		Assert.False(RollData.CheckIfChallengeUnlocked(0, 1));
	}
}
