//the story level's score sheet
public class LevelScores {
	//each second under the level's par time is worth this many points; each second over it costs as many
	public const int pointsPerSecond = 10;

	public int timeComplete { get; private set; }
	public int timeBonus { get; private set; }
	public int destructionScore { get; private set; }
	public int comboScore { get; private set; }
	public int finalScore { get; private set; }
	public int stars { get; private set; }

	private int worldID;
	private int levelID;
	private int startingScore;

	/// <summary>
	/// destructionScore starts at startingScore, and Reset restores that rather than zero.
	/// </summary>
	public LevelScores(int worldID, int levelID, int startingScore) {
		this.worldID = worldID;
		this.levelID = levelID;
		this.startingScore = startingScore;
		Reset();
	}

	public void Reset() {
		destructionScore = startingScore;
		comboScore = 0;
		timeComplete = 0;
		timeBonus = 0;
		finalScore = 0;
		stars = 0;
	}

	public void AddDestruction(int points) {
		destructionScore += points;
	}

	public void AddCombo(int points) {
		comboScore += points;
	}

	public int CurrentTotal() {
		return destructionScore + comboScore;
	}

	public void SetFinishTime(int seconds) {
		timeComplete = seconds;
	}

	//time bonus (or penalty) against par, the final score, and a star for each star goal it reaches (3 at most)
	public void CalculateBonuses() {
		LevelInfo level = LevelManager.worlds[worldID].levels[levelID];
		// E.g. with timeGoal 60, finishing in 45 s gives +150 and finishing in 75 s gives -150.
		timeBonus = (level.timeGoal - timeComplete) * pointsPerSecond;
		finalScore = CurrentTotal() + timeBonus;
		stars = 0;
		// Reads starGoals from index 0 and stops at the first goal not reached. The goals are
		// expected in ascending order, and a third entry is needed once the first two are met.
		while (stars < 3 && finalScore >= level.starGoals[stars]) {
			stars++;
		}
	}
}
