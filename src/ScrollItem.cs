/*
 * Button logic for one entry in a scrolling list, used for colors, avatar parts or saved designs
 * depending on which setter was called. Clicks act on the current avatar and category held by
 * SC.avatarManager. Saved-design entries load their thumbnail from the persistent data path.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
public class ScrollItem : MonoBehaviour {

	public int currentColorId;
	public string currentEl;
	public SavedDesign currentSavedDesign;
	Texture2D loadTexture;

	public void SetColor(int c)
	{
		currentColorId = c;
		// c indexes GlobalVariables.listOfColors, and the swatch is the first child's first child.
		transform.GetChild(0).GetChild(0).GetComponent<Image>().color = GlobalVariables.listOfColors[c];
	}

	public void SetCatElement(string el)
	{
		currentEl = el;
	}

	public void OnColorClick()
	{
		SC.avatarManager.rootOfAvatar.transform.Find(SC.avatarManager.currentCategory).GetComponent<Animator>().SetTrigger("Clicked");
		SC.avatarManager.currentAvatar.ChangeColorOnPart(SC.avatarManager.currentCategory, currentColorId);
		
	}

	

	public void OnElementClick()
	{	
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="thumbGenerator")
        {
            GameObject.Find("ScriptsHolder").GetComponent<ThumbGenerator>().OnPartClicked(currentEl);
        }
        else
        {
            // An active Lock child marks a locked part. In that case the unlock menu opens over
            // the current one instead of the avatar changing.
            if (transform.GetChild(0).Find("Lock") != null && transform.GetChild(0).Find("Lock").gameObject.activeSelf)
            {
                SC.menuManager.ShowMenuOnTop(SC.menuManager.unlockAllMenu);
            }
            else
            {
                // The undo entry is taken before the change, so it records the previous part.
                SC.avatarManager.AddToUndoList();
                SC.avatarManager.currentAvatar.SetAvatarPart(SC.avatarManager.currentCategory, currentEl);
            }
        }
        

	}



	public void RemoveCategory()
	{
		SC.avatarManager.currentAvatar.RemoveCat(SC.avatarManager.currentCategory);
	}

	public void SetSavedDesign(SavedDesign sd)
	{
		currentSavedDesign = sd;
		
		var path = Application.persistentDataPath + "/" + sd.name + "/thumb.png";
		if (File.Exists (path))
		{
			StartCoroutine (LoadTexture (path));
		}
	}
	IEnumerator LoadTexture(string path)
	{
		path = "file:///" + path;
		WWW www = new WWW(path);
		yield return www;
		if (www.error!=null)
		{
			Debug.Log("--------------------------- " + www.error);
			www.Dispose();
			yield break;
		}

		var img = GetComponent<Image> ();


		// The 256 by 256 size is only a starting size; LoadImageIntoTexture resizes the texture to
		// match the image.
		loadTexture = new Texture2D(256, 256);
		www.LoadImageIntoTexture(loadTexture);
		www.Dispose();

		if (loadTexture != null)
		{
			// A pivot of (0,0) is the sprite's bottom-left corner.
			Sprite sprite = Sprite.Create (loadTexture, new Rect (0, 0, loadTexture.width, loadTexture.height), new Vector2 (0, 0));
			img.sprite = sprite;

		}
	}

	public void OnLoadClick()
	{
		// Selects this entry only if a parsed avatar has the same name, so designs whose
		// Design.xml was absent cannot be loaded.
		foreach (var item in GlobalVariables.listOfSavedAvatars)
		{
			if (item.avatarName == currentSavedDesign.name)
			{
				SC.scrollManager.SetCurrentSecetedLoadItem (this);
			}
		}
	}
}
