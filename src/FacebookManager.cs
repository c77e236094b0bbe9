/*
 * Survives scene loads and sends the saved avatar image to Android for sharing. ShareTo stores the
 * target string, which SharePost later uses as the Java method name. "ShareToInstagram" shares at
 * once, while other targets first open the text menu so the typed text can be sent. Awake also
 * prepares a one-entry permissions list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FacebookManager : MonoBehaviour {
		
	public string shareTo;

	public List<GameObject> logInBtns;
	public List<GameObject> logOutBtns;
	
	bool sharePhoto;
	List<string> permissions;
	
	void Awake(){
		permissions=new List<string>();
		permissions.Add("publish_actions");
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
	}

	void OnInitComplete(){
	}
	
	public void SetLoginButtonText(){		
	}

	public void UserLogin()
	{
	}
	
	IEnumerator UserLogOut(){
		yield return null;
	}
	
	void UploadPhotoOnFacebook(){
	}

	public void ShareTo(string type){
		shareTo=type;		
		if(type=="ShareToInstagram"){
			SharePost();
		}else{
			SC.menuManager.ShowMenuOnTop(SC.menuManager.textSareMenu);
			SC.menuManager.shareTextInputField.GetComponent<Text>().text="...";
			SC.menuManager.shareTextInputField.transform.parent.GetComponent<InputField>().text=string.Empty;
		}
	}
		
	/// <summary>
	/// For "ShareToFacebook" nothing happens. Otherwise the image path comes from the AvatarId
	/// preference, which defaults to 0; for example, id 4 gives GetDataPath(false) +
	/// "/Avatar4.png".
	/// </summary>
	public void SharePost(){
		if(shareTo=="ShareToFacebook"){
		}else{
			int avId=0;
			if(PlayerPrefs.HasKey("AvatarId")){			
				avId=PlayerPrefs.GetInt("AvatarId");
			}
			
			Debug.Log("ShareTo: "+shareTo);
			SC.menuManager.StartCmsAction("Share");
			

			using (AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")) {	
					// Instagram receives empty text. Other targets switch to the screenshot menu
					// and send the Text currently shown in the share field.
					if(shareTo=="ShareToInstagram"){						
						jo.Call(shareTo,Parser.GetDataPath(false)+"/Avatar"+avId+".png",string.Empty);									
					}else{
						SC.menuManager.ShowMenu(SC.menuManager.screenshotMenu);
						string sharingTxt=SC.menuManager.shareTextInputField.GetComponent<Text>().text;							
						jo.Call(shareTo,Parser.GetDataPath(false)+"/Avatar"+avId+".png",sharingTxt);
					}
				}
			}

		}
	}
	
}
