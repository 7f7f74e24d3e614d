/// <summary>
/// Enums shared across the game. Reordering GameMode changes which modePrefix entry each mode gets.
/// </summary>
public class RollEnums {
	public enum BtnMode { Sprite, Delegate, Modal, ModalMessage, Disabled }
	public enum CursorDirection { Above, Below, Left, Right }
	public enum RollRelease { Droid_GooglePlay, Droid_Amazon, Droid_OUYA }
	// LevelManager.modePrefix is indexed by GameMode: Menu, Story and Challenge are 0, 1 and 2.
	public enum GameMode { Menu, Story, Challenge, EasterEgg }
	public enum PurchaseStatus { Ready, Waiting }
	// The names are the store SKUs and the Localization keys' stems.
	public enum RSKU { VOID, roll_complete, roll_unlock_x5, roll_unlock_x10, roll_unlock_infinite }
	public enum LevelStatus { Loading, Pregame_Transition, InGame }
	public enum MenuMode { Title, Story, Challenge, Achievements }
	// CameraController never sets Intro: a level's camera starts in it.
	public enum CamMode { Intro, IntroChallenge, Game, Look, NoLook, Postgame, CustomPostgame }
	public enum LeaderboardStatus { Unavailable }
}
