using UnityEngine;

public class TextureScale {

	public static void Bilinear(Texture2D tex, int newWidth, int newHeight){
		Color[] texColors=tex.GetPixels();
		Color[] newColors=new Color[newWidth*newHeight];
		int oldWidth=tex.width;
		int oldHeight=tex.height;

		for(int y=0;y<newHeight;y++){
			float fy=0f;
			if(newHeight>1){
				fy=(float)(y*(oldHeight-1))/(newHeight-1);
			}
			int y0=(int)fy;
			int y1=System.Math.Min(y0+1,oldHeight-1);
			float ty=fy-y0;

			for(int x=0;x<newWidth;x++){
				float fx=0f;
				if(newWidth>1){
					fx=(float)(x*(oldWidth-1))/(newWidth-1);
				}
				int x0=(int)fx;
				int x1=System.Math.Min(x0+1,oldWidth-1);
				float tx=fx-x0;

				Color bottom=Color.LerpUnclamped(texColors[y0*oldWidth+x0],texColors[y0*oldWidth+x1],tx);
				Color top=Color.LerpUnclamped(texColors[y1*oldWidth+x0],texColors[y1*oldWidth+x1],tx);
				newColors[y*newWidth+x]=Color.LerpUnclamped(bottom,top,ty);
			}
		}

		tex.Resize(newWidth,newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
