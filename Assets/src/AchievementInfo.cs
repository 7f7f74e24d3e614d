/// <summary>
/// An achievement's ID, name, description and completions needed, one by default.
/// </summary>
public class AchievementInfo {
	public int ID;
	public string name;
	public string description;
	public int requiredIterations = 1;
	public bool doesResetAfterLevel;
}
