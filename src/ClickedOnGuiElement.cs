/*
 * Keeps GlobalVariables.clickedOnGUI set while a press or drag that began on this UI element is in
 * progress. Pressing or starting a drag sets it, and ending a drag clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ClickedOnGuiElement : MonoBehaviour,IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IEndDragHandler {

	public void OnBeginDrag (PointerEventData eventData) {
		GlobalVariables.clickedOnGUI=true;
		Debug.Log("OnBeginDrag"+GlobalVariables.clickedOnGUI);
	}
	
	public void OnEndDrag (PointerEventData eventData) {
		GlobalVariables.clickedOnGUI=false;
		Debug.Log("OnEndDrag"+GlobalVariables.clickedOnGUI);
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		GlobalVariables.clickedOnGUI=true;
		Debug.Log("OnPointerDown"+GlobalVariables.clickedOnGUI);
	}
	
	public void OnPointerUp (PointerEventData eventData) {
		// A release during a drag leaves the flag set, and OnEndDrag clears it.
		if(eventData.dragging==false){
			GlobalVariables.clickedOnGUI=false;
		}
		
		Debug.Log("OnPointerUp"+GlobalVariables.clickedOnGUI);
	}
	
}
