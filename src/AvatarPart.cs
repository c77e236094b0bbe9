/*
 * Plain data for one chosen avatar part: category, child object name, colour index.
 */
using UnityEngine;

public class AvatarPart {
	public string catName;
	public string nameOfPart;
	public int colorId;
}
