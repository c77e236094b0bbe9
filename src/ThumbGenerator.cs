/*
 * Builds thumbnail images of avatar parts. RefreshCategryResetPos fills a list with one button per
 * part in a category, OnPartClicked hides every part and hands the chosen one to SetAvatarPart,
 * and GenerateThumbs captures it through the screenshot manager under
 * Resources/Thumbs/<category>/<part>.png. Update lets the mouse wheel scale and middle-button drag
 * move the avatar to frame the part. Start stores this object's AvatarManager and
 * ScreenShotManager in SC's fields, which the other methods then read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ThumbGenerator : MonoBehaviour {

	public GameObject rootOfCatElements;

	public GameObject rootOfAvatar;
	public GameObject rootOfHead;

	private string currentCategory;
	public string partName;

	public void GenrateThumb()
	{
		StartCoroutine (GenerateThumbs ());
	}


	// Use this for initialization
	void Start () {
		GetScripts ();
	}

	void Update()
	{
			// Scrolling down enlarges and scrolling up shrinks by 0.1 per frame, clamped between
			// 0.1 and 60.
			if( Input.GetAxis("Mouse ScrollWheel") < 0f )
			{
				float newscale = rootOfAvatar.transform.localScale.x;
				newscale = Mathf.Min(newscale+ 0.1f, 60);
				rootOfAvatar.transform.localScale = new Vector3(newscale, newscale, newscale);
			}
			if( Input.GetAxis("Mouse ScrollWheel") > 0f )
			{
				float newscale = rootOfAvatar.transform.localScale.x;
				newscale = Mathf.Max(newscale - 0.1f, 0.1f);
				rootOfAvatar.transform.localScale = new Vector3(newscale, newscale, newscale);
			}



		// Seeding the position on press makes the first drag frame move by zero.
		if (Input.GetMouseButtonDown(2))
		{
			lastMousePosition = Input.mousePosition;
		}
		
		
		if (Input.GetMouseButton(2))
		{
			// The cast requires rootOfAvatar to carry a RectTransform.
			RectTransform rt = (RectTransform)rootOfAvatar.transform;

			Vector3 position = rt.anchoredPosition;
			
			// Mouse movement in screen pixels is added one to one to the anchored position.
			float dX = (Input.mousePosition.x - lastMousePosition.x) ;
			dX *= 1f;
			float dY = (Input.mousePosition.y - lastMousePosition.y) ;
			dY *= 1f;
			
			position.y += dY;
			position.x += dX;
			
			
			rt.anchoredPosition = position;
			
			Debug.Log("CAT POS " + position);
			
			lastMousePosition = Input.mousePosition;
		}
		
		


	}

	Vector3 lastMousePosition;

	private bool moveHorisontal = false;
	private bool moveVertical = false;

	public void OnPartClicked(string partName)
	{
		this.partName = partName;

		// Hides every part in every category, the grandchildren of the avatar root, before the
		// chosen part is passed to SetAvatarPart.
		foreach (Transform t in rootOfAvatar.transform) {
			foreach(Transform t1 in t)
			{
				t1.gameObject.SetActive(false);
			}
		}

		// The head root is shown only for these four categories.
		if (currentCategory == "Hairs" || currentCategory == "Emotions" 
		    || currentCategory == "Mouth" || currentCategory == "Eyebrows") {
			rootOfHead.SetActive(true);
		} else {
			rootOfHead.SetActive(false);
		}

		SC.avatarManager.currentAvatar.SetAvatarPart (currentCategory, partName);
	}
	
	
	private void GetScripts()
	{
		SC.avatarManager = GetComponent<AvatarManager>();
		SC.screenShotManager = GetComponent<ScreenShotManager>();
	}

	public void RefreshCategryResetPos(string cat, bool resetPosition)
	{
		currentCategory = cat;
		partName = string.Empty;

		// Removes buttons from the previous category but keeps the Btn_ref template and the
		// RemoveCat button.
		foreach (Transform t in rootOfCatElements.transform) 
		{
			if(t.gameObject.name != "Btn_ref" && t.gameObject.name != "RemoveCat")
			{
				Destroy(t.gameObject);
			}
		}
		
		GameObject refButton = rootOfCatElements.transform.Find ("Btn_ref").gameObject;



		string path = "Thumbs/" + cat + "/";
		Debug.Log ("PATH " + path);

		// Categories listed in mustHave get no remove button.
		bool isMustHave = false;
		foreach(string g in SC.avatarManager.mustHave)
		{
			if(g == cat)
			{
				isMustHave = true;
			}
		}

		GameObject removeButton = rootOfCatElements.transform.Find("RemoveCat").gameObject;
		removeButton.SetActive(!isMustHave);

		// Clones the template once for each child of the avatar's object named cat; a missing
		// child of that name makes Find return null.
		foreach (Transform t in rootOfAvatar.transform.Find(cat)) {



			GameObject g = Instantiate(refButton);
			g.SetActive(true);
			g.GetComponent<LazyLoadManager>().SetPathAndLoad(path + t.name);
			g.GetComponent<ScrollItem>().SetCatElement(t.name);
			g.name = t.name;
			g.transform.SetParent(rootOfCatElements.transform);
			g.transform.localPosition = Vector3.zero;
			g.transform.localScale = Vector3.one;
		}
		if (resetPosition) {
			rootOfAvatar.transform.localPosition = Vector3.zero;
		}
	}

	public void RefreshCategry(string cat)
	{
		RefreshCategryResetPos (cat, true);
	}

	IEnumerator GenerateThumbs()
	{
		// With no part selected, nothing is saved, but the parts are still hidden and the list is
		// rebuilt.
		if (partName != string.Empty) {
			yield return new WaitForEndOfFrame ();
			
			string rootPath = Application.dataPath + "/Resources/Thumbs";
			if (!Directory.Exists (rootPath)) {
				Directory.CreateDirectory (rootPath);
			}
			
			string path = rootPath + "/" + currentCategory;
			if (!Directory.Exists (path)) {
				Directory.CreateDirectory (path);
			}
			
			yield return new WaitForEndOfFrame ();
			
			string newPath = path + "/" + partName + ".png";
			
			// Outfits thumbnails are 512 pixels and all others 256.
			if (currentCategory == "Outfits") {
				SC.screenShotManager.SaveThumb (newPath, 512);
			} else {
				SC.screenShotManager.SaveThumb (newPath, 256);
			}
			
			// SaveThumb returns immediately, so this waits for the screenshot manager's saving
			// flag to clear.
			while (SC.screenShotManager.saving) {
				yield return new WaitForEndOfFrame ();
			}

			yield return new WaitForEndOfFrame ();
		}

		// Hides all parts, clears the selection and rebuilds the list without resetting the avatar
		// position, ready for the next part.
		foreach (Transform t in rootOfAvatar.transform) {
			foreach(Transform t1 in t)
			{
				t1.gameObject.SetActive(false);
			}
		}
		partName = string.Empty;
		RefreshCategryResetPos (currentCategory, false);
	}

}
