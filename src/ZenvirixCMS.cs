using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Collections.Generic;

[RequireComponent(typeof(Input))]
public class ZenvirixCMS : MonoBehaviour
{
	public bool transferObjectsBetweenScenes = true;
	public string price = "4.99$";



	private string statusText;

	string optionID;

	string fieldID;


	private static ZenvirixCMS instance = null;

	public static ZenvirixCMS Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(ZenvirixCMS)) as ZenvirixCMS;
			}
			
			return instance;
		}
	}

	void Awake () {
		gameObject.name = GetType().Name;

		if (transferObjectsBetweenScenes) {
			DontDestroyOnLoad( gameObject );
		}
	}

	public static bool cmsReady;
	public static bool bannerReady;

	void Start () {

		GetNativeID();
	
	}

	void Logger(string text){
		Debug.Log(text);
	}

	void onCMSReady(string msg){

		switch (msg) {
			
		case "true":
			cmsReady = true;
			statusText = "CMS je inicijalizovan :)";
			break;
		case "false":
			
			statusText = "Doslo je do greske, CMS jos uvek nije inicijalizovan!";
			cmsReady=false;
			break;
		
		}
		Logger(statusText);
	}



	public void InAppPurchased(string message){
		switch (message) {
			
		case "RemoveAds":
			PlayerPrefs.SetString("RemoveAds","true");
			SC.menuManager.removeAds.SetActive(false);

			if(PlayerPrefs.HasKey("UnlockAll") && bool.Parse(PlayerPrefs.GetString("UnlockAll"))){
				SC.menuManager.restoreBtn.SetActive(false);
			}

			SC.scrollManager.RefreshCategry(SC.avatarManager.currentCategory);
			break;
			
		case "unlockAll":

			Debug.Log("UNLOCK ALL");

            PlayerPrefs.SetString("UnlockAll", "true");
            GlobalVariables.unlockAll = true;


            if(PlayerPrefs.HasKey("RemoveAds") && bool.Parse(PlayerPrefs.GetString("RemoveAds"))){
				SC.menuManager.restoreBtn.SetActive(false);
			}


			SC.menuManager.unlockAllBtn.SetActive(false);
			SC.menuManager.ShowPreviousMenu();

            SC.scrollManager.RefreshCategry(SC.avatarManager.currentCategory);
			break;
			
		}
	}

	public void TurnOffUserInteraction(){
		Logger("TurnOffUserInteraction");
		Input.TurnOffUserInteraction();
	}

	public void TurnOnUserInteraction(){
		Logger("TurnOnUserInteraction");
		Input.TurnOnUserInteraction();
	}

	void ValueFromServer(string msg) {		
		
		string[] arr = msg.Split ('#');
		
		string data = arr [2];
		string optionID = arr [0];
		string fieldID = arr [1];

		
		statusText = "Procitana vrednost za option:" + optionID + " i field:" + fieldID + " sa servera je: " + data;
		
		
		switch (fieldID) {
			case "dailyReward":
				break;
			case "facebookPostReward":
				break;
			default:
				break;
			
		}
		
		Logger(statusText);
		
		
		
		
	}


	void BannerAlert(string message) {
		switch (message) {
		
		
		case "Ready":
			statusText = "Banner ready!";
			bannerReady=true;
			break;
		case "Unavailable":
			statusText = "Banner unavailable!";
			break;
		
		default:
			break;
		}
		Logger(statusText);
	}

	public void RewardFinished(string amount){
		string message = string.Empty;
		
		
		if (amount != string.Empty) {
			IsActionLoaded("Reward");
			message = "Nagrade : " + amount;
		}
		
		statusText = "Reward finnished " + message;
		
		
		Logger(statusText);
	}
	
	public void NativeAdsResults(string id){
		
		
		
	}

	void isActionLoadedResult(string fullMessage) {
		
		string[] arr = fullMessage.Split ('#');
		
		string data = arr [0];
		string actionName = arr [1];
		
		switch (data) {
			
		case "Ready":
			statusText = "Action sa imenom: " + actionName + " je dostupan";
			
			if(actionName=="Reward"){
				
				
				
				
			}
			
			break;
		case "NotReady":
			statusText = "Action sa imenom: " + actionName + " nije dostupan";
			
			
			
			
			if(actionName=="Reward"){
				
				
				
			}
			break;
		
		default:
			break;
		}
		Logger(statusText);
	}

	void CurrentTime(string date) {
		
		DateTime currentTime = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		
		statusText = "Trenutno vreme na serveru je: " + currentTime.ToString();
		
		
		Logger(statusText);
	}

	public void ShowBanner(string actionName) {
		
		statusText = "Kliknut je ShowBanner";
		
		Logger(statusText);
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("showBanner",actionName);
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	public void HideBanner() {
		
		statusText = "Kliknut je HideBanner";
		
		Logger(statusText);
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("hideBanner");
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
	}

	public void GetCurrentTimeFromServer(){
		
		statusText = "Kliknuto je GetCurrentTimeFromServer";
		
		Logger(statusText);
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("getCurrentTimeFromServer");
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	public void StartCMSAction(string actionName){
		
		
		statusText = "Kliknut je StartCMSAction za "+ actionName;
		
		Logger(statusText);
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("startAction",actionName);
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
		
		
	}

	public void GetNativeID(){
		
		Logger("GetNativeID");
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("getNativeId");
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
		
		
	}

	IEnumerator HasVideo(){
		
		
		int rndHas = UnityEngine.Random.Range(0,2);
	
		string tmpS = string.Empty;
		
		if(rndHas==0){
			tmpS = "Ready#Reward";
		}
		else{
			tmpS = "NotReady#Reward";
		}
		
		yield return new WaitForSeconds(UnityEngine.Random.Range(2,5));
		isActionLoadedResult(tmpS);
		
	}

	public void IsActionLoaded(string actionName){
		
		statusText = "Kliknut je isActionLoaded za ID " + actionName.ToString();
		Logger(statusText);
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("isActionLoaded",actionName.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
		
		
	}

	public void GetValueFromServer(string optionName, string valueName) {
		
		statusText = "Kliknut je GetValueFromServer sa optionName-om: : " + optionName.ToString () +" valueName-om: "+valueName.ToString();
		Logger(statusText);
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("getValue",optionName,valueName);
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}



	public void RemoveADs(){
	}

	[Obsolete]
	void VideoADAlert(string message) {
		switch (message) {
			
		case "Ready":
			statusText = "VIDEO IS READY";
			break;
		case "NotReady":
			statusText = "VIDEO IS NOT READY";
			statusText = "Video nije dostupan";
			break;
		case "Started":
			statusText = "VIDEO AD STARTED";
			break;
		case "Ended":
			statusText = "VIDEO AD ENDED";
			break;
		case "Reward":
			statusText = "Dobio si nagradu od XXX coin-a";
			break;
		}
		Logger(statusText);
	}

	[Obsolete]
	void InterstitialStatus(string fullMessage) {
		
		string[] arr = fullMessage.Split ('#');
		
		string data = arr [0];
		string id = arr [1];
		
		switch (data) {
			
		case "Ready":
			statusText = "Interstitial sa ID-jem: " + id + " je dostupan";
			
			break;
		case "NotReady":
			statusText = "Interstitial sa ID-jem: " + id + " nije dostupan";
			
			break;
		}
		Logger(statusText);
	}

	[Obsolete]
	void ReturnedValueFromServer(string msg) {		
		
		string[] arr = msg.Split ('#');
		
		string data = arr [0];
		string optionID = arr [1];
		string fieldID = arr [2];
		
		switch (optionID) {
			case "10":
				switch (fieldID) {
					
				case "83":
					statusText = "Procitana vrednost 1 sa servera je: " + data + " , za optionID: " + optionID + " , za fieldID: " + fieldID;
					break;
				case "102":
					statusText = "Procitana vrednost 2 sa servera je: " + data + " , za optionID: " + optionID + " , za fieldID: " + fieldID;
					break;
				}
				break;
			case "12":
				switch (fieldID) {
					
				case "100":
					statusText = data + " , optionID: " + optionID + " , fieldID: " + fieldID;
					break;
				}
				break;
			default:
				break;
		}
		
	}


	[Obsolete]
	public void ShowBanner(int ID) {
		
		statusText = "Kliknut je ShowBanner";
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("showBanner");
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	[Obsolete]
	public void SetOptionID(int option_ID) {
		optionID = option_ID.ToString ();
	}

	[Obsolete]
	public void SetFieldID(int field_ID) {
		fieldID = field_ID.ToString ();
	}

	[Obsolete]
	public void ShowVideoAd(int ID) {
		
	}


	[Obsolete]
	public void IsVideoReady(int ID) {
		
		statusText = "Kliknut je isVideoReady za ID " + ID.ToString();
		
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("isVideoReady",ID.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
		
		
	}
	
	[Obsolete]
	public void IsInterstitialReady(int ID) {
		
		
		statusText = "Kliknut je IsInterstitialReady za ID " + ID.ToString();
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("IsInterstitialReady",ID.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	[Obsolete]
	public void GetValueFromServerWithValues(int option_ID, int field_ID) {
		
		statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + option_ID.ToString() + " , i fieldID-jem: " + field_ID.ToString();
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("getValueFromServer",option_ID.ToString(),field_ID.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	[Obsolete]
	public void GetValueFromServer() {
		
		statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + optionID.ToString() + " , i fieldID-jem: " + fieldID.ToString();
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("getValueFromServer",optionID.ToString(),fieldID.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	[Obsolete]
	public void ShowZenvirixCMSInterstial(int ID) {
		
		statusText = "Kliknut je ShowInterstial/VideoAd sa ID-jem: " + ID.ToString();
		
		
		#if UNITY_ANDROID && !UNITY_EDITOR
				try{ 
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("ShowZenvirixCMSInterstitial",ID.ToString());
						}
					}
				}catch{
					Logger("Error Contacting Android!");
				}
		#endif          
		
	}

	public void PriceInApp(string message){
		string[] arrString = message.Split(new string[] { "#" }, StringSplitOptions.None);


		if(arrString.Length>0){
			switch(arrString[0]){
				
				//IAP MODULE
			case "unlockAll":
				price = arrString[1];
				SC.menuManager.SetPrice(price);
				break;
				
			case "small":
				
				break;
				
				
				
			case "medium":
				
				
				
				
				
				break;
				
			case "large":
				
				
				
				
				break;
				
				
			case "mega":
				
				
				
				
				break;
				
				
			case "giga":
				break;
				
				
			case "tera":
				
				
				break;
				
			}
		}
	}




}
