// Stand-in for Anima2D's SpriteMeshInstance: only the sorting layer name that src/Parser.cs sets.
namespace Anima2D {

	public class SpriteMeshInstance : UnityEngine.MonoBehaviour {
		public string sortingLayerName;
	}
}
