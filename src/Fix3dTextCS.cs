using UnityEngine;
using ArabicSupport;

/// <summary>
/// Converts the Arabic text once in Start; later changes to text are not shown again. It needs a
/// TextMesh on the same object.
/// </summary>
public class Fix3dTextCS : MonoBehaviour {

	public string text;
	
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	
	// Use this for initialization
	private void Start () {

		gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
