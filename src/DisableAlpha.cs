/*
 * After its camera renders, draws a full-screen quad with mat and passes alpha to the shader's
 * _Alpha property. Nothing is drawn while the camera is disabled.
 */
using UnityEngine;

public class DisableAlpha : MonoBehaviour {
	
	Camera cam;
	
	public Material mat;
	public float alpha=1.0f;
	
	void Start () {
		cam=GetComponent<Camera>();
	}
	
	void OnPostRender() {
		if(cam.enabled){
			GL.PushMatrix();		
			// LoadOrtho maps the viewport to 0..1, so the four vertices below cover the screen.
			GL.LoadOrtho();	
			mat.SetFloat("_Alpha",alpha);		
			mat.SetPass(0);
			
			GL.Begin(GL.QUADS);		
			//back face
			GL.Vertex3(0,0, 0.1f); // bottom left 
			GL.Vertex3(1,0, 0.1f); // bottom right
			GL.Vertex3(1,1, 0.1f); // top right 
			GL.Vertex3(0,1, 0.1f); // top left 
			
			GL.End();
			GL.PopMatrix();
		}
	}	
}
