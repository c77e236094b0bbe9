/*
 * Static helpers for locating and parsing XML files, converting colors and quaternions to Vector4,
 * signed angles, time formatting, and sorting-layer and NaN-bounds checks on hierarchies.
 * ParseXMLS loads the palette into GlobalVariables.listOfColors, then rebuilds the saved-design
 * and saved-avatar lists from files under the persistent data path. Saved data is read in two
 * passes: first the index file, then one Design.xml per indexed design name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;


public static class Parser
{
    public static string GetDataPath(bool fromResources)
    {
        string path = string.Empty;
        if (fromResources)
        {
            path = Path.Combine(Application.dataPath, "Resources");
        }
        else
        {
            path = Application.persistentDataPath;
        }
        return path;
    }


	public static void SetSortingLayer()
	{
		var root = GameObject.Find ("Canvas/MainMenu/Image/Waifu");
		SetSortingLayerRecursive (root.transform);
	}

	/// <summary>
	/// Depth-first: the node is updated before its children, and every descendant is visited. Both
	/// SpriteRenderer and Anima2D SpriteMeshInstance are moved to the "girl" layer.
	/// </summary>
	public static void SetSortingLayerRecursive(Transform root)
	{
		if (root.GetComponent<SpriteRenderer> () != null)
		{
			root.GetComponent<SpriteRenderer> ().sortingLayerName = "girl";
		}
		if (root.GetComponent<Anima2D.SpriteMeshInstance> () != null)
		{
			root.GetComponent<Anima2D.SpriteMeshInstance> ().sortingLayerName = "girl";

		}
		foreach (Transform item in root)
		{
			SetSortingLayerRecursive (item);
		}
	}

	

    /// <summary>
    /// With fromResources and no otherFolder, the name is a Resources path without extension. With
    /// otherFolder, it is relative to Application.dataPath. Without fromResources, it is appended
    /// directly to persistentDataPath, so callers pass a leading slash, as in "/SavedItems.xml".
    /// Returns null when the file or asset is absent.
    /// </summary>
    public static XElement GetRootXElementFromFile(string nameOfFIle,bool fromResources,bool otherFolder )
    {	

        XElement rElement = null;
        if (fromResources)
        {
			
            if (otherFolder)
            {
                string mainPath = Path.Combine(Application.dataPath, nameOfFIle);
                if (File.Exists(mainPath))
                {
                    string contents = null;
                    using (StreamReader sr = new StreamReader(mainPath))
                    {
                        contents = sr.ReadToEnd();
                    }
                    rElement = XElement.Parse(contents);
                }
                Debug.Log("filePath " + mainPath);

            }
            else
            {
                TextAsset textFile = (TextAsset)Resources.Load(nameOfFIle);
                if(textFile!=null)
                 rElement = XElement.Parse(textFile.ToString());
            }
        }
        else
        {
            var ddpath = GetDataPath(false);

            string filePath = ddpath + nameOfFIle;

            if (File.Exists(filePath))
            {
                string contents = null;
                using (StreamReader sr = new StreamReader(filePath))
                {

                    contents = sr.ReadToEnd();

                }
                rElement = XElement.Parse(contents);
            }
        }
		return rElement;
    }


	public static Vector4 ColorToVec4(Color col)
	{

		Vector4 v4 = new Vector4 ();
		v4.x = col.r;
		v4.y = col.g;
		v4.z = col.b;
		v4.w = col.a;


		return v4;
	}

	public static Color Vec4ToColor(Vector4 vec)
	{
		Color c = new Color ();
		c.r = vec.x;

		c.g = vec.y;
		c.b = vec.z;
		c.a = vec.w;

		return c;

	}

	public static Vector4 QuaternionToVector4(Quaternion q)
	{
		Vector4 v4  = new Vector4();
		v4.x = q.x;
		v4.y = q.y;
		v4.z = q.z;
		v4.w = q.w;

		return v4;
	}

	

	public static float Angle360(Vector3 v1, Vector3 v2, Vector3 n)
	{
		// Vector3.Angle is unsigned (0 to 180), so the sign of the cross product along n picks the
		// side. With n = (0,0,1), going from (1,0,0) to (0,1,0) gives 90, and the reverse gives
		// -90, returned as 270. Parallel vectors give 0, which comes back as 360.
		float angle = Vector3.Angle (v1, v2);
		float dir = Mathf.Sign (Vector3.Dot (n, Vector3.Cross (v1, v2)));
		float dirAngle = angle * dir;
		return dirAngle <= 0.0f ? 360.0f + dirAngle : dirAngle;

	}
	/// <summary>
	/// Rounds to whole seconds and drops zero parts: 3725 gives "1h 2m 5s", 90 gives "1m 30s" and 0
	/// gives an empty string. Minutes are always written once hours are present.
	/// </summary>
	public static string ParseTime(float sec)
	{
		int iResult = Mathf.RoundToInt (sec);

		int resSec = iResult % 60;

		int resMin = iResult / 60 % 60;

		int resHours = iResult / 3600;
		if (resHours != 0)
		{
			resMin = resMin % (resHours * 60);
		}
		
		string resStr = string.Empty;

		if (resSec != 0)
		{
			resStr = resSec + "s";
		}

		if (resHours != 0)
		{
			resStr = resMin + "m " + resStr;
			resStr = resHours + "h " + resStr;
		}
		else
		{
			if (resMin != 0)
			{
				resStr = resMin + "m " + resStr;
			}
			
		}

		return resStr;
	}

	/// <summary>
	/// Depth-first search that returns the first descendant whose SkinnedMeshRenderer bounds centre
	/// has a NaN x, or null if there is none. The root itself is not checked.
	/// </summary>
	public static GameObject CheckInfinityError(GameObject root)
	{
		foreach (Transform item in root.transform)
		{
			var child = item.gameObject;

			if (child.GetComponent<SkinnedMeshRenderer>()!=null)
			{
				var skin = child.GetComponent<SkinnedMeshRenderer>();

				if (float.IsNaN(skin.bounds.center.x))
				{
					return child;
				}
			}

			var res = CheckInfinityError(child);

			if (res != null)
			{
				return res;
			}

		}

		return null;
	}

	

	public static void ParseXMLS()
	{
		ParseColors("XML/Colors") ;

		ParseSavedDeisgns();
	}

	private static void ParseColors(string nameOfFile)
	{
		GlobalVariables.listOfColors = new List<Color>();

		XElement xRoot = GetRootXElementFromFile(nameOfFile, true, false);
		IEnumerable<XElement> allColors = xRoot.Elements("color");
		foreach (XElement el in allColors)
		{
            Color c;
            // A color is added even when parsing fails, so each entry's index matches its
            // element's position in the file.
            ColorUtility.TryParseHtmlString( "#"+ el.Attribute("hexColor").Value,out c);

            GlobalVariables.listOfColors.Add(c);
        }
	}

	public static void ParseSavedDeisgns()
	{
		GlobalVariables.listOfSavedDesigns = new List<SavedDesign>();
		GlobalVariables.listOfSavedAvatars = new List<Avatar>();
		XElement xRoot = GetRootXElementFromFile("/SavedItems.xml", false, false);
		

		// With no index file there are no saved designs: both lists stay empty but non-null.
		if (xRoot == null)
		{			
			return;
		}

		IEnumerable<XElement> items = xRoot.Elements("item");
		foreach (XElement el in items)
		{			
			SavedDesign sd = new SavedDesign();
			sd.created = DateTime.Parse(el.Attribute("saved").Value);
			sd.name = el.Attribute("name").Value;
			sd.id = int.Parse(el.Attribute("id").Value);
			GlobalVariables.listOfSavedDesigns.Add(sd);
		}

		foreach (var item in GlobalVariables.listOfSavedDesigns)
		{
			// Designs whose folder has no Design.xml are skipped, so listOfSavedAvatars can be
			// shorter than listOfSavedDesigns. The two lists are matched by name, not by position.
			string fileName = item.name + "/" + "Design.xml";

			XElement xRoot2 = GetRootXElementFromFile("/" + fileName, false, false);
			if (xRoot2 == null)
			{
				continue;
			}
			Avatar a = new Avatar();
			a.avatarName = item.name;

			IEnumerable<XElement> parts = xRoot2.Elements("part");
			foreach (XElement el in parts)
			{
				AvatarPart p = new AvatarPart();
				p.catName = el.Attribute("cat").Value;
				p.nameOfPart = el.Attribute("name").Value;
				p.colorId = int.Parse(el.Attribute("colorId").Value);

				a.listOfParts.Add(p);
			}

			GlobalVariables.listOfSavedAvatars.Add(a);


		}


	}

	
}
