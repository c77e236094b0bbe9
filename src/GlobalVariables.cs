/*
 * Static state shared across scripts: colors, saved designs and avatars, flags for GUI clicks,
 * menu locking and unlocking, an unlock count and a store address.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GlobalVariables {
	public static List<Color> listOfColors;
	public static List<SavedDesign> listOfSavedDesigns;
	public static List<Avatar> listOfSavedAvatars;
	public static bool clickedOnGUI;
	public static bool lockMenu;
	public static bool unlockAll;
	public static int countOfUnlockedItems;
	public static string rateUrlANDROID="https://play.google.com/store/apps/details?id=com.example.avatarmaker";
}
