using UnityEngine;
using UnityEngine.UI;
public class FbScrollAspectRatio : MonoBehaviour {
	
    RectTransform parent, rect;
    float parentHeight;
    
	// Use this for initialization
	void Start () {
        parent = (RectTransform)transform.parent;
        rect = (RectTransform)transform;
   
	}
	
	// Update is called once per frame
	void Update () {
	     // parentHeight starts at 0, so the first frame with a non-zero parent height applies the
	     // size. For example, a 200 px height gives a width of 242.
	     if(parentHeight!=parent.rect.height){
            parentHeight=parent.rect.height;
            rect.sizeDelta=new Vector2(parentHeight*1.21f,rect.rect.height);
        }
	}
}
