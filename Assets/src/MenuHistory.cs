/*
 * Remembers a world, screen and menu mode to go back to; its transform is the screen's.
 */
using UnityEngine;

//a back-stack entry of the menu
public class MenuHistory {
	public int worldID;
	public MenuScreen screen;
	public RollEnums.MenuMode menuMode;

	public MenuHistory(int worldID, MenuScreen screen, RollEnums.MenuMode menuMode) {
		this.worldID = worldID;
		this.screen = screen;
		this.menuMode = menuMode;
	}

	public Transform transform {
		get { return screen.transform; }
	}
}
