/*
 * Checks story scoring for Jungle level 1 through LevelScores, and the best-combo rule in
 * RollData.
 */
using RollSaveData;
using Xunit;

public class ScoringTests {
	// Jungle level 1: par 141 s, star goals 5250, 7875 and 10500 once LevelManager fills them in.
	static LevelScores Finish(int destruction, int combo, int seconds) {
		LevelManager.Init();
		LevelScores scores = new LevelScores(0, 0, 0);
		scores.AddDestruction(destruction);
		scores.AddCombo(combo);
		scores.SetFinishTime(seconds);
		scores.CalculateBonuses();
		return scores;
	}

	[Fact]
	public void SlowFinishCostsPointsAndStarsFollowTheGoals() {
		// 151 s is 10 s over par and costs 100, so 7000 + 1000 - 100 = 7900, which falls between
		// the 7875 and 10500 goals: two stars.
		LevelScores slow = Finish(7000, 1000, 151);
		Assert.Equal(-100, slow.timeBonus);
		Assert.Equal(7900, slow.finalScore);
		Assert.Equal(2, slow.stars);

		// 41 s is 100 s under par and earns +1000, so 19000 + 1000 + 1000 = 21000, which passes
		// every goal.
		LevelScores fast = Finish(19000, 1000, 41);
		Assert.Equal(1000, fast.timeBonus);
		Assert.Equal(21000, fast.finalScore);
		Assert.Equal(3, fast.stars);

		Assert.Equal(0, Finish(5000, 0, 141).stars);
		Assert.Equal(1, Finish(5250, 0, 141).stars);
	}

	[Fact]
	public void LongerComboReplacesTheBestCombo() {
		// Replaces the whole save with one player whose stored best combo is a single 9.
		RollData.data = new SaveData { playerData = new[] { new RollSaveData.Player { bestCombo = new[] { 9 } } } };
		ChainBonus chain = new ChainBonus();
		chain.addToHistory(4, 100);
		Assert.False(RollData.CheckBestCombo(chain));
		chain.addToHistory(7, 200);
		Assert.True(RollData.CheckBestCombo(chain));
		Assert.Equal(new[] { 4, 7 }, RollData.CurrentPlayer().bestCombo);
	}
}
