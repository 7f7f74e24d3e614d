using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using RollSaveData;

/// <summary>
/// Holds the save data in memory. data stays null until Load runs, and every player accessor needs
/// it.
/// </summary>
public static class RollData
{
	// Data Set
	
		public static SaveData data;
	
		private static string saveFileName = "roll_save_data.rsd";
		
		private static string overrideS = "SAVE_HASH_SALT_PLACEHOLDER";
	
	// Setting Save File

		private static void SerializeToDisk(string filePath, SaveData inputData)
		{
			// USE THIS FUNCTION TO SAVE FILE
			
			// Set the serialization time as the current time
			inputData.serializationDate = DateTime.Now.ToUniversalTime().ToString("yyyy:MM:dd:HH:mm:ss:ffff");
						
			// Before hashing, dataHash is overwritten with a value built from overrideS and the
			// device identifier, so the key never covers an old hash. DeserializeFromDisk repeats
			// this step exactly, and the two must stay identical.
			inputData.dataHash = CW.EveryOther(overrideS, SystemInfo.deviceUniqueIdentifier);
			
			// serializationDate was set above, so the key covers it. The key then replaces the
			// field and is written to disk.
			inputData.dataHash = MD5HashGenerator.GenerateKey(inputData);
			
			// Write the saveData into a file
			Stream saveFile = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite);
			// FileMode.Create truncates an existing file before writing.
			RollSerializer serializer = new RollSerializer();
			serializer.Serialize(saveFile, inputData);
			saveFile.Close();
		}

		private static SaveData DeserializeFromDisk(string filePath)
		{
			// USE THIS FUNCTION TO LOAD FILE
			
			// Read the saveData from a file
			SaveData retrievedData;
			using (Stream openFile = File.Open(filePath, FileMode.Open))
			{
				RollSerializer serializer = new RollSerializer();
				retrievedData = serializer.Deserialize(openFile, null, typeof(SaveData)) as SaveData;
			}
			
			// Makes sure we don't have hackers!
			string oldHash = retrievedData.dataHash;
			
			// This rebuilds the same pre-hash value used when saving, so an unchanged file
			// produces the stored key.
			retrievedData.dataHash = CW.EveryOther(overrideS, SystemInfo.deviceUniqueIdentifier);
	
			string newHash = MD5HashGenerator.GenerateKey(retrievedData);

			// A mismatch throws, and LoadFromFile treats that like any failed read by falling back
			// to the backup.
			if (newHash != oldHash)
				throw new Exception("Invalid save data!");

			return retrievedData;
		}
	
    // Saving and Loading

		private static void SaveToFile(string fileName, SaveData inputData)
		{
            string filePath = GeneratePath(fileName);
            
			// Failures are only logged, so a caller of Save gets no signal that the write failed.
			try
			{
                SerializeToDisk(filePath, inputData);

			}
			catch (Exception e)
			{
				Debug.Log("Problem saving data.  Exception: " + e.Message);
			}
		}
		
		private static SaveData LoadFromFile(string fileName)
		{
            // Properly construct the file name
            string filePath = GeneratePath(fileName);

			// The backup path replaces the last three characters, so "roll_save_data.rsd" becomes
			// "roll_save_data.bak". This depends on a three-letter extension.
			string backupFilePath = filePath.Remove(filePath.Length - 3, 3) + "bak";
			
			SaveData deserializedData;
			
			try
			{
				// Attempt to load obj/save data
				Debug.Log("Loading data from " + filePath);

                deserializedData = DeserializeFromDisk(filePath);

				Debug.Log("Load Successful.  Object was serialized at " + deserializedData.serializationDate + ".  Creating backup.");
				
                // The backup is refreshed only after the main file loads and verifies. The old
                // backup is hidden, and copying over a hidden file can fail, so it is deleted
                // first.
                File.Delete(backupFilePath);
                File.Copy(filePath, backupFilePath, true);
                File.SetAttributes(backupFilePath, FileAttributes.Hidden);
			}
			catch (Exception e)
			{
				// If load fails, attempt to load backup data
				try
				{
					Debug.Log("Loading data failed.  Loading backup data.  Exception: " + e.Message);

                    deserializedData = DeserializeFromDisk(backupFilePath);

					Debug.Log("Load Successful.  Object was serialized at " + deserializedData.serializationDate + ".  Duplicating Backup.");
				
                    // The main file is rebuilt from the backup. The copy carries over the Hidden
                    // attribute, which is cleared here.
                    File.Copy(backupFilePath, filePath, true);
                    File.SetAttributes(filePath, default(FileAttributes));
				}
				catch (Exception f)
				{
					// If backup load also fails, create a new data object and save it.
					
					Debug.Log("Loading backup data failed.  Creating new save file.  Exception: " + f.Message);
					// When both files fail, the main file is overwritten with fresh data. This
					// write is outside any try, so its failure escapes Load.
					deserializedData = GetNewSaveData();
                    SerializeToDisk(filePath, deserializedData);
				}
			}
			
			// Every path either returns data or throws. A failed cast leaves null, and the hash
			// read on null throws, which the catch blocks handle.
			return deserializedData;
		}
		
		private static String GeneratePath(string fileName)
		{
			return Application.persistentDataPath + "/" + fileName;
		}
	
	// New Game
	
		private static SaveData GetNewSaveData()
		{
			SaveData newData = new SaveData();
			// New data always has exactly one default player at index 0.
			newData.playerData = new Player[1] { GetNewPlayerData() };
			newData.currentPlayer = 0;
			
			ValidateSaveData(newData);
			
			return newData;
		}
		
		private static Player GetNewPlayerData()
		{
			Player playerData = new Player() { name = "DefaultPlayer", soundFxOn = true, musicOn = true, bestCombo = new int[0], storyInstructionsShown = false, tiltToSteer = true};
			return playerData;
		}
		
	// Save Data Integrity
		
		private static void ValidateSaveData(SaveData inputData)
		{
			// Make sure we have a current player
			if (inputData.currentPlayer >= inputData.playerData.Length)
			{
				// An index past the end falls back to the last player.
				inputData.currentPlayer = inputData.playerData.Length - 1;
			}
			
			// Make sure world purchase states are present, and add any necessary new ones in.
			if (inputData.worldPurchaseStatus == null)
			{
				inputData.worldPurchaseStatus = new bool[0];
			}

			// These arrays only grow, never shrink, and existing entries are kept. Index 0 is
			// forced true afterwards, which needs at least one world.
			if (inputData.worldPurchaseStatus.Length < LevelManager.worlds.Length) //should match world count
			{
				bool[] temp = new bool[LevelManager.worlds.Length];
				
				for (int i = 0; i < inputData.worldPurchaseStatus.Length; i++)
				{
					temp[i] = inputData.worldPurchaseStatus[i];
				}

				for (int i = inputData.worldPurchaseStatus.Length; i < LevelManager.worlds.Length; i++)
				{
					temp[i] = false;
				}
				
				inputData.worldPurchaseStatus = temp;
			}
			
			// Make sure world 0 is unlocked to all.
            inputData.worldPurchaseStatus[0] = true;
			
			// Make sure world downloaded states are present, and add any necessary new ones in.
			if (inputData.worldDownloadStatus == null)
			{
				inputData.worldDownloadStatus = new bool[0];
			}

			if (inputData.worldDownloadStatus.Length < LevelManager.worlds.Length) //should match world count
			{
				bool[] temp = new bool[LevelManager.worlds.Length];
				
				for (int i = 0; i < inputData.worldDownloadStatus.Length; i++)
				{
					temp[i] = inputData.worldDownloadStatus[i];
				}

				for (int i = inputData.worldDownloadStatus.Length; i < LevelManager.worlds.Length; i++)
				{
					// Worlds added after a save was made count as downloaded, but not as
					// purchased.
					temp[i] = true;
				}
				
				inputData.worldDownloadStatus = temp;
			}
			
			// Make sure world 0 is downloaded.  It's in the base pack.
            inputData.worldDownloadStatus[0] = true;
			
			// We may add to the Achievements, or remove them in the future.  Make sure we have what we need.
			for (int i = 0; i < inputData.playerData.Length; i++)
			{
				// Make sure bestCombo is available
				if (inputData.playerData[i].bestCombo == null)
				{
					inputData.playerData[i].bestCombo = new int[0];
				}
				
				// Then validate Rollievements on a per-player basis
				inputData.playerData[i] = AchievementManager.ValidatePlayerAchievements(inputData.playerData[i]);
				
				// And validate the levels
				inputData.playerData[i] = LevelManager.ValidatePlayerLevels(inputData.playerData[i]);
			}
			
			Debug.Log("Save Data Validated");
			
		}
	
	// Load and Save Functions


		
		public static void Load()
		{
			// Attempt to load the data object
			data = LoadFromFile(saveFileName);
			
			// Every load is validated, so a save made with fewer worlds or achievements gets
			// extended.
			ValidateSaveData(data);
		}

		public static void Save()
		{
            // Save the file
			SaveToFile(saveFileName, data);
		}
	
	// Player Data
	
		public static Player CurrentPlayer()
		{
			return data.playerData[data.currentPlayer];
		}
		
		public static void ResetCurrentPlayer()
		{
			// The fresh player is validated so its achievements and levels are filled in before it
			// is saved.
			data.playerData[data.currentPlayer] = GetNewPlayerData();
			
			ValidateSaveData(data);
			
			Save();
			
			// The menu system may not exist at this point.  We'll just check in a static way
			if (RollModel.menuSystem != null)
			{
				RollModel.menuSystem.ResetWorldElements();
			}
		}
		
		/// <summary>
		/// This returns true only the first time, and the flag is saved so later calls return
		/// false.
		/// </summary>
		public static bool ShowStoryInstructions()
		{
			// Check if they've seen it before
			if (!CurrentPlayer().storyInstructionsShown)
			{
				// Set it to seen
				CurrentPlayer().storyInstructionsShown = true;
				
				// Save and get out of the function
				Save();
				
				return true;
			}
			
			return false;
		}
	
	// Score
	
		public static int GetPlayerHighScore()
		{
			// Overload of GetPlayerHighScore(worldID, levelID)
			
			return CurrentPlayer().worldProgress[LevelManager.currentWorld].levelProgress[LevelManager.currentLevel].highScore;
		}
		
		public static int GetPlayerHighScore(int worldID, int levelID)
		{
			return CurrentPlayer().worldProgress[worldID].levelProgress[levelID].highScore;
		}
		
		public static int GetPlayerStars()
		{
			// Overload of GetPlayerStars(worldID, levelID)
			
			return CurrentPlayer().worldProgress[LevelManager.currentWorld].levelProgress[LevelManager.currentLevel].highStars;
		}
		
		public static int GetPlayerStars(int worldID, int levelID)
		{
			return CurrentPlayer().worldProgress[worldID].levelProgress[levelID].highStars;
		}
		
		public static void SetPlayerStars(int stars)
		{
			// Sets the stars for the current level
			
			CurrentPlayer().worldProgress[LevelManager.currentWorld].levelProgress[LevelManager.currentLevel].highStars = stars;
			
			Save();
		}
		
		public static void SetPlayerHighScore(int worldID, int levelID, int score)
		{
			CurrentPlayer().worldProgress[worldID].levelProgress[levelID].highScore = score;
			
			Save();
		}
	
	// Achievements
	
		public static float PlayerAchievementProgress (int uniqueID)
		{
			// Return the player's progress on the selected achievement via uniqueID as a percentage (0 - 100)
            return ( ((float)CurrentPlayer().achievements[uniqueID].achievedIterations / (float)AchievementManager.allAchievements[uniqueID].requiredIterations) * 100 );
		}
		
	// New Bonuses
	
		public static bool CheckBestCombo(ChainBonus newCombo)
		{
			
			// Set the new bestCombo
			if (newCombo.getLength() > CurrentPlayer().bestCombo.Length)
			{
				// Only a strictly longer chain replaces the best, so ties keep the older one. The
				// change is kept in memory until the next Save.
				CurrentPlayer().bestCombo = newCombo.getHistory();
				
				return true;
			}
			
			return false;
		}
		
	// Story Levels
		
		public static void UnlockStory(int worldID, int levelID)
		{
			CurrentPlayer().worldProgress[worldID].levelProgress[levelID].unlocked = true;
			
			Save();
		}
		
		public static void WinStory(int worldID, int levelID)
		{
			CurrentPlayer().worldProgress[worldID].levelProgress[levelID].achieved = true;
			
			Save();
		}
		
		
	
	// Challenge levels
		
		public static void UnlockChallenge(int worldID, int levelID)
		{
			int linearID = LevelManager.UniqueChallengeID(worldID, levelID);
			
			CurrentPlayer().challengeProgress[linearID].unlocked = true;
			
			Save();
		}
		
		public static void WinChallenge(int worldID, int levelID)
		{
			int linearID = LevelManager.UniqueChallengeID(worldID, levelID);
						
			CurrentPlayer().challengeProgress[linearID].achieved = true;
			// Winning a challenge also unlocks it.
			CurrentPlayer().challengeProgress[linearID].unlocked = true;
			
			Save();
		}
		
	
	// Misc Levels
	
		public static bool CheckIfNextStoryUnlocked()
		{
			return CheckIfStoryUnlocked(LevelManager.currentLevel + 1);
		}
		
		public static bool CheckIfStoryUnlocked(int levelID)
		{
			return CheckIfStoryUnlocked(LevelManager.currentWorld, levelID);
		}
		
		public static bool CheckIfStoryUnlocked(int worldID, int levelID)
		{
		    if (worldID < LevelManager.worlds.Length)
		    {
		        if (levelID < LevelManager.worlds[worldID].levels.Length)
		        {
					return CurrentPlayer().worldProgress[worldID].levelProgress[levelID].unlocked;
		        }
		        else
		        {
		            // A level past the end of a world rolls over to level 0 of the next world. For
		            // example, currentLevel + 1 on the last level of world 1 checks world 2, level
		            // 0.
		            return CheckIfStoryUnlocked(worldID + 1, 0);
		        }
		    }
		    else
		    { 
		        Debug.LogWarning("Problem finding story " + worldID + "-" + levelID);
                return false;
		    }
		}
		
		public static bool CheckIfNextChallengeUnlocked()
		{
			// Unlike stories, challenges do not roll over: past the last level it logs a warning
			// and returns false.
			return CheckIfChallengeUnlocked(LevelManager.currentWorld, LevelManager.currentLevel + 1);
		}
		
		public static bool CheckIfChallengeUnlocked(int uniqueID)
		{
			if (uniqueID >= 0 && uniqueID < CurrentPlayer().challengeProgress.Length)
			{
				return CurrentPlayer().challengeProgress[uniqueID].unlocked;
			}
			
			Debug.LogWarning("Problem finding challenge " + uniqueID);
                return false;
		}
		
		public static bool CheckIfChallengeUnlocked(int worldID, int levelID)
		{
			if (worldID >= 0 && worldID < LevelManager.challengeLevels.Length)
			{
				if (levelID >= 0 && levelID < LevelManager.challengeLevels[worldID].Length)
				{
					return CheckIfChallengeUnlocked(LevelManager.UniqueChallengeID(worldID, levelID));
				}
				else
				{
			        Debug.LogWarning("Problem finding challenge " + worldID + "-" + levelID);
	                return false;
				}
			}
			else
			{
				// An out-of-range world returns false silently, while an out-of-range level logs a
				// warning.
				return false;
			}
		}
		
		public static int LockedLevelCount()
		{
			int levelCount = 0;
			
			// Start in story mode
			foreach (WorldProgress world in CurrentPlayer().worldProgress)
			{
				foreach (LevelProgress story in world.levelProgress)
				{
					if (story.unlocked == false)
						levelCount ++;
				}
			}
			
			// Then again for challenge mode
			foreach (ChallengeStatus challenge in CurrentPlayer().challengeProgress)
			{
				if (challenge.unlocked == false)
					levelCount ++;
			}
			
			return levelCount;
		}
		
		public static bool CheckIfChallengeWon(int uniqueID)
		{
		    if (uniqueID >= 0 && uniqueID < CurrentPlayer().challengeProgress.Length)
		    {
		        return CurrentPlayer().challengeProgress[uniqueID].achieved;
		    }
		    
		    return false;
		}
		
		public static bool CheckIfChallengeWon(int worldID, int levelID)
		{
		    if (worldID >= 0 && worldID < LevelManager.challengeLevels.Length)
		    {
		        if (levelID >= 0 && levelID < LevelManager.challengeLevels[worldID].Length)
		        {
		            return CheckIfChallengeWon(LevelManager.UniqueChallengeID(worldID, levelID));
		        }
		        else
		        {
		            return false;
		        }
		    }
		    
		    Debug.LogWarning("Problem finding challenge " + worldID + "-" + levelID);
                return false;
		}
	
		public static bool CheckIfNextWorldUnlocked(int worldID)
		{
			// First check if the world even exits
			int nextWorldID = worldID + 1;
			
			// nextWorldID comes from worldID + 1, so the last world never reports a next world.
			if (nextWorldID >= LevelManager.worlds.Length || nextWorldID < 0)
				return false;
			
			// Make sure this is Story mode
			if (RollModel.menuSystem != null && RollModel.menuSystem.menuMode == RollEnums.MenuMode.Challenge)
				return true;
			
			// Return here if story mode
			
			if (CurrentPlayer().worldProgress[nextWorldID].levelProgress[0].unlocked)
			{
				// In Story mode a world counts as unlocked once its first level is.
				return true;
			}
			
			return false;
		}
		
		public static bool CheckIfAllStoriesWon(int worldID)
		{
			if (worldID >= LevelManager.worlds.Length || worldID < 0)
				return false;
			
			// See if all whole world is complete.
			
			for (int i = 0 ; i < (LevelManager.worlds[worldID].levels.Length) ; i ++)
			{				
				if (!CurrentPlayer().worldProgress[worldID].levelProgress[i].achieved)
				{
					return false;
				}
			}
		
			return true;
		}
		
		public static bool CheckIfAllStoriesWon()
		{
			// Return if every world's stories are won
			
			for (int i = 0; i < LevelManager.worlds.Length ; i ++)
			{				
				if (!CheckIfAllStoriesWon(i))
					return false;
			}
			
			return true;
		}
		
		public static bool CheckIfAllChallengesWon(int worldID)
		{
			if (worldID >= LevelManager.challengeLevels.Length || worldID < 0)
				return false;
			
			// See if all whole world is complete.
			foreach (ChallengeInfo challenge in LevelManager.challengeLevels[worldID])
			{
				// challenge.ID is used directly as an index into challengeProgress.
				if ( !CurrentPlayer().challengeProgress[challenge.ID].achieved)
				{
					return false;
				}
			}
			
			return true;
		}
		
		public static bool CheckIfAllChallengesWon()
		{
			// Return if every world's challenges are won
			
			for (int i = 0; i < LevelManager.worlds.Length ; i ++)
			{				
				// Every world index needs challenge levels, or this returns false.
				if (!CheckIfAllChallengesWon(i))
					return false;
			}
			
			return true;
		}
		
		public static bool CheckIfGameWon()
		{
			if (CheckIfAllStoriesWon() && CheckIfAllChallengesWon())
				return true;
			else
				return false;
		}
		
		public static int ChallengesWonInWorld(int worldID)
		{
			int count = 0;

			for (int i = 0; i < CurrentPlayer().challengeProgress.Length; i ++)
			{
				ChallengeStatus cStatus = CurrentPlayer().challengeProgress[i];
				
				// The linear challenge ID is mapped back to its world for counting.
				if (cStatus.achieved && LevelManager.ChallengeWorldID(i) == worldID)
				{
					count ++;
				}
			}
			
			return count;
		}
		
		public static void AddUnlock()
		{
			AddUnlock(1);
		}
		
		public static void AddUnlock(int numberToAdd)
		{
			data.purchasedUnlocks += numberToAdd;
			Save();
		}
		
		public static int AvailableUnlocks()
		{
			return data.purchasedUnlocks;
		}
		
		public static bool CheckForSkeletonKey()
		{
			return data.infiniteUnlocks;
		}
		
		public static void AddSkeletonKey()
		{
			data.infiniteUnlocks = true;
			
			Save();
		}
		
		public static bool SpendUnlock()
		{
			// Check for key
			if (CheckForSkeletonKey())
				return true;
			
			// With the skeleton key, spending returns true without touching the count. Otherwise
			// it only decrements from a positive value, so the count never goes below zero here.
			if (AvailableUnlocks() > 0)
			{
				data.purchasedUnlocks --;
				
				Save();
				
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool CheckForCompleteVersion()
		{
			// Every world must be purchased. ValidateSaveData keeps world 0 always true.
			for (int i = 0; i < data.worldPurchaseStatus.Length; i++)
			{
				if (data.worldPurchaseStatus[i] == false)
					return false;
			}
			
			return true;
		}
		
		public static void SetToCompleteVersion()
		{
			for (int i = 0; i < data.worldPurchaseStatus.Length; i++)
			{
				data.worldPurchaseStatus[i] = true;
			}
			
			Save();
		}
	
}
