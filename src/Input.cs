using UnityEngine;

// Stands in for UnityEngine.Input in the global namespace, so the CMS can block user input.
public class Input : MonoBehaviour {

	private static bool userInteraction=true;

	public static void TurnOffUserInteraction(){
		userInteraction=false;
	}

	public static void TurnOnUserInteraction(){
		userInteraction=true;
	}

	public static bool GetKeyDown(KeyCode key){
		if(!userInteraction){
			return false;
		}
		return UnityEngine.Input.GetKeyDown(key);
	}

	public static float GetAxis(string axisName){
		if(!userInteraction){
			return 0f;
		}
		return UnityEngine.Input.GetAxis(axisName);
	}

	public static bool GetMouseButtonDown(int button){
		if(!userInteraction){
			return false;
		}
		return UnityEngine.Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButton(int button){
		if(!userInteraction){
			return false;
		}
		return UnityEngine.Input.GetMouseButton(button);
	}

	public static Vector3 mousePosition{
		get{
			return UnityEngine.Input.mousePosition;
		}
	}
}
