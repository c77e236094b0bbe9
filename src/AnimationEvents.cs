/*
 * Two public methods that deactivate or destroy the GameObject carrying this component.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
	
	public void DisableObj () {
		gameObject.SetActive(false);
	}
	
	public void DestroyObj () {
		GameObject.Destroy(gameObject);
	}
	
}
