using UnityEngine;

// Passes on UnityEngine.Input, and reports no key, axis or button while the CMS has turned off user interaction.
public class Input : MonoBehaviour {

	private static bool userInteraction=true;

	public static void TurnOffUserInteraction(){
		userInteraction=false;
	}

	public static void TurnOnUserInteraction(){
		userInteraction=true;
	}

	public static bool GetKeyDown(KeyCode key){
		return userInteraction && UnityEngine.Input.GetKeyDown(key);
	}

	public static float GetAxis(string axisName){
		return userInteraction ? UnityEngine.Input.GetAxis(axisName) : 0f;
	}

	public static bool GetMouseButtonDown(int button){
		return userInteraction && UnityEngine.Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButton(int button){
		return userInteraction && UnityEngine.Input.GetMouseButton(button);
	}

	public static Vector3 mousePosition{
		get{
			return UnityEngine.Input.mousePosition;
		}
	}
}
