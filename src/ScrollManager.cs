/*
 * Builds three horizontal UI lists by cloning an inactive "Btn_ref" template under each root:
 * color swatches at start, the elements of one avatar category, and saved designs to load.
 * RefreshCategry stores the chosen category on SC.avatarManager and rebuilds its buttons from the
 * avatar's child objects. It then starts a coroutine that waits for SC.layoutManager to finish its
 * lerp and shifts the list so the part currently worn in that category sits at the left edge. One
 * field tracks the selected load item, and LoadCurrentSelectedDesign reads it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollManager : MonoBehaviour {

	public GameObject rootOfLoadScroll;
	public GameObject rootOfColorsScroll;
	public GameObject rootOfCatElements;
	public GameObject rootOfCategoryScroll;
	public GameObject fbNative;
	public GameObject fbNativeLoadScroll;

	private ScrollItem currentSelectedSD;
	/// <summary>
	/// Kept so that a new RefreshCategry call can stop the previous focus coroutine before starting
	/// another.
	/// </summary>
	private IEnumerator focusElementRoutine;

	// Use this for initialization
	void Start () {
		RefreshColorsScroll ();

	}

	/// <summary>
	/// Zeroes only x of each root's anchoredPosition and leaves y as it was.
	/// </summary>
	public void ResetStartElementScrollPos(){

		RectTransform scrollTransf = (RectTransform)rootOfCatElements.transform;
		Vector2 newPos = scrollTransf.anchoredPosition;
		newPos.x = 0;
		scrollTransf.anchoredPosition = newPos;

		scrollTransf = (RectTransform)rootOfColorsScroll.transform;
		newPos = scrollTransf.anchoredPosition;
		newPos.x = 0;
		scrollTransf.anchoredPosition = newPos;

		scrollTransf = (RectTransform)rootOfCategoryScroll.transform;
		newPos = scrollTransf.anchoredPosition;
		newPos.x = 0;
		scrollTransf.anchoredPosition = newPos;
	}

	public void RefreshCategry(string cat){
		SC.avatarManager.currentCategory = cat;


		// Destroy is deferred to the end of the frame, so the kept template is still found by Find
		// below while the old buttons are still present.
		foreach(Transform child in rootOfCatElements.transform){

			if(child.gameObject.name != "Btn_ref" && 
				child.gameObject.name != "RemoveCat" && 
				child.gameObject.name != "FBNative_Scroll"){ // Pazi posto je ovde instanciran samo Btn_ref, treba samo napraviti razliku da se ne brise RemoveCat
				Destroy(child.gameObject);
			}


		}

		GameObject btnRef = rootOfCatElements.transform.Find("Btn_ref").gameObject;


		string   resourcePath = "Thumbs/"+cat+"/";
		Debug.Log("PATH "+resourcePath);
		
		
		int counter = 0;

		bool isMust = false;
		// RemoveCat is hidden when cat appears in mustHave.
		foreach(string i in SC.avatarManager.mustHave){
			if(i == cat){
				isMust = true;
			}
		}

		GameObject btnRemoveCat = rootOfCatElements.transform.Find("RemoveCat").gameObject;
		btnRemoveCat.SetActive(!isMust);
		
		// One button per child under the avatar object named cat; with cat "Hair" and child "h1"
		// the thumbnail path is "Thumbs/Hair/h1".
		foreach (Transform child in SC.avatarManager.rootOfAvatar.transform.Find(cat)) {
			
			GameObject tmp = GameObject.Instantiate(btnRef);
			tmp.SetActive(true);
			
			
			tmp.GetComponent<LazyLoadManager>().SetPathForImage(resourcePath+child.name);
			tmp.SetActive(true);

			tmp.GetComponent<ScrollItem>().SetCatElement(child.name);
			tmp.name = child.name;
			
			tmp.transform.SetParent(rootOfCatElements.transform);
			
			tmp.transform.localPosition = Vector3.zero;
			tmp.transform.localScale = Vector3.one;


			// The Lock overlay is hidden when counter is below countOfUnlockedItems or unlockAll
			// is set; otherwise it keeps the template's state.
			if(counter<GlobalVariables.countOfUnlockedItems || GlobalVariables.unlockAll)
				tmp.transform.GetChild(0).Find("Lock").gameObject.SetActive(false);

		}

		if(focusElementRoutine != null)
			StopCoroutine(focusElementRoutine);
		focusElementRoutine = FocusElementFromCat(cat);
		StartCoroutine(focusElementRoutine);


	}


	IEnumerator FocusElementFromCat(string cat){

		// The ScrollRect is three levels above the content root; its normalized position is reset
		// before the offset is applied.
		ScrollRect tmpSC = rootOfCatElements.transform.parent.parent.parent.GetComponent<ScrollRect>();

		tmpSC.horizontalNormalizedPosition = 0;

		// Polls once per frame until the layout lerp is done, so widths are read after the layout
		// settles.
		while(!SC.layoutManager.finishedLerp){
			yield return null;
		}

		int tmpIndex = -1;
		// The loop keeps going after a match, so the last part with this category wins.
		for(int i=0; i<SC.avatarManager.currentAvatar.listOfParts.Count; i++){
			if(SC.avatarManager.currentAvatar.listOfParts[i].catName == cat){
				tmpIndex = i;
			}
		}

		
		if (tmpIndex != -1) {
		
			AvatarPart zeljeniObjekat = SC.avatarManager.currentAvatar.listOfParts[tmpIndex];
			
			
			

			RectTransform parentTransf = (RectTransform)rootOfCatElements.transform;
			RectTransform targetTransf = (RectTransform)rootOfCatElements.transform.Find(zeljeniObjekat.nameOfPart).transform;

			Vector2 newElementsScrollPos = new Vector2();


			float spacing = parentTransf.GetComponent<HorizontalLayoutGroup>().spacing;
			RectOffset screenOffset = parentTransf.GetComponent<HorizontalLayoutGroup>().padding;
			
			float nextPos = 0;

		
			bool founded = false;
			// Sums the width plus spacing of each active child before the target.
			foreach(Transform child in parentTransf.transform){
				if(child.gameObject.activeSelf && !founded){
					RectTransform tmptr = (RectTransform)child;
					if(tmptr.GetInstanceID() == targetTransf.GetInstanceID()){
						founded = true;
					}
					else{
						nextPos +=tmptr.rect.width;
						nextPos += spacing;
					}
				}
			}
			
			
			// Example: two earlier items 100 wide with spacing 10 give nextPos 220; padding.left
			// 20 yields 220 - 20 + 5 = 205, negated to -205.
			newElementsScrollPos.x = nextPos - screenOffset.left + (spacing/2);
		
			newElementsScrollPos.x *=-1;
	
			Debug.Log("NAME OF SCROLL "+newElementsScrollPos.x);

			
			
			parentTransf.anchoredPosition = newElementsScrollPos;
			
		}

	}

	/// <summary>
	/// The first child of an item acts as its highlight; turning off the old one keeps only one
	/// lit.
	/// </summary>
	public void SetCurrentSecetedLoadItem(ScrollItem s){

		if (currentSelectedSD != null) {
			currentSelectedSD.transform.GetChild(0).gameObject.SetActive(false);
		}
		currentSelectedSD = s;

		currentSelectedSD.transform.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Nothing happens without a selection; otherwise each saved avatar whose name matches is
	/// loaded, the last match winning, and the avatar menu opens even if none matched.
	/// </summary>
	public void LoadCurrentSelectedDesign(){

		if (currentSelectedSD!=null) {
			SC.avatarManager.CleanDesign();
			foreach(Avatar a in GlobalVariables.listOfSavedAvatars){
				if(a.avatarName == currentSelectedSD.currentSavedDesign.name){
					SC.avatarManager.currentAvatar = new Avatar();
					SC.avatarManager.currentAvatar.LoadAvatar(a);
				}
			}

			SC.menuManager.ShowMenu(SC.menuManager.avatarMenu);


		}

	}

	public void RefreshLoad(){
		
		foreach(Transform child in rootOfLoadScroll.transform){
			if(child.gameObject.name != "Btn_ref" && child.gameObject.name != "FBNative_LoadScroll"){
				Destroy(child.gameObject);
			}
			
		}
		
		
		GameObject btnRef = rootOfLoadScroll.transform.Find("Btn_ref").gameObject;
		
		
		foreach(SavedDesign sd in GlobalVariables.listOfSavedDesigns){
			GameObject tmp = GameObject.Instantiate(btnRef);
			
			
			
			tmp.SetActive(true);
			tmp.GetComponent<ScrollItem>().SetSavedDesign(sd);
			// Parenting keeps the world position, so scale is reset and local z is zeroed
			// afterwards.
			tmp.transform.SetParent(rootOfLoadScroll.transform, true);
			tmp.transform.localScale = Vector3.one;
			Vector3 tmpPos = tmp.transform.localPosition;
			tmpPos.z = 0;
			tmp.transform.localPosition = tmpPos;
			
			
		}
		
		
		
		
		
	}

	void RefreshColorsScroll(){
	
		// Only active children are removed, which spares the inactive template; each color index
		// then gets a button named "Color_i".
		foreach(Transform child in rootOfColorsScroll.transform){
			if(child.gameObject.activeSelf){
				Destroy(child.gameObject);
			}
		
		}
	
	
		GameObject btnRef = rootOfColorsScroll.transform.Find("Btn_ref").gameObject;
	
	
		for (int i=0; i<GlobalVariables.listOfColors.Count; i++) {
		
			GameObject tmp = GameObject.Instantiate(btnRef);
			tmp.SetActive(true);
		
			tmp.GetComponent<ScrollItem>().SetColor(i);
		
			tmp.name = "Color_"+i.ToString();
			tmp.transform.SetParent(rootOfColorsScroll.transform);
		
			tmp.transform.localPosition = Vector3.zero;
			tmp.transform.localScale = Vector3.one;
		
		}
	
	
	
	
	}
}
