using UnityEngine;

/// <summary>
/// A component that only holds finishedLerp, which starts true.
/// </summary>
public class LayoutManager : MonoBehaviour {
	public bool finishedLerp=true;
}
