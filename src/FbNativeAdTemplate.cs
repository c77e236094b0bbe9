/*
 * Empty component; its attributes make Unity add a CanvasRenderer and a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class FbNativeAdTemplate : MonoBehaviour {

}
