/// <summary>
/// None of these fields is initialised here, so levels and starGoals stay null until they are
/// assigned.
/// </summary>
public class WorldInfo {
	public string title;
	public int worldID;
	public LevelInfo[] levels;
}

public class LevelInfo {
	public int sceneID;
	public int timeGoal;			//par time in seconds
	public int[] starGoals;			//points for one, two and three stars
}

public class ChallengeInfo {
	public int ID;
	public string name;
	public string description;
	public int requiredIterations;
	public int worldID;
	public int levelID;
}

//a level unlocked since the menu was last shown: the menu plays its unlock animation
public class UnlockInfo {
	public RollEnums.GameMode mode;
	public int worldID;
	public int levelID;

	public UnlockInfo(RollEnums.GameMode mode, int worldID, int levelID) {
		this.mode = mode;
		this.worldID = worldID;
		this.levelID = levelID;
	}
}
