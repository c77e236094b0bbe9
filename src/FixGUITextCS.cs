using UnityEngine;
using ArabicSupport;

/// <summary>
/// Same as Fix3dTextCS, but writes to a GUIText. The conversion runs once in Start, and the object
/// needs a GUIText.
/// </summary>
public class FixGUITextCS : MonoBehaviour {
	
	public string text;
	
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	
	// Use this for initialization
	private void Start () {

		gameObject.GetComponent<GUIText>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
