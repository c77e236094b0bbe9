/*
 * Holds a single public boolean, logedImpresion, editable in the Inspector.
 */
using UnityEngine;

public class FbNativeAd : MonoBehaviour {

	  public bool logedImpresion;
		
}
