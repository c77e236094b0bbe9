using UnityEngine;

public class TextureScale {

	public static void Bilinear(Texture2D tex, int newWidth, int newHeight){
		Color[] texColors=tex.GetPixels();
		Color[] newColors=new Color[newWidth*newHeight];
		int oldWidth=tex.width;
		int oldHeight=tex.height;

		for(int y=0;y<newHeight;y++){
			int y0,y1;
			float ty=Source(y,newHeight,oldHeight,out y0,out y1);

			for(int x=0;x<newWidth;x++){
				int x0,x1;
				float tx=Source(x,newWidth,oldWidth,out x0,out x1);

				Color bottom=Color.LerpUnclamped(texColors[y0*oldWidth+x0],texColors[y0*oldWidth+x1],tx);
				Color top=Color.LerpUnclamped(texColors[y1*oldWidth+x0],texColors[y1*oldWidth+x1],tx);
				newColors[y*newWidth+x]=Color.LerpUnclamped(bottom,top,ty);
			}
		}

		tex.Resize(newWidth,newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}

	// Where new pixel i of an axis falls on the old one: the two old pixels beside it, and the weight of the second.
	static float Source(int i,int newSize,int oldSize,out int i0,out int i1){
		float f=0f;
		if(newSize>1){
			f=(float)(i*(oldSize-1))/(newSize-1);
		}
		i0=(int)f;
		i1=System.Math.Min(i0+1,oldSize-1);
		return f-i0;
	}
}
