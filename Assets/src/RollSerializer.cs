/*
 * A protobuf-net type model that serializes and deserializes six save-data types by hand, without
 * reflection. GetKeyImpl turns a Type into its index in knownTypes. Serialize and Deserialize
 * switch on that index and call the matching typed Write or Read. Each Write emits only non-null
 * and non-default fields, in ascending field-number order, and wraps child messages in sub-item
 * tokens. Each Read loops over field headers, creating its target lazily, appending repeated
 * values to any arrays already present, and skipping unrecognised fields.
 */
#pragma warning disable 1591, 0612, 3021
using RollSaveData;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed class RollSerializer : TypeModel {
	/// <summary>
	/// The index of each type in this array is its key. GetKeyImpl returns Array.IndexOf, and
	/// Serialize and Deserialize use that index as their case labels, so reordering or inserting
	/// entries changes which Write or Read handles a type. A type that is not listed gets key -1,
	/// which falls to the default case in both switches.
	/// </summary>
	private readonly Type[] knownTypes; 
	public RollSerializer() {
		// The order here fixes the keys: SaveData 0, Player 1, WorldProgress 2, LevelProgress 3,
		// AchievementStatus 4, ChallengeStatus 5.
		this.knownTypes = new Type[] {
			typeof(global::RollSaveData.SaveData),
			typeof(global::RollSaveData.Player),
			typeof(global::RollSaveData.WorldProgress),
			typeof(global::RollSaveData.LevelProgress),
			typeof(global::RollSaveData.AchievementStatus),
			typeof(global::RollSaveData.ChallengeStatus)
		}
		;
	
}
	/// <summary>
	/// Any subclass of SaveData is rejected through ThrowUnexpectedSubtype before anything is
	/// written, because only this exact type's fields are encoded. Field numbers 1, 2, 3 and 5 to
	/// 12 are emitted; no field 4 is written, and Read treats an incoming field 4 like any other
	/// unknown field and skips it.
	/// </summary>
	private static void Write(SaveData obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(SaveData)) TypeModel.ThrowUnexpectedSubtype(typeof(SaveData), obj.GetType());
	if (obj.playerData != null) {
				// Each non-null element becomes its own length-delimited field-1 entry, and null
				// elements are dropped. For example, an array [a, null, b] is read back as a
				// two-element array [a, b].
				for (global::System.Int32 i0 = 0; i0 < obj.playerData.Length; i0++) {
			if (obj.playerData[i0] != null) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				// StartSubItem opens a length-delimited region and returns a token. The nested
				// Write must run before EndSubItem, which closes the region using that token;
				// swapping the steps would leave the nested message outside its length prefix.
				var token = ProtoWriter.StartSubItem(obj.playerData[i0], writer);
				Write(obj.playerData[i0], writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
	if (obj.localHighScores != null) {
				// A non-null localHighScores is written as one nested message, even when all of
				// its own fields are default and the body is empty.
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
		var token = ProtoWriter.StartSubItem(obj.localHighScores, writer);
		Write(obj.localHighScores, writer);
		ProtoWriter.EndSubItem(token, writer);
	}
	if (obj.serializationDate != null) {
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
		ProtoWriter.WriteString(obj.serializationDate, writer);
	}
	if (obj.worldPurchaseStatus != null) {
				// Booleans are written unpacked, with one Variant header per element. Read accepts
				// both this form and the packed form.
				for (global::System.Int32 i1 = 0; i1 < obj.worldPurchaseStatus.Length; i1++) {
			ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteBoolean(obj.worldPurchaseStatus[i1], writer);
		}
	}
	if (obj.worldDownloadStatus != null) {
				for (global::System.Int32 i2 = 0; i2 < obj.worldDownloadStatus.Length; i2++) {
			ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteBoolean(obj.worldDownloadStatus[i2], writer);
		}
	}
	// Fields equal to their default are not written. A stored currentPlayer of 0 therefore leaves
	// no trace, and reading into an existing object keeps that object's prior value for the field.
	if (obj.currentPlayer != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.currentPlayer, writer);
	}
	if (obj.dataHash != null) {
				ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
		ProtoWriter.WriteString(obj.dataHash, writer);
	}
	if (obj.purchasedUnlocks != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.purchasedUnlocks, writer);
	}
	if (obj.infiniteUnlocks != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.infiniteUnlocks, writer);
	}
	if (obj.askedForInitialRating != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.askedForInitialRating, writer);
	}
	if (obj.needToGiveRatingReward != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.needToGiveRatingReward, writer);
	}
}
	/// <summary>
	/// The obj argument is either null, in which case an instance is created on first use, or an
	/// existing instance whose fields are merged with the incoming data. ReadFieldHeader returns 0
	/// at the end of the message or the current sub-item, which ends the loop.
	/// </summary>
	private static SaveData Read(SaveData obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			// The instance is created only once a field arrives, and it is passed to NoteObject so
			// the reader has it registered before its contents are filled.
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		RollSaveData.Player[] newPlayerData;
		List<RollSaveData.Player> aux_playerData;
		aux_playerData = new List<RollSaveData.Player>(); {
			// Consecutive entries with the same field number are consumed in one pass through
			// TryReadFieldHeader. If field-1 entries are split up by other fields, this case runs
			// again for each run and appends that run to the end.
			int fieldNumber = reader.FieldNumber;
			do {
				var token = ProtoReader.StartSubItem(reader);
				// A null is passed, so every element becomes a fresh Player rather than merging
				// into an existing one.
				aux_playerData.Add(Read((Player)null, reader));
				ProtoReader.EndSubItem(token, reader);
			} while (reader.TryReadFieldHeader(fieldNumber));
		}
		RollSaveData.Player[] oldPlayerData = obj.playerData;
		var oldPlayerDataLength = oldPlayerData != null ? oldPlayerData.Length : 0;
		// The array grows by appending: existing elements are kept at the front, and new ones
		// follow. For example, 2 players already present plus 3 read gives an array of 5, with the
		// new players at indexes 2 to 4.
		newPlayerData = new RollSaveData.Player[oldPlayerDataLength + aux_playerData.Count];
		if(oldPlayerDataLength != 0) {
			obj.playerData.CopyTo(newPlayerData, 0);
		}
		aux_playerData.CopyTo(newPlayerData, oldPlayerDataLength);
		RollSaveData.Player[] aux_playerData1 = newPlayerData;
		if(newPlayerData != null) {
			obj.playerData = aux_playerData1;
		}

			continue;
			case 2:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		// The existing localHighScores, or null, is passed to Read. Incoming fields are merged
		// into the current object instead of replacing it; when it is null, Read creates a new
		// one.
		RollSaveData.LevelProgress oldHighScores = obj.localHighScores;
		var highScoresToken = ProtoReader.StartSubItem(reader);
		RollSaveData.LevelProgress aux_localHighScores = Read(oldHighScores, reader);
		ProtoReader.EndSubItem(highScoresToken, reader);
		if(aux_localHighScores != null) {
			obj.localHighScores = aux_localHighScores;
		}

			continue;
			case 3:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		// Strings replace the current value only when the reader returns non-null; the last
		// occurrence of the field wins.
		String aux_serializationDate = reader.ReadString();
		if(aux_serializationDate != null) {
			obj.serializationDate = aux_serializationDate;
		}

			continue;
			case 5:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Boolean[] oldWorldPurchaseStatus = obj.worldPurchaseStatus;
		Boolean[] newWorldPurchaseStatus;
		List<System.Boolean> auxworldPurchaseStatus;
		auxworldPurchaseStatus = new List<System.Boolean>(); {
			// Two encodings are accepted for a repeated bool. Any wire type other than String
			// means one value per header. String means packed: a single length-delimited block of
			// varints, read until HasSubValue reports nothing left. For example, a packed block
			// holding three bools adds three entries.
			if (reader.WireType != ProtoBuf.WireType.String) {
				int fieldNumber = reader.FieldNumber;
				do {
					auxworldPurchaseStatus.Add(reader.ReadBoolean());
				} while (reader.TryReadFieldHeader(fieldNumber));
			}
			else {
				var packedToken = ProtoReader.StartSubItem(reader);
				while (ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader)) {
					auxworldPurchaseStatus.Add(reader.ReadBoolean());
				}
				ProtoReader.EndSubItem(packedToken, reader);
			}
		}
		// The same append rule as for playerData applies. Two existing flags plus three read gives
		// five, in order.
		var oldWorldPurchaseLength = oldWorldPurchaseStatus != null ? oldWorldPurchaseStatus.Length : 0;
		newWorldPurchaseStatus = new System.Boolean[oldWorldPurchaseLength + auxworldPurchaseStatus.Count];
		if(oldWorldPurchaseLength != 0) {
			obj.worldPurchaseStatus.CopyTo(newWorldPurchaseStatus, 0);
		}
		auxworldPurchaseStatus.CopyTo(newWorldPurchaseStatus, oldWorldPurchaseLength);
		bool[] aux_worldPurchaseStatus = newWorldPurchaseStatus;
		if(newWorldPurchaseStatus != null) {
			obj.worldPurchaseStatus = aux_worldPurchaseStatus;
		}

			continue;
			case 6:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Boolean[] oldWorldDownloadStatus = obj.worldDownloadStatus;
		Boolean[] newWorldDownloadStatus;
		List<System.Boolean> auxworldDownloadStatus;
		auxworldDownloadStatus = new List<System.Boolean>(); {
			// This is the same packed-or-unpacked handling as for worldPurchaseStatus.
			if (reader.WireType != ProtoBuf.WireType.String) {
				int fieldNumber = reader.FieldNumber;
				do {
					auxworldDownloadStatus.Add(reader.ReadBoolean());
				} while (reader.TryReadFieldHeader(fieldNumber));
			}
			else {
				var packedToken = ProtoReader.StartSubItem(reader);
				while (ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader)) {
					auxworldDownloadStatus.Add(reader.ReadBoolean());
				}
				ProtoReader.EndSubItem(packedToken, reader);
			}
		}
		var oldWorldDownloadLength = oldWorldDownloadStatus != null ? oldWorldDownloadStatus.Length : 0;
		newWorldDownloadStatus = new System.Boolean[oldWorldDownloadLength + auxworldDownloadStatus.Count];
		if(oldWorldDownloadLength != 0) {
			obj.worldDownloadStatus.CopyTo(newWorldDownloadStatus, 0);
		}
		auxworldDownloadStatus.CopyTo(newWorldDownloadStatus, oldWorldDownloadLength);
		bool[] aux_worldDownloadStatus = newWorldDownloadStatus;
		if(newWorldDownloadStatus != null) {
			obj.worldDownloadStatus = aux_worldDownloadStatus;
		}

			continue;
			case 7:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		// A scalar overwrites the field directly, so when a field number repeats, the last value
		// read is kept.
		Int32 aux_currentPlayer = reader.ReadInt32();
		obj.currentPlayer = aux_currentPlayer;

			continue;
			case 8:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		String aux_dataHash = reader.ReadString();
		if(aux_dataHash != null) {
			obj.dataHash = aux_dataHash;
		}

			continue;
			case 9:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Int32 aux_purchasedUnlocks = reader.ReadInt32();
		obj.purchasedUnlocks = aux_purchasedUnlocks;

			continue;
			case 10:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Boolean aux_infiniteUnlocks = reader.ReadBoolean();
		obj.infiniteUnlocks = aux_infiniteUnlocks;

			continue;
			case 11:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Boolean aux_askedForInitialRating = reader.ReadBoolean();
		obj.askedForInitialRating = aux_askedForInitialRating;

			continue;
			case 12:
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
		Boolean aux_needToGiveRatingReward = reader.ReadBoolean();
		obj.needToGiveRatingReward = aux_needToGiveRatingReward;

			continue;
			}
			// An unrecognised field number is skipped with SkipField. The instance is still
			// created first, so a message that holds only unknown fields still yields a SaveData.
			if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
			reader.SkipField();
		}
		// When the message is empty, the loop never runs, and a new default SaveData is still
		// returned instead of null.
		if(obj == null) ProtoReader.NoteObject(obj = new SaveData(), reader);
	return obj;
}
	/// <summary>
	/// Player fields are written in order 1 to 11. Fields 2, 3 and 4 are repeated nested messages,
	/// and null array elements are omitted, as they are for SaveData.playerData.
	/// </summary>
	private static void Write(Player obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(Player)) TypeModel.ThrowUnexpectedSubtype(typeof(Player), obj.GetType());
	if (obj.name != null) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
		ProtoWriter.WriteString(obj.name, writer);
	}
	if (obj.worldProgress != null) {
				for (global::System.Int32 i0 = 0; i0 < obj.worldProgress.Length; i0++) {
			if (obj.worldProgress[i0] != null) {
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				var token = ProtoWriter.StartSubItem(obj.worldProgress[i0], writer);
				Write(obj.worldProgress[i0], writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
	if (obj.challengeProgress != null) {
				for (global::System.Int32 i1 = 0; i1 < obj.challengeProgress.Length; i1++) {
			if (obj.challengeProgress[i1] != null) {
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
				var token = ProtoWriter.StartSubItem(obj.challengeProgress[i1], writer);
				Write(obj.challengeProgress[i1], writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
	if (obj.achievements != null) {
				for (global::System.Int32 i2 = 0; i2 < obj.achievements.Length; i2++) {
			if (obj.achievements[i2] != null) {
				ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
				var token = ProtoWriter.StartSubItem(obj.achievements[i2], writer);
				Write(obj.achievements[i2], writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
	// False booleans are not written, so a Player with soundFxOn false produces no field 5. On
	// read, the value stays false on a new instance.
	if (obj.soundFxOn != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.soundFxOn, writer);
	}
	if (obj.musicOn != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.musicOn, writer);
	}
	if (obj.bestCombo != null) {
				// Ints are written unpacked, one Variant per element. Under protobuf int32 rules,
				// a negative value takes a ten-byte varint.
				for (global::System.Int32 i3 = 0; i3 < obj.bestCombo.Length; i3++) {
			ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteInt32(obj.bestCombo[i3], writer);
		}
	}
	if (obj.storyInstructionsShown != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.storyInstructionsShown, writer);
	}
	if (obj.isSynced != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.isSynced, writer);
	}
	if (obj.tiltToSteer != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.tiltToSteer, writer);
	}
	if (obj.didPickSteeringStyle != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.didPickSteeringStyle, writer);
	}
}
	/// <summary>
	/// Player is read with the same lazy creation, append-on-repeat and skip-unknown behaviour as
	/// SaveData.
	/// </summary>
	private static Player Read(Player obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		String aux_name = reader.ReadString();
		if(aux_name != null) {
			obj.name = aux_name;
		}

			continue;
			case 2:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		RollSaveData.WorldProgress[] newWorldProgress;
		List<RollSaveData.WorldProgress> aux_worldProgress;
		aux_worldProgress = new List<RollSaveData.WorldProgress>(); {
			// Runs of consecutive field-2 entries are gathered in one pass. Each entry is read
			// into a new WorldProgress inside its own sub-item.
			int fieldNumber = reader.FieldNumber;
			do {
				var token = ProtoReader.StartSubItem(reader);
				aux_worldProgress.Add(Read((WorldProgress)null, reader));
				ProtoReader.EndSubItem(token, reader);
			} while (reader.TryReadFieldHeader(fieldNumber));
		}
		RollSaveData.WorldProgress[] oldWorldProgress = obj.worldProgress;
		var oldWorldProgressLength = oldWorldProgress != null ? oldWorldProgress.Length : 0;
		// Existing worldProgress elements come first, followed by the newly read ones.
		newWorldProgress = new RollSaveData.WorldProgress[oldWorldProgressLength + aux_worldProgress.Count];
		if(oldWorldProgressLength != 0) {
			obj.worldProgress.CopyTo(newWorldProgress, 0);
		}
		aux_worldProgress.CopyTo(newWorldProgress, oldWorldProgressLength);
		RollSaveData.WorldProgress[] aux_worldProgress1 = newWorldProgress;
		if(newWorldProgress != null) {
			obj.worldProgress = aux_worldProgress1;
		}

			continue;
			case 3:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		// The old array is captured before reading. The new array is its contents followed by the
		// ChallengeStatus entries just read.
		RollSaveData.ChallengeStatus[] oldChallengeProgress = obj.challengeProgress;
		RollSaveData.ChallengeStatus[] newChallengeProgress;
		List<RollSaveData.ChallengeStatus> auxchallengeProgress;
			auxchallengeProgress = new List<RollSaveData.ChallengeStatus>(); {
			int fieldNumber = reader.FieldNumber;
			do {
				var token = ProtoReader.StartSubItem(reader);
				auxchallengeProgress.Add(Read((ChallengeStatus)null, reader));
				ProtoReader.EndSubItem(token, reader);
			} while (reader.TryReadFieldHeader(fieldNumber));
		}
		var oldChallengeProgressLength = oldChallengeProgress != null ? oldChallengeProgress.Length : 0;

		newChallengeProgress = new RollSaveData.ChallengeStatus[oldChallengeProgressLength + auxchallengeProgress.Count];
		if(oldChallengeProgressLength != 0) {
			obj.challengeProgress.CopyTo(newChallengeProgress, 0);
		}
		auxchallengeProgress.CopyTo(newChallengeProgress, oldChallengeProgressLength);
		RollSaveData.ChallengeStatus[] aux_challengeProgress = newChallengeProgress;
		if(newChallengeProgress != null) {
			obj.challengeProgress = aux_challengeProgress;
		}

			continue;
			case 4:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		// This follows the same append pattern for achievements. For example, 1 existing entry
		// plus 4 read gives 5.
		RollSaveData.AchievementStatus[] oldAchievements = obj.achievements;
		RollSaveData.AchievementStatus[] newAchievements;
		List<RollSaveData.AchievementStatus> aux_achievements;
			aux_achievements = new List<RollSaveData.AchievementStatus>(); {
			int fieldNumber = reader.FieldNumber;
			do {
				var token = ProtoReader.StartSubItem(reader);
				aux_achievements.Add(Read((AchievementStatus)null, reader));
				ProtoReader.EndSubItem(token, reader);
			} while (reader.TryReadFieldHeader(fieldNumber));
		}
		var oldAchievementsLength = oldAchievements != null ? oldAchievements.Length : 0;

		newAchievements = new RollSaveData.AchievementStatus[oldAchievementsLength + aux_achievements.Count];
		if(oldAchievementsLength != 0) {
			obj.achievements.CopyTo(newAchievements, 0);
		}
		aux_achievements.CopyTo(newAchievements, oldAchievementsLength);
		RollSaveData.AchievementStatus[] aux_achievements1 = newAchievements;
		if(newAchievements != null) {
			obj.achievements = aux_achievements1;
		}

			continue;
			case 5:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_soundFxOn = reader.ReadBoolean();
		obj.soundFxOn = aux_soundFxOn;

			continue;
			case 6:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_musicOn = reader.ReadBoolean();
		obj.musicOn = aux_musicOn;

			continue;
			case 7:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Int32[] oldBestCombo = obj.bestCombo;
		Int32[] newBestCombo;
		List<System.Int32> auxbestCombo;
		auxbestCombo = new List<System.Int32>(); {
			// bestCombo accepts unpacked varints or a packed block, and the values are appended
			// after any ints already present.
			if (reader.WireType != ProtoBuf.WireType.String) {
				int fieldNumber = reader.FieldNumber;
				do {
					auxbestCombo.Add(reader.ReadInt32());
				} while (reader.TryReadFieldHeader(fieldNumber));
			}
			else {
				var packedToken = ProtoReader.StartSubItem(reader);
				while (ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, reader)) {
					auxbestCombo.Add(reader.ReadInt32());
				}
				ProtoReader.EndSubItem(packedToken, reader);
			}
		}
		var oldBestComboLength = oldBestCombo != null ? oldBestCombo.Length : 0;

		newBestCombo = new System.Int32[oldBestComboLength + auxbestCombo.Count];
		if(oldBestComboLength != 0) {
			obj.bestCombo.CopyTo(newBestCombo, 0);
		}
		auxbestCombo.CopyTo(newBestCombo, oldBestComboLength);
		int[] aux_bestCombo = newBestCombo;
		if(newBestCombo != null) {
			obj.bestCombo = aux_bestCombo;
		}

			continue;
			case 8:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_storyInstructionsShown = reader.ReadBoolean();
		obj.storyInstructionsShown = aux_storyInstructionsShown;

			continue;
			case 9:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_isSynced = reader.ReadBoolean();
		obj.isSynced = aux_isSynced;

			continue;
			case 10:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_tiltToSteer = reader.ReadBoolean();
		obj.tiltToSteer = aux_tiltToSteer;

			continue;
			case 11:
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
		Boolean aux_didPickSteeringStyle = reader.ReadBoolean();
		obj.didPickSteeringStyle = aux_didPickSteeringStyle;

			continue;
			}
			// An unknown Player field is skipped after the instance is ensured to exist.
			if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
			reader.SkipField();
		}
		// An empty Player message still returns a new default Player.
		if(obj == null) ProtoReader.NoteObject(obj = new Player(), reader);
	return obj;
}
	/// <summary>
	/// Only field 1, the level array, is written. Each non-null LevelProgress gets its own
	/// length-delimited entry, even if its body is empty.
	/// </summary>
	private static void Write(WorldProgress obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(WorldProgress)) TypeModel.ThrowUnexpectedSubtype(typeof(WorldProgress), obj.GetType());
	if (obj.levelProgress != null) {
				for (global::System.Int32 i0 = 0; i0 < obj.levelProgress.Length; i0++) {
			if (obj.levelProgress[i0] != null) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				var token = ProtoWriter.StartSubItem(obj.levelProgress[i0], writer);
				Write(obj.levelProgress[i0], writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
}
	/// <summary>
	/// This reads the repeated field 1 into levelProgress by appending; every other field number is
	/// skipped.
	/// </summary>
	private static WorldProgress Read(WorldProgress obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			if(obj == null) ProtoReader.NoteObject(obj = new WorldProgress(), reader);
		RollSaveData.LevelProgress[] oldLevelProgress = obj.levelProgress;
		RollSaveData.LevelProgress[] newLevelProgress;
		List<RollSaveData.LevelProgress> aux_levelProgress;
			aux_levelProgress = new List<RollSaveData.LevelProgress>(); {
			int fieldNumber = reader.FieldNumber;
			do {
				var token = ProtoReader.StartSubItem(reader);
				// Each element is read from null, so a new LevelProgress is created for each
				// entry, including one with an empty body.
				aux_levelProgress.Add(Read((LevelProgress)null, reader));
				ProtoReader.EndSubItem(token, reader);
			} while (reader.TryReadFieldHeader(fieldNumber));
		}
		var oldLevelProgressLength = oldLevelProgress != null ? oldLevelProgress.Length : 0;

		// Existing level entries are kept in front of the ones just read.
		newLevelProgress = new RollSaveData.LevelProgress[oldLevelProgressLength + aux_levelProgress.Count];
		if(oldLevelProgressLength != 0) {
			obj.levelProgress.CopyTo(newLevelProgress, 0);
		}
		aux_levelProgress.CopyTo(newLevelProgress, oldLevelProgressLength);
		RollSaveData.LevelProgress[] aux_levelProgress1 = newLevelProgress;
		if(newLevelProgress != null) {
			obj.levelProgress = aux_levelProgress1;
		}

			continue;
			}
			if(obj == null) ProtoReader.NoteObject(obj = new WorldProgress(), reader);
			reader.SkipField();
		}
		// A WorldProgress with no fields still comes back as an instance, so the enclosing array
		// keeps one element per written entry.
		if(obj == null) ProtoReader.NoteObject(obj = new WorldProgress(), reader);
	return obj;
}
	/// <summary>
	/// All four fields are scalars that are skipped when default. A LevelProgress that is locked,
	/// has no score and has no stars writes zero bytes inside its sub-item.
	/// </summary>
	private static void Write(LevelProgress obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(LevelProgress)) TypeModel.ThrowUnexpectedSubtype(typeof(LevelProgress), obj.GetType());
	if (obj.unlocked != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.unlocked, writer);
	}
	if (obj.highScore != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.highScore, writer);
	}
	if (obj.achieved != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.achieved, writer);
	}
	if (obj.highStars != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.highStars, writer);
	}
}
	/// <summary>
	/// Fields 1 to 4 are assigned directly, with the last value winning. A zero-length body still
	/// returns a new default LevelProgress.
	/// </summary>
	private static LevelProgress Read(LevelProgress obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
		Boolean aux_unlocked = reader.ReadBoolean();
		obj.unlocked = aux_unlocked;

			continue;
			case 2:
			if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
		Int32 aux_highScore = reader.ReadInt32();
		obj.highScore = aux_highScore;

			continue;
			case 3:
			if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
		Boolean aux_achieved = reader.ReadBoolean();
		obj.achieved = aux_achieved;

			continue;
			case 4:
			if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
		Int32 aux_highStars = reader.ReadInt32();
		obj.highStars = aux_highStars;

			continue;
			}
			if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
			reader.SkipField();
		}
		if(obj == null) ProtoReader.NoteObject(obj = new LevelProgress(), reader);
	return obj;
}
	/// <summary>
	/// Three scalar fields are written, each omitted when false or 0.
	/// </summary>
	private static void Write(AchievementStatus obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(AchievementStatus)) TypeModel.ThrowUnexpectedSubtype(typeof(AchievementStatus), obj.GetType());
	if (obj.achieved != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.achieved, writer);
	}
	if (obj.achievedIterations != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.achievedIterations, writer);
	}
	if (obj.dateAchieved != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.dateAchieved, writer);
	}
}
	/// <summary>
	/// Each known field overwrites the matching member. Unknown fields are skipped, and an empty
	/// body returns a default instance.
	/// </summary>
	private static AchievementStatus Read(AchievementStatus obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			if(obj == null) ProtoReader.NoteObject(obj = new AchievementStatus(), reader);
		Boolean aux_achieved = reader.ReadBoolean();
		obj.achieved = aux_achieved;

			continue;
			case 2:
			if(obj == null) ProtoReader.NoteObject(obj = new AchievementStatus(), reader);
		Int32 aux_achievedIterations = reader.ReadInt32();
		obj.achievedIterations = aux_achievedIterations;

			continue;
			case 3:
			if(obj == null) ProtoReader.NoteObject(obj = new AchievementStatus(), reader);
		Int32 aux_dateAchieved = reader.ReadInt32();
		obj.dateAchieved = aux_dateAchieved;

			continue;
			}
			if(obj == null) ProtoReader.NoteObject(obj = new AchievementStatus(), reader);
			reader.SkipField();
		}
		if(obj == null) ProtoReader.NoteObject(obj = new AchievementStatus(), reader);
	return obj;
}
	/// <summary>
	/// Four scalar fields are written, each omitted when it holds the default value.
	/// </summary>
	private static void Write(ChallengeStatus obj, ProtoBuf.ProtoWriter writer) {
		if(obj.GetType() != typeof(ChallengeStatus)) TypeModel.ThrowUnexpectedSubtype(typeof(ChallengeStatus), obj.GetType());
	if (obj.achieved != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.achieved, writer);
	}
	if (obj.stars != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.stars, writer);
	}
	if (obj.dateAchieved != default(global::System.Int32)) {
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.dateAchieved, writer);
	}
	if (obj.unlocked != default(global::System.Boolean)) {
				ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.unlocked, writer);
	}
}
	/// <summary>
	/// This follows the same per-field overwrite, skip-unknown and empty-body rules as the other
	/// scalar-only readers.
	/// </summary>
	private static ChallengeStatus Read(ChallengeStatus obj, ProtoBuf.ProtoReader reader) {
		
		int field;
		while ((field = reader.ReadFieldHeader()) > 0) {
			switch (field) {
				case 1:
			if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
		Boolean aux_achieved = reader.ReadBoolean();
		obj.achieved = aux_achieved;

			continue;
			case 2:
			if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
		Int32 aux_stars = reader.ReadInt32();
		obj.stars = aux_stars;

			continue;
			case 3:
			if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
		Int32 aux_dateAchieved = reader.ReadInt32();
		obj.dateAchieved = aux_dateAchieved;

			continue;
			case 4:
			if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
		Boolean aux_unlocked = reader.ReadBoolean();
		obj.unlocked = aux_unlocked;

			continue;
			}
			if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
			reader.SkipField();
		}
		if(obj == null) ProtoReader.NoteObject(obj = new ChallengeStatus(), reader);
	return obj;
}

	/// <summary>
	/// The result is the index of the type in knownTypes, or -1 when the type is not listed.
	/// Serialize and Deserialize receive this value as their key.
	/// </summary>
	protected override int GetKeyImpl(Type type) {
		return Array.IndexOf(knownTypes, type);
	}

	/// <summary>
	/// The key selects the typed Write, and the value is cast to that type. A key outside 0 to 5
	/// writes nothing and raises no error.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest) {
		switch(key) {
		case 0:
			Write((SaveData)value, dest);
			break;
		case 1:
			Write((Player)value, dest);
			break;
		case 2:
			Write((WorldProgress)value, dest);
			break;
		case 3:
			Write((LevelProgress)value, dest);
			break;
		case 4:
			Write((AchievementStatus)value, dest);
			break;
		case 5:
			Write((ChallengeStatus)value, dest);
			break;
		default: break;
		}
	}

	/// <summary>
	/// The value is the instance to merge into, or null to create a new one. The result is whatever
	/// the typed Read returns. A key outside 0 to 5 returns null without reading.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoReader source) {
		switch(key) {
		case 0:
			return Read((SaveData)value, source);
		case 1:
			return Read((Player)value, source);
		case 2:
			return Read((WorldProgress)value, source);
		case 3:
			return Read((LevelProgress)value, source);
		case 4:
			return Read((AchievementStatus)value, source);
		case 5:
			return Read((ChallengeStatus)value, source);
		default: return null;
		}
	}
}
