/*
 * Keeps the avatar being designed, a history of copies for Undo, and the saving of designs.
 * SaveDesign writes the parts to Design.xml in a folder named for the design. It then updates the
 * index SavedItems.xml, asks ScreenShotManager for a thumbnail and re-parses the saved designs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

public class AvatarManager : MonoBehaviour {

	public List<string> allCategories;
	public List<string> mustHave;
	public List<string> haveColor;
	public GameObject rootOfAvatar;
	public GameObject whiteHead;
	public GameObject blackHead;
	public GameObject pinkHead;
	public Camera avatarCamera;
	public Avatar currentAvatar;
	public string currentCategory;

	private FiniteStack<Avatar> undoList=new FiniteStack<Avatar>();

	void Start(){
		currentAvatar=new Avatar();
		currentAvatar.Prepare();
	}

	public void EnableAvatarCamera(){
		avatarCamera.enabled=true;
	}

	public void AddToUndoList(){
		// A copy is pushed, so later edits to currentAvatar leave the history unchanged.
		undoList.Push(new Avatar(currentAvatar));
	}

	public void Undo(){
		if(undoList.Count==0){
			return;
		}
		Avatar a=undoList.Pop();
		// Every category is cleared before the popped copy is loaded into a fresh Avatar.
		CleanDesign();
		currentAvatar=new Avatar();
		currentAvatar.LoadAvatar(a);
	}

	public void CleanDesign(){
		foreach(string s in allCategories){
			currentAvatar.RemoveCat(s);
		}
	}

	public void SaveDesign(string designName){
		string designPath=Application.persistentDataPath+"/"+designName;
		Directory.CreateDirectory(designPath);

		XElement design=new XElement("design");
		foreach(AvatarPart p in currentAvatar.listOfParts){
			design.Add(new XElement("part",
				new XAttribute("cat",p.catName),
				new XAttribute("name",p.nameOfPart),
				new XAttribute("colorId",p.colorId)));
		}
		design.Save(designPath+"/Design.xml");

		XElement root=Parser.GetRootXElementFromFile("/SavedItems.xml",false,false);
		if(root==null){
			root=new XElement("items");
		}

		List<XElement> sameName=new List<XElement>();
		foreach(XElement el in root.Elements("item")){
			if(el.Attribute("name").Value==designName){
				sameName.Add(el);
			}
		}
		foreach(XElement el in sameName){
			el.Remove();
		}

		// The new id is one more than the highest id left after removing items of the same name,
		// or 0 if none are left. For example, ids 0 and 3 give 4.
		int id=0;
		foreach(XElement el in root.Elements("item")){
			int elId=int.Parse(el.Attribute("id").Value);
			if(elId+1>id){
				id=elId+1;
			}
		}

		root.Add(new XElement("item",
			new XAttribute("id",id),
			new XAttribute("name",designName),
			new XAttribute("saved",DateTime.Now.ToString("s"))));
		root.Save(Application.persistentDataPath+"/SavedItems.xml");

		SC.screenShotManager.CreateThumbForSave(designName);
		Parser.ParseSavedDeisgns();
	}
}
