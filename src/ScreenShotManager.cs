/*
 * Captures the avatar RenderTexture into a Texture2D and rescales it. It can then frame the image
 * with a bordered passe-partout sprite and stamp a logo, write it as a PNG, and show it in a UI
 * Image. Every public capture path ends in SaveTumb, which starts the SaveFrame coroutine, and
 * callers poll the public saving flag to learn when the file is written. Share images get
 * sequential ids kept in PlayerPrefs under "AvatarId", and on quit the files from this run's first
 * id up to the stored id are deleted. The texture field is shared and replaced on each capture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;

public class ScreenShotManager : MonoBehaviour {
	public Image imageForShare;
	public RenderTexture avatar;
	public Canvas canvasForDisable;
	public Texture2D texture;
	public Sprite paspartuSprite;
	/// <summary>
	/// Both flags are true for the whole SaveFrame run; saving is the one that callers wait on.
	/// </summary>
	public bool makingScreenShoot = false;
	public bool saving = false;

	public Sprite logoSprite;
	/// <summary>
	/// Fraction of the captured texture used for the logo's longer side, e.g. 0.1 of a 1024 texture
	/// gives 102 pixels.
	/// </summary>
	[Range(0.01f, 1f)]
	public float sizeOfLogo = 0.1f;

	
	public PositionOfLogo logoPosition;
	

	public void CreateImagesForShare()
	{
		StartCoroutine(CreateImagesForShareCorutine());
	}

	/// <summary>
	/// Id of the first share image made in this run, or -1 if none; it is set once and marks where
	/// OnApplicationQuit starts deleting.
	/// </summary>
	private int startId = -1;

	private void OnApplicationQuit()
	{
		int currentAvatarId = 0;
		if(PlayerPrefs.HasKey("AvatarId") )
		{
			currentAvatarId = PlayerPrefs.GetInt("AvatarId");
		}
		
		// If no share image was made this run, the loop starts at -1 and checks every id up to the
		// stored one.
		for(int i = startId; i <= currentAvatarId; i++)
		{
			if(File.Exists(Application.persistentDataPath + "/Avatar" + i + ".png"))
			{
				File.Delete(Application.persistentDataPath + "/Avatar" + i  + ".png");
			}
		}
	}

	IEnumerator CreateImagesForShareCorutine()
	{
		int currentAvatarId = 0;
		if (PlayerPrefs.HasKey ("AvatarId")) {
			currentAvatarId = PlayerPrefs.GetInt ("AvatarId");
		}

		// The id is incremented before use, so the first share ever made is Avatar1.png and the
		// stored key always holds the newest id.
		currentAvatarId++;

		if (startId == -1) {
			startId = currentAvatarId;
		}
		
		PlayerPrefs.SetInt ("AvatarId", currentAvatarId);

		string path = Application.persistentDataPath + "/Avatar" + currentAvatarId + ".png";
		// Reads 1024x1024, keeps 1024, applies passe-partout and logo, and shows the result in
		// imageForShare.
		SaveTumb (path, 1024, 1024, 1024, imageForShare, true,true, true);
		// StartCoroutine runs SaveFrame up to its first yield, so saving is already true here and
		// this loop lasts until the PNG is written.
		while(saving)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public void CreateThumbForSave(string nameOfThumb)
	{
		// The thumbnail goes into a folder named after the save and is reduced to 512 pixels.
		string path = Application.persistentDataPath + "/" + nameOfThumb + "/thumb.png";
		SaveTumb (path, 1024, 1024, 512, imageForShare, true,true, true);
	}

	
	/// <summary>
	/// Asks the current Android activity's SaveToSD method to copy the newest share image. Any
	/// exception, including the one raised on platforms without Android Java, is caught and only
	/// logged.
	/// </summary>
	public void SaveImageToPhone()
	{
		try
		{
			using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					int currentAvatarId = 0;
					if (PlayerPrefs.HasKey ("AvatarId")) {
						currentAvatarId = PlayerPrefs.GetInt ("AvatarId");
					}
					jo.Call ("SaveToSD", new object[] { "" + Application.persistentDataPath + "/" + "Avatar"+ currentAvatarId + ".png", "AvatarMaker", "png" });
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}


	public void SaveThumb(string path, int size)
	{
		// Plain capture with no target Image, passe-partout or logo.
		SaveTumb (path, 1024, 1024, size, null, false, false, false);
	}

	public void DisableUI(bool disable, bool showPaspartu)
	{
		if (canvasForDisable != null) {
			canvasForDisable.gameObject.SetActive (!disable);
		}

	}

	/// <summary>
	/// Only starts the coroutine and returns at once; the file exists only after saving turns
	/// false.
	/// </summary>
	public void SaveTumb(string path, float apectX, float aspectY, int maxResolution, Image setToImage, bool showPaspartu, bool applyLogo, bool showMenu)
	{
		StartCoroutine (SaveFrame (path, apectX, aspectY, maxResolution, setToImage, showPaspartu, applyLogo, showMenu));
	}

	IEnumerator SaveFrame(string path, float aspectX, float aspectY, int maxResolurion, Image setToImage, bool showPaspartu, bool applyLogo, bool showMenu)
	{
		saving = true;
		makingScreenShoot = true;

		// The aspect arguments are used directly as the pixel size of the region read from the
		// render texture.
		float width = aspectX;
		float height = aspectY;

		// The previous capture is destroyed because the field is reused, so any sprite made from
		// it earlier loses its texture.
		if (texture != null) {
			Destroy (texture);
		}

		DisableUI (true, showPaspartu);

		// Waits for the frame to finish rendering with the canvas hidden before reading pixels.
		yield return new WaitForEndOfFrame ();

		texture = new Texture2D ((int)width, (int)height, TextureFormat.ARGB32, false);

		// ReadPixels reads from the active render target, so avatar must be made active first; the
		// region starts at its bottom-left corner.
		RenderTexture.active = avatar;
		texture.ReadPixels (new Rect (0, 0, texture.width, texture.height), 0, 0);

		texture.Apply ();
		yield return null;

		// Rescales to a maxResolution square before framing and logo, so those steps work at
		// output size and logo sizing reads the new width and height.
		TextureScale.Bilinear (texture, maxResolurion, maxResolurion);
		

		if (paspartuSprite != null && showPaspartu) {
			ApplyPaspartuOnTexture (paspartuSprite, texture);
		}

		// On devices reporting under 1500 MB of memory whose screen is wider than 2000 pixels, the
		// logo is skipped.
		if (SystemInfo.systemMemorySize < 1500 && Screen.width > 2000) {
			applyLogo = false;
		}

		if (applyLogo) {
			if(logoSprite != null)
			{
				InitializeTmpLogoTex(logoSprite);
				ApplyLogoToTexture(texture);
			}

		}
		

		yield return null;
		GC.Collect();
		if (setToImage != null && texture != null) {
			Rect rec = new Rect (0, 0, texture.width, texture.height);
			// The sprite uses a bottom-left pivot and covers the whole texture.
			Sprite s1 = Sprite.Create (texture, rec, new Vector2 (0f, 0f));
			setToImage.sprite = s1;
			setToImage.preserveAspect = true;
		}

		byte[] bytes = texture.EncodeToPNG();

		// Overwrites any existing file; the target folder must already exist, because nothing here
		// creates it.
		File.WriteAllBytes(path, bytes);

		yield return new WaitForEndOfFrame ();

		// The flags are cleared last, so anyone polling saving sees a finished file and restored
		// UI.
		DisableUI (false, showPaspartu);
		makingScreenShoot = false;
		saving = false;
	}
	

	/// <summary>
	/// Logo pixels cut from logoSprite and scaled for the current capture; rebuilt on every logo
	/// application.
	/// </summary>
	Texture2D tmpLogoTex;

	/// <summary>
	/// Alpha-blends every logo pixel onto t at an offset chosen by logoPosition. For example,
	/// Bottom on a 1024 wide image with a 102 wide logo starts at column 512 - 51 = 461 and row 0,
	/// since row 0 is the bottom of a texture.
	/// </summary>
	void ApplyLogoToTexture(Texture2D t)
	{
		Color currentLogoColor;
		int xTarget = 0;
		int yTarget = 0;
		for(int x = 0; x < tmpLogoTex.width; x++)
		{
			for(int y = 0; y < tmpLogoTex.height; y++)
			{
				currentLogoColor = tmpLogoTex.GetPixel(x,y);
				switch(logoPosition)
				{
				case PositionOfLogo.BottomLeft:
					xTarget = x;
					yTarget = y;
					break;
				case PositionOfLogo.Bottom:
					xTarget = t.width / 2 - tmpLogoTex.width / 2 + x;
					yTarget = y;
					break;
				case PositionOfLogo.BottomRight:
					xTarget = t.width - tmpLogoTex.width + x;
					yTarget = y;
					break;
				case PositionOfLogo.MiddleLeft:
					xTarget = x;
					yTarget = t.height/2 - tmpLogoTex.height / 2 + y;
					break;
				case PositionOfLogo.Center:
					xTarget = t.width / 2 - tmpLogoTex.width / 2 + x;
					yTarget = t.height/2 - tmpLogoTex.height / 2 + y;
					break;
				case PositionOfLogo.MiddleRight:
					xTarget = t.width - tmpLogoTex.width + x;
					yTarget = t.height/2 - tmpLogoTex.height / 2 + y;
					break;
				case PositionOfLogo.UpperLeft:
					xTarget = x;
					yTarget = t.height - tmpLogoTex.height + y;
					break;
				case PositionOfLogo.Upper:
					xTarget = t.width / 2 - tmpLogoTex.width / 2 + x;
					yTarget = t.height - tmpLogoTex.height + y;
					break;
				case PositionOfLogo.UpperRight:
					xTarget = t.width - tmpLogoTex.width + x;
					yTarget = t.height - tmpLogoTex.height + y;
					break;
				}
				
				// Logo alpha is the blend weight: 0 keeps the photo pixel and 1 replaces it with
				// the logo colour.
				t.SetPixel(xTarget, yTarget,Color.Lerp(t.GetPixel(xTarget, yTarget), currentLogoColor, currentLogoColor.a));
			}
		}
	}

	/// <summary>
	/// Copies the sprite's rect out of its atlas texture into a new texture, which needs that
	/// texture to be readable. It then scales the longer side to sizeOfLogo of the shared texture,
	/// so it must run after capture. For example, a 400x200 logo on 1024 at 0.1 becomes 102x51.
	/// </summary>
	void InitializeTmpLogoTex(Sprite s)
	{
			Debug.Log("InitializeTmpLogoTex");
			int xF = (int)(s.rect.x);
			int yF = (int)(s.rect.y);
			int newX = (int)(s.rect.width);
			int newY = (int)(s.rect.height);

			int xTmp = 0;
			int yTmp = 0;
			tmpLogoTex = new Texture2D((int)s.rect.width, (int)s.rect.height, TextureFormat.ARGB32, false);
		
			// Maps atlas coordinates starting at the rect's corner onto 0-based coordinates of the
			// new texture, column by column.
			for (int x = xF; x < xF + newX; x++) {
				for (int y = yF; y < yF + newY; y++) {
					Color c = s.texture.GetPixel (x, y);
					tmpLogoTex.SetPixel (xTmp, yTmp, c);
					yTmp++;
				}

				xTmp++;
				yTmp = 0;
			}

				if (newX > newY) {
					int picWidth = Mathf.FloorToInt (texture.width * sizeOfLogo);
				    Debug.Log("maxResolution " + picWidth);
					int heightResolution = Mathf.RoundToInt (picWidth * ((float)newY / newX));
					TextureScale.Bilinear (tmpLogoTex, picWidth, heightResolution);
				} else {
					int pictureHeight = Mathf.FloorToInt (texture.height * sizeOfLogo);
				    Debug.Log("maxResolution " + pictureHeight);
					int widthResolution = Mathf.RoundToInt (pictureHeight * ((float)newX / newY));
					TextureScale.Bilinear (tmpLogoTex, widthResolution, pictureHeight);
				}
	}

	/// <summary>
	/// Makes a band at each edge fully transparent that is half as wide as that side's border. For
	/// example, borderLeft 40 clears columns 0 to 19, and borderRight 40 on a 1024 wide texture
	/// clears columns 1005 to 1023.
	/// </summary>
	void TrimTexture(int borderLeft, int borderRight, int borderTop, int borderBottom, Texture2D t)
	{
		for (int x = 0; x < t.width; x++) {
			for (int y = 0; y < t.height; y++) {
				Color c  = t.GetPixel(x, y);
				if(x < borderLeft / 2)
				{
					c.a = 0;
				}
				
				if(x > t.width - borderRight / 2)
				{
					c.a = 0;
				}
				
				if(y < borderBottom / 2)
				{
					c.a = 0;
				}
				
				if(y > t.height - borderTop / 2)
				{
					c.a = 0;
				}
				t.SetPixel(x, y, c);
			}
		}
	}

	/// <summary>
	/// Frames t with a bordered sprite, where border.x, y, z and w are the left, bottom, right and
	/// top sizes in pixels. The four corners are copied unscaled from the sprite, and each edge is
	/// filled by repeating one strip of sprite pixels. Everything is blended by the sprite's alpha
	/// over the trimmed image.
	/// </summary>
	void ApplyPaspartuOnTexture(Sprite s, Texture2D t)
	{
		int borderLeft = (int)s.border.x;
		int borderBottom = (int)s.border.y;
		int borderRight = (int)s.border.z;
		int borderTop = (int)s.border.w;

		TrimTexture (borderLeft, borderRight, borderTop, borderBottom, t);

		int xF = (int)s.rect.x;
		int yF = (int)s.rect.y;
		int xE = (int)s.rect.width;
		int yE = (int)s.rect.height;

		int xTmp = 0;
		int yTmp = 0;
		// Bottom-left corner: the sprite's bottom-left border block goes to the texture origin.
		for(int x = xF; x < xF + borderLeft; x++)
		{
			for(int y = yF; y < yF + borderBottom; y++)
			{
				Color c = s.texture.GetPixel(x,y);
				t.SetPixel(xTmp, yTmp, Color.Lerp(t.GetPixel(xTmp, yTmp),c, c.a) );
				yTmp++;
			}
			
			xTmp++;
			yTmp = 0;
		}

		xTmp = 0;
		yTmp = 0;
		// First column of the right border on the target; it is reused for both right corners.
		int right = t.width - borderRight; 
		for(int x = xF + xE - borderRight; x < xF + xE ; x++)
		{
			for(int y = yF; y < yF + borderBottom; y++)
			{
				Color c = s.texture.GetPixel(x,y);
				t.SetPixel(right + xTmp, yTmp, Color.Lerp(t.GetPixel(right + xTmp, yTmp),c, c.a) );
				yTmp++;
			}
			
			xTmp++;
			yTmp = 0;
		}


		xTmp = 0;
		yTmp = 0;
		// First row of the top border on the target; it is reused for both top corners.
		int topY = t.height -  borderTop;
		for(int x = xF; x < xF + borderLeft; x++)
		{
			for(int y = yF + yE - borderTop; y < yF + yE; y++)
			{
				Color c = s.texture.GetPixel(x,y);
				t.SetPixel(xTmp, topY + yTmp, Color.Lerp(t.GetPixel(xTmp, topY + yTmp),c, c.a) );
				yTmp++;
			}
			
			xTmp++;
			yTmp = 0;
		}

		xTmp = 0;
		yTmp = 0;
		for(int x = xF + xE - borderRight; x < xF + xE ; x++)
		{
			for(int y = yF + yE - borderTop; y < yF + yE; y++)
			{
				Color c = s.texture.GetPixel(x,y);
				t.SetPixel(right + xTmp, topY + yTmp, Color.Lerp(t.GetPixel(right + xTmp, topY + yTmp),c, c.a) );
				yTmp++;
			}
			
			xTmp++;
			yTmp = 0;
		}

		// Left edge: one colour per border column, taken from the top row of the sprite's
		// bottom-left corner, is repeated up every row between the bottom and top borders.
		List<Color> colors = new List<Color> ();
		for(int x = xF; x < xF + borderLeft; x++)
		{
			colors.Add(s.texture.GetPixel(x, yF + borderBottom - 1));
		} 

		for(int y = borderBottom; y < t.height - borderTop; y++)
		{
			for(int x = 0; x < borderLeft; x++)
			{
				t.SetPixel(x, y, Color.Lerp(t.GetPixel(x, y),colors[x], colors[x].a));
			}
		}

		colors.Clear();

		// Right edge: the same row of the sprite, sampled across the right border columns.
		for(int x = xF + xE - borderRight; x < xF + xE; x++)
		{
			colors.Add(s.texture.GetPixel(x, yF + borderBottom - 1));
		} 

		for(int y = borderBottom; y < t.height - borderTop; y++)
		{
			for(int x = 0; x < borderRight; x++)
			{
				t.SetPixel(t.width - borderRight + x , y, Color.Lerp(t.GetPixel(t.width - borderRight + x , y),colors[x], colors[x].a));
			}
		}

		colors.Clear();

		// Bottom edge: one colour per border row, taken from the last column of the sprite's left
		// border, is repeated across every column between the left and right borders.
		for(int y = yF; y < yF + borderBottom; y++)
		{
			colors.Add(s.texture.GetPixel(xF + borderLeft - 1 , y));
		}
		
		for(int x = borderLeft; x < t.width - borderRight; x++)
		{
			for(int y =0; y < borderBottom; y++)
			{
				t.SetPixel( x, y, Color.Lerp(t.GetPixel(x, y),colors[y], colors[y].a));
			}
		}

		colors.Clear();

		// Top edge: the same sprite column, sampled over the top border rows and stretched along
		// the top band.
		for(int y = yF + yE - borderTop; y < yF + yE; y++)
		{
			colors.Add(s.texture.GetPixel(xF + borderLeft - 1 , y));
		}
		
		for(int x = borderLeft; x < t.width - borderRight; x++)
		{
			for(int y =0; y < borderTop; y++)
			{
				t.SetPixel( x, t.height - borderTop + y , Color.Lerp(t.GetPixel(x, t.height - borderTop + y),colors[y], colors[y].a));
			}
		}
	}

	/// <summary>
	/// Read by ApplyLogoToTexture; the Upper positions use t.height minus the logo height because
	/// texture rows count up from the bottom.
	/// </summary>
	public enum PositionOfLogo
	{
		UpperLeft,
		Upper,
		UpperRight,
		MiddleLeft,
		Center,
		MiddleRight,
		BottomLeft,
		Bottom,
		BottomRight
	}
}
