/// <summary>
/// Values are the int positions in LevelManager.worlds, so keep both in the same order.
/// </summary>
public class LevelWorld {
	//the worlds in LevelManager.worlds order
	public enum IDs { Jungle, SnowCaves, Canyon }
}
