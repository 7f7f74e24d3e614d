using System.Collections.Generic;

//the chain of targets smashed in one combo: a corpse carries it on to each victim it hits
[System.Serializable]
public class ChainBonus {
	public int pointValue;			//the combo bonus of the latest victim
	private List<int> history = new List<int>();

	public ChainBonus() {}

	public ChainBonus(int pointValue) {
		this.pointValue = pointValue;
	}

	/// <summary>
	/// Only the target ID is kept; getLength counts these entries as the chain length.
	/// </summary>
	public void addToHistory(int targetID, int points) {
		history.Add(targetID);
	}

	//how many victims are already in the chain
	public int getLength() {
		return history.Count;
	}

	public int[] getHistory() {
		// ToArray returns a copy, so a caller can keep it while this chain keeps growing.
		return history.ToArray();
	}
}
