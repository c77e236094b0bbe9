using UnityEngine;

/// <summary>
/// Static slots for one of each manager, shared so scripts can reach each other.
/// </summary>
public static class SC {
	public static MenuManager menuManager;
	public static ScreenShotManager screenShotManager;
	public static ScrollManager scrollManager;
	public static AvatarManager avatarManager;
	public static LayoutManager layoutManager;
	public static FacebookNativeManager facebookNativeManager;
}
