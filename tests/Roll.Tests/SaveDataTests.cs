/*
 * Checks save persistence: a fully filled SaveData survives a RollSerializer round trip, a
 * half-truncated save file is restored from its backup on load, and the MD5 key is a repeatable
 * 32-digit hex string that shifts when a nested value changes.
 */
using System.IO;
using RollSaveData;
using UnityEngine;
using Xunit;

public class SaveDataTests {
	/// <summary>
	/// Every field gets a non-default value, alongside a default level and a default player, so a
	/// round trip that drops or zeroes any of them fails the comparison.
	/// </summary>
	static SaveData Sample() {
		LevelProgress level = new LevelProgress { unlocked = true, highScore = 1234, achieved = true, highStars = 3 };
		Player player = new Player {
			name = "Rolly",
			worldProgress = new[] { new WorldProgress { levelProgress = new[] { level, new LevelProgress() } } },
			challengeProgress = new[] { new ChallengeStatus { achieved = true, stars = 2, dateAchieved = 17, unlocked = true } },
			achievements = new[] { new AchievementStatus { achieved = true, achievedIterations = 5, dateAchieved = 9 } },
			soundFxOn = true, musicOn = true, bestCombo = new[] { 4, 0, 12 },
			storyInstructionsShown = true, isSynced = true, tiltToSteer = true, didPickSteeringStyle = true
		};
		return new SaveData {
			playerData = new[] { player, new Player { name = "Second" } },
			localHighScores = new LevelProgress { highScore = 99 },
			serializationDate = "2026-12-10", worldPurchaseStatus = new[] { true, false, true },
			worldDownloadStatus = new[] { false, true }, currentPlayer = 1, dataHash = "ABC",
			purchasedUnlocks = 3, infiniteUnlocks = true, askedForInitialRating = true, needToGiveRatingReward = true
		};
	}

	[Fact]
	public void SaveDataRoundTripsThroughRollSerializer() {
		SaveData original = Sample();
		MemoryStream stream = new MemoryStream();
		new RollSerializer().Serialize(stream, original);
		// Rewinds the stream, because reading from the end would find no data.
		stream.Position = 0;
		SaveData read = new RollSerializer().Deserialize(stream, null, typeof(SaveData)) as SaveData;
		// Strict equivalence walks every nested member and also fails if the read object carries
		// members the original lacks.
		Assert.Equivalent(original, read, true);
	}

	[Fact]
	public void ACorruptSaveLoadsItsBackup() {
		Scene.Boot();
		RollData.CurrentPlayer().name = "Rolly";
		RollData.Save();
		RollData.Load(); // a good load backs the save up
		RollData.Load();
		string save = Application.persistentDataPath + "/roll_save_data.rsd";
		byte[] bytes = File.ReadAllBytes(save);
		// Keeps only the first half of the file, which the next load must reject.
		File.WriteAllBytes(save, bytes[..(bytes.Length / 2)]);
		RollData.Load();
		Assert.Equal("Rolly", RollData.CurrentPlayer().name);
		Assert.Equal(bytes, File.ReadAllBytes(save));
	}

	[Fact]
	public void HashChangesWithAnyField() {
		SaveData data = Sample();
		string key = MD5HashGenerator.GenerateKey(data);
		Assert.Matches("^[0-9A-F]{32}$", key);
		Assert.Equal(key, MD5HashGenerator.GenerateKey(Sample()));
		data.playerData[0].worldProgress[0].levelProgress[1].highStars = 1;
		Assert.NotEqual(key, MD5HashGenerator.GenerateKey(data));
	}
}
