// The save format that RollSerializer writes and reads: public fields, no initialisers.
namespace RollSaveData {
	/// <summary>
	/// Every field starts at null, zero or false until it is filled, so arrays and nested records
	/// must be created before anything indexes them.
	/// </summary>
	public class SaveData {
		public Player[] playerData;
		public LevelProgress localHighScores;
		public string serializationDate;
		public bool[] worldPurchaseStatus;
		public bool[] worldDownloadStatus;
		public int currentPlayer;
		public string dataHash;
		public int purchasedUnlocks;
		public bool infiniteUnlocks;
		public bool askedForInitialRating;
		public bool needToGiveRatingReward;
	}

	/// <summary>
	/// One profile: sound, music and steering choices are kept for each player, not for the whole
	/// save.
	/// </summary>
	public class Player {
		public string name;
		public WorldProgress[] worldProgress;
		public ChallengeStatus[] challengeProgress;
		public AchievementStatus[] achievements;
		public bool soundFxOn;
		public bool musicOn;
		public int[] bestCombo;
		public bool storyInstructionsShown;
		public bool isSynced;
		public bool tiltToSteer;
		public bool didPickSteeringStyle;
	}

	/// <summary>
	/// One level's record sits at playerData[p].worldProgress[w].levelProgress[l].
	/// </summary>
	public class WorldProgress {
		public LevelProgress[] levelProgress;
	}

	public class LevelProgress {
		public bool unlocked;
		public int highScore;
		public bool achieved;
		public int highStars;
	}

	public class AchievementStatus {
		public bool achieved;
		public int achievedIterations;
		/// <summary>
		/// Dates are held as ints here, while the save's own serializationDate is a string.
		/// </summary>
		public int dateAchieved;
	}

	public class ChallengeStatus {
		public bool achieved;
		public int stars;
		public int dateAchieved;
		public bool unlocked;
	}
}
