/*
 * Central UI controller. At startup it parses the XML data, registers the shared managers in the
 * SC registry and hides the configured objects; Start then shows the first menu. Menus switch
 * through ShowMenu or ShowMenuOnTop, which push the outgoing menu onto menuHistory, and
 * ShowPreviousMenu (also run by the Escape key) pops that stack. Alerts queue in two parallel
 * lists that Update drains one at a time while the stopAlert gate is open. Other scripts reach
 * this instance through SC.menuManager, which is set in Awake so it is ready in their Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	public Menu mainMenu;
	public Menu textSareMenu;
	public Menu screenshotMenu;
	public Menu avatarMenu;
	public Menu unlockAllMenu;
	public GameObject[] disabledObjects;
	public Menu currentMenu, firstMenuToShow;
	/// <summary>
	/// Back stack of menus that have been left. Its last entry is the one ShowPreviousMenu returns
	/// to, and a menu appears in it at most once.
	/// </summary>
	List<Menu> menuHistory;
	//-------------------------------------------------------
	public Animator alertAnim;
	public Text textOfAlert;
	/// <summary>
	/// Parallel to listOfCommentsForAlert: entry i of each list belongs to the same alert, so both
	/// lists are added to and removed from together.
	/// </summary>
	List<int> listOfMessagesForAlert;
	List<string> listOfCommentsForAlert;
	/// <summary>
	/// Becomes true once an alert is shown. UpdateAlert shows nothing more until StartAlert clears
	/// it.
	/// </summary>
	bool stopAlert;
	//--------------------------------------------------
	public GameObject shareTextInputField;
	[SerializeField]
	public List<GameObject> testBtns;
	public Animator waifuAnimator;

	public GameObject fbNativePrefabType1;
	public List<GameObject> listOfFbHoldersType1;

	public GameObject unlockAllBtn, restoreBtn, removeAds;

	void Awake()
	{		
		

		// The XML data is parsed first so the GlobalVariables color and saved-design lists exist
		// before any Start runs.
		Parser.ParseXMLS();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Application.targetFrameRate = 60;

		listOfMessagesForAlert = new List<int>();

		listOfCommentsForAlert= new List<string>();
		menuHistory = new List<Menu>();
		if (disabledObjects!=null)
		{
			for (int i = 0; i < disabledObjects.Length; i++)
			{				
				disabledObjects[i].SetActive(false);
			}
		}
		GetScritps();
		DisableButtons();
		

	}	
	
	void DisableButtons()
	{
		unlockAllBtn.SetActive(false);
		removeAds.SetActive(false);
		restoreBtn.SetActive(false);
		// Besides hiding the three purchase buttons, this marks everything as unlocked in
		// GlobalVariables.
		GlobalVariables.unlockAll = true;

	}

	public void SetPrice(string price)
	{
		// The path runs from the button's first child to its child named Price, then to that
		// child's first child, which holds the Text.
		unlockAllBtn.transform.GetChild(0).Find("Price").GetChild(0).GetComponent<Text>().text = price;
	}

	void GetScritps()
	{
		// SC acts as a shared registry. The managers must all sit on one object named
		// ScriptsHolder, which Find locates by name.
		var scriptsHolder = GameObject.Find("ScriptsHolder").gameObject;
		SC.screenShotManager = scriptsHolder.GetComponent<ScreenShotManager>();
		SC.scrollManager = scriptsHolder.GetComponent<ScrollManager>();
		SC.avatarManager = scriptsHolder.GetComponent<AvatarManager>();
		SC.layoutManager = scriptsHolder.GetComponent<LayoutManager>();
		SC.facebookNativeManager = scriptsHolder.GetComponent<FacebookNativeManager>();
		SC.menuManager = this;
	}

	void Start()
	{
		if (firstMenuToShow != null)
		{
			ShowMenu(firstMenuToShow);
		}

		ShowTestBtns(false);
	}

	public void ShowTestBtns(bool show)
	{
		foreach (var item in testBtns)
		{
			item.SetActive(show);
		}
	}

	public void RateApp()
	{
		var url = GlobalVariables.rateUrlANDROID;

		StartCoroutine(OpenUrl(url));
	}

	IEnumerator OpenUrl(string url)
	{
		// The URL is fetched first. It is opened only if the request returns without error;
		// otherwise only a log line is written.
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			Application.OpenURL(url);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);

		}    
	}


	public void StartCmsAction(string action)
	{
		ZenvirixCMS.Instance.StartCMSAction (action);
	}

	public void LoadVideo()
	{
		
		ZenvirixCMS.Instance.IsActionLoaded ("Reward");
	}

	public void LoadVideoInoke()
	{
		ZenvirixCMS.Instance.IsActionLoaded ("Reward");
		// Invoke by name makes this repeat every 10 seconds while the component lives, or until
		// the invoke is cancelled.
		Invoke ("LoadVideoInoke", 10f);
	}

	void Update()
	{
		// Escape is also the Android back key, so it walks back through menuHistory.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowPreviousMenu();
		}

		UpdateAlert();
	}

	void UpdateAlert()
	{
		if (listOfMessagesForAlert.Count != 0&&!stopAlert)
		{
			stopAlert = true;
			// Takes the newest queued alert, last in first out. The alert animator's Open flag is
			// cleared two seconds later.
			int id = listOfMessagesForAlert[listOfMessagesForAlert.Count - 1];
			string comm = listOfCommentsForAlert[listOfCommentsForAlert.Count - 1];
			listOfMessagesForAlert.RemoveAt(listOfMessagesForAlert.Count - 1);
			listOfCommentsForAlert.RemoveAt(listOfCommentsForAlert.Count - 1);
			textOfAlert.text = string.Empty;
			alertAnim.SetBool("Open", true);
			StartCoroutine(CloseAlertAfterSec(2f));
		}
	}
	IEnumerator CloseAlertAfterSec(float sec)
	{
		yield return new WaitForSeconds(sec);
		alertAnim.SetBool("Open", false);
	}

	public void StartAlert()
	{
		stopAlert = false;
	}

	public void ShowAlertWithMessage(int idOfMessage)
	{
		ShowAlertWithMessageAndComment(idOfMessage, string.Empty);
	}

	public void ShowAlertWithMessageAndComment(int idOfMessage,string comment)
	{
		Debug.Log(comment);
		// The add is skipped only when the comment and the id each already appear somewhere in
		// their lists, not necessarily as the same pair. For example, after (1, "") is queued, (2,
		// "") is still added because 2 is new.
		if (!listOfCommentsForAlert.Contains(comment)||!listOfMessagesForAlert.Contains(idOfMessage))
		{
			listOfMessagesForAlert.Add(idOfMessage);
			listOfCommentsForAlert.Add(comment);
		}
	}

	public void CloseMenu(Menu m)
	{		
		m.IsOpen = false;
	}

	public void ShowMenu(Menu menu)
	{
		
		Debug.Log("MENU NAME " + menu.name);
		
		// Asking for the menu that is already shown does nothing and leaves the history untouched.
		if (menu!=null&&currentMenu != null)
		{
			if (currentMenu.name == menu.name)
			{
				return;
			}
		}

		if (menu != null)
		{
			
			if (currentMenu != null)
			{

				// Going to MainMenu resets the back stack. LoadMenu and TextShareMenu are never
				// pushed, so Back skips over them.
				if (menu.name == "MainMenu")
				{
					menuHistory.Clear();
				
				}
				else
				{
					if (currentMenu.name!="LoadMenu"&&currentMenu.name!= "TextShareMenu"&&!menuHistory.Contains(currentMenu))
						menuHistory.Add(currentMenu);
				}

				currentMenu.IsOpen = false;
			}
			menu.gameObject.SetActive(true);
			currentMenu = menu;
			currentMenu.IsOpen = true;			
		}
	}


	/// <summary>
	/// Follows the same history rules as ShowMenu, but the current menu stays open underneath the
	/// new one.
	/// </summary>
	public void ShowMenuOnTop(Menu menu)
	{

		Debug.Log("MENU NAME " + menu.name);

		if (menu != null && currentMenu != null)
		{
			if (currentMenu.name == menu.name)
			{
				return;
			}
		}

		if (menu != null)
		{

			if (currentMenu != null)
			{

				if (menu.name == "MainMenu")
				{
					menuHistory.Clear();

				}
				else
				{
					if (currentMenu.name != "LoadMenu" && currentMenu.name != "TextShareMenu" && !menuHistory.Contains(currentMenu))
						menuHistory.Add(currentMenu);
				}
			}
			menu.gameObject.SetActive(true);
			currentMenu = menu;
			currentMenu.IsOpen = true;
		}
	}

	public void ShowPreviousMenu()
	{
		
		// With history, the top entry is popped and reopened and the CMS gets a Back action. With
		// an empty history the CMS gets an Exit action instead.
		if (menuHistory.Count > 0)
		{
			SoundManager.Instance.ClickAudio();

			Menu previousMenu = menuHistory[menuHistory.Count - 1];

			menuHistory.RemoveAt(menuHistory.Count - 1);
			
			if (currentMenu != null)
				currentMenu.IsOpen = false;

			
			
			previousMenu.gameObject.SetActive(true);
			currentMenu = previousMenu;
			currentMenu.IsOpen = true;			
			Debug.Log("COUNT OF HISTORY " + menuHistory.Count);

			StartCmsAction("Back");
		}
		else
		{
			StartCmsAction("Exit");		
		}
	}	

	public void OpenAnimator(Animator a)
	{
		
		// Flips the Open bool, so one button can both open and close the panel.
		a.SetBool("Open", !a.GetBool("Open"));
	}

	public void CloseCurrentMenu()
	{
		if (currentMenu != null)
		{
			currentMenu.IsOpen = false;
			// Clearing currentMenu means the next ShowMenu has nothing to close or push into
			// history.
			currentMenu = null;
		}
		
	}
}
