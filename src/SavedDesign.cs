/*
 * Plain data holder with an id, a creation time and a name.
 */
using UnityEngine;

public class SavedDesign {	
	public int id;
	public System.DateTime created;
	public string name;
}
