/*
 * Keeps an avatar as a list of chosen parts and mirrors that list onto objects under
 * SC.avatarManager.rootOfAvatar, where each category is a child named after it and each part is a
 * grandchild. Prepare and LoadAvatar first clear categories through RemoveCat, then rebuild them
 * through SetAvatarPart or SetPart. SetAvatarPart hides the category's other parts, records and
 * shows the new one, and in the "main" scene also updates the head, the mouth shadow and the
 * colour. Colours are indexes into GlobalVariables.listOfColors and are painted by walking Image
 * components recursively.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Avatar {	
	public List<AvatarPart> listOfParts;
	public string avatarName;

	public Avatar (){
		listOfParts=new List<AvatarPart>();		
	}
	
	public Avatar (Avatar a){
		// A new list of new AvatarPart objects, so a colour change on one avatar leaves the other as it was.
		listOfParts=a.listOfParts.ConvertAll(p=>new AvatarPart{catName=p.catName, nameOfPart=p.nameOfPart, colorId=p.colorId});
		avatarName=a.avatarName;
	}

	/// <summary>
	/// Drops categories outside mustHave, then gives each mustHave category its first child part,
	/// with colour 0 where the category takes colour.
	/// </summary>
	public void Prepare(){
		foreach(string s in SC.avatarManager.allCategories){
			if(!SC.avatarManager.mustHave.Contains(s)){
				RemoveCat(s);
			}
		}
		foreach(string s in SC.avatarManager.mustHave){		
			SetAvatarPart(s,"FIRST");
			if(SC.avatarManager.haveColor.Contains(s)){				
				ChangeColorOnPart(s,0);	
			}		
		}
	}

	/// <summary>
	/// Categories missing from tmpA end up hidden and out of the list.
	/// </summary>
	public void LoadAvatar(Avatar tmpA){		
		foreach(string s in SC.avatarManager.allCategories){
			RemoveCat(s);
		}
		foreach(AvatarPart ap in tmpA.listOfParts){
			SetPart(ap);		
		}		
	}
	
	public void SetPart(AvatarPart part){
		SetAvatarPart(part.catName, part.nameOfPart);
		if(SC.avatarManager.haveColor.Contains(part.catName)){			
			ChangeColorOnPart(part.catName, part.colorId);	
		}	
	}

	public void SetAvatarPart(string cat, string nameOfPart){
		SC.avatarManager.EnableAvatarCamera();
		AvatarPart tmp=new AvatarPart();
		
		// The old colour is read before RemoveCat drops the entry, so a swapped part keeps it. For
		// example, an entry with colorId 3 gets the new part painted with colour 3 at the end, but
		// only in the "main" scene.
		int colorId=0;
		
		foreach(AvatarPart a in listOfParts){
			if(a.catName==cat){
				colorId=a.colorId;			
			}
		}
		
		RemoveCat(cat);
		
		// Every part in the category is hidden, not just the listed one, so only the chosen child
		// is left visible.
		foreach(Transform child in SC.avatarManager.rootOfAvatar.transform.Find(cat)){
			child.gameObject.SetActive(false);
		}
		
		tmp.catName=cat;
		// "FIRST" and "RANDOM" are keywords. With ints, Random.Range excludes its upper bound, so
		// any index from 0 to childCount-1 can be picked.
		if(nameOfPart=="FIRST"){
			Debug.Log("CAT "+cat);
			tmp.nameOfPart=SC.avatarManager.rootOfAvatar.transform.Find(cat).GetChild(0).name;
		}else if(nameOfPart=="RANDOM"){
			Transform tmpTransform = SC.avatarManager.rootOfAvatar.transform.Find(cat);
			tmp.nameOfPart=SC.avatarManager.rootOfAvatar.transform.Find(cat).GetChild(Random.Range(0,tmpTransform.childCount)).name;
		}else{			
			tmp.nameOfPart=nameOfPart;
		}
		
		listOfParts.Add(tmp);
		
		// The last character of the outfit name picks the head: 'w' white, 'b' black, 'p' pink.
		// Any other ending leaves the heads as they are.
		if(cat=="Outfits"){
			if(SceneManager.GetActiveScene().name=="main"){	
				switch(tmp.nameOfPart[tmp.nameOfPart.Length-1]){		
				case 'w':
					SC.avatarManager.whiteHead.SetActive(true);
					SC.avatarManager.blackHead.SetActive(false);
					SC.avatarManager.pinkHead.SetActive(false);
					break;
				case 'b':
					SC.avatarManager.whiteHead.SetActive(false);
					SC.avatarManager.blackHead.SetActive(true);
					SC.avatarManager.pinkHead.SetActive(false);
					break;
				case 'p':
					SC.avatarManager.whiteHead.SetActive(false);
					SC.avatarManager.blackHead.SetActive(false);
					SC.avatarManager.pinkHead.SetActive(true);
					break;
				}
			}
		}
		
		SC.avatarManager.rootOfAvatar.transform.Find(cat).GetComponent<Animator>().SetTrigger("Clicked");
		SC.avatarManager.rootOfAvatar.transform.Find(cat).Find(tmp.nameOfPart).gameObject.SetActive(true);
		// The mouth name comes from SC.avatarManager.currentAvatar. Its look depends on the head
		// colour, so it is refreshed whenever the mouth or the outfit changes.
		if(cat=="Mouth"||cat=="Outfits"){		//reset shadow in White mond on black head
			string mondName=string.Empty;			
			foreach(AvatarPart a in SC.avatarManager.currentAvatar.listOfParts){				
				if(a.catName=="Mouth"){
					mondName=a.nameOfPart;							
				}				
			}			
			if(mondName!=string.Empty){				
				// With the black head, the mouth's own Image is hidden and its first child is
				// shown; otherwise the reverse.
				if(SC.avatarManager.blackHead.activeSelf){
					SC.avatarManager.rootOfAvatar.transform.Find("Mouth").Find(mondName).GetComponent<Image>().enabled=false;
					SC.avatarManager.rootOfAvatar.transform.Find("Mouth").Find(mondName).GetChild(0).gameObject.SetActive(true);
				}else{
					SC.avatarManager.rootOfAvatar.transform.Find("Mouth").Find(mondName).GetComponent<Image>().enabled=true;
					SC.avatarManager.rootOfAvatar.transform.Find("Mouth").Find(mondName).GetChild(0).gameObject.SetActive(false);
				}						
			}
		}
		
		// Outside "main", the new entry keeps colorId 0 and no colour is painted.
		if(SceneManager.GetActiveScene().name=="main"){		
			if(SC.avatarManager.haveColor.Contains(cat)){					
				ChangeColorOnPart(cat,colorId);	
			}				
		}
	}
	
	public void ChangeColorOnPart(string cat, int colorId){	
		foreach(AvatarPart a in listOfParts){
			if(a.catName==cat){
				a.colorId=colorId;
				Transform aTransform=SC.avatarManager.rootOfAvatar.transform.Find(a.catName).Find(a.nameOfPart).transform;							
				RecursiveColorSet(aTransform,GlobalVariables.listOfColors[colorId], cat);
			}
		}
		SC.avatarManager.EnableAvatarCamera();
	}
	
	public void RecursiveColorSet(Transform root, Color tmpColor, string cat){
		if(root.GetComponent<Image>()!=null){
			// The second segment of an underscored name acts as a tag. "lip_noColor" gives
			// "noColor", which skips painting that node while its children are still visited.
			string exception=string.Empty;
			if(root.name.Split('_').Length>1){
				exception=root.name.Split('_')[1];			
			}
			if(exception!="noColor"){
				if(cat=="Eyes"){		// Do not change specular and oculus but only pupils
					if(root.name=="pupil"){
						root.GetComponent<Image>().color=tmpColor;
					}				
				}else{
					root.GetComponent<Image>().color=tmpColor;
				}
			}
		}
		foreach(Transform child in root.transform){
			RecursiveColorSet(child, tmpColor, cat);
		}
	}	
	
	/// <summary>
	/// Hides every listed part of the category but removes only the last matching entry. Because
	/// SetAvatarPart removes before it adds, a category normally holds just one. If the category is
	/// absent, nothing happens.
	/// </summary>
	public void RemoveCat(string cat){	
		int indexValue=-1;	
		int count=0;
		foreach(AvatarPart a in listOfParts){
			if(a.catName==cat){
				indexValue=count;
				SC.avatarManager.rootOfAvatar.transform.Find(a.catName).Find(a.nameOfPart).gameObject.SetActive(false);
				SC.avatarManager.EnableAvatarCamera();
			}
			count++;
		}
		
		if(indexValue!=-1){
			listOfParts.RemoveAt(indexValue);
		}
	}
	
}
