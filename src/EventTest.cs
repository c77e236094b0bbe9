using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Ensures that drags are performed depending on the screen's DPI. Attach this to EventSystem.
/// </summary>
public class EventTest : MonoBehaviour {

	const float inchToCm = 2.54f;
	
	[SerializeField]
	EventSystem eventSystem;

	/// <summary>
	/// Serialize the threshold distance. The final value to apply will always be in cm regardless of the device's DPI.
	/// </summary>
	[SerializeField]
	float dragThresholdCM = 0.5f;           // Default threshold distance is in cm


	void Start(){
		if (eventSystem == null) {
			eventSystem=GetComponent<EventSystem>();
		}
		SetDragThreshold();
	}
	
	/// <summary>
	/// Set threshold distance using this method. Call this whenever you change <see cref="dragThresholdCM"/> value at runtime.
	/// </summary>
	void SetDragThreshold() {
		if (eventSystem != null){
			// Converts cm to pixels, truncated. For example, 0.5 cm at 320 dpi gives 0.5*320/2.54
			// = 62.99, so 62 px. Screen.dpi is 0 when the device doesn't report it, which gives a
			// 0 px threshold.
			eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm );
		}
	}
}
