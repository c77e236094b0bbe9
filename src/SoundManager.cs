/*
 * Persistent sound controller that survives scene loads. At Start, and after each scene load not
 * named "Loading", it adds a click sound to every Button under the object named Canvas, wires the
 * mute and unmute buttons to Mute, and reapplies the saved mute state. Mute flips the state, moves
 * the mixer to the matching snapshot, shows the matching button set and stores the state in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {
	public AudioMixer mainMixer;

	public AudioSource click;

	public AudioMixerSnapshot muteSnapshot;
	public AudioMixerSnapshot unmuteSnapshot;

	private static SoundManager instance;

	public static SoundManager Instance
	{
		get
		{
			if(instance == null)
			{
				// Finds the first SoundManager in the loaded scenes on first use and caches it.
				instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return instance;
		}
	}

	public List<GameObject> muteButtons;
	public List<GameObject> unmuteButtons;
	private bool mute = true;


	void OnEnable() {
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}
	
	void OnDisable() {
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
		
	}

	void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode m)
	{
		if (s.name != "Loading") {
			foreach(GameObject g in muteButtons)
			{
				// Removing before adding keeps repeated scene loads from stacking duplicate
				// listeners. Both button lists call Mute, which toggles.
				g.transform.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(Mute);
				g.transform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Mute);
			}
			
			foreach(GameObject g in unmuteButtons)
			{
				g.transform.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(Mute);
				g.transform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Mute);
			}
			SetSoundClickOnAllButtons(GameObject.Find("Canvas").transform);

			if(PlayerPrefs.HasKey("mute"))
			{
				// Mute flips the flag, so it is preset to the inverse of the stored value. With no
				// key, the default true becomes false, so sound starts unmuted.
				mute = !bool.Parse(PlayerPrefs.GetString("mute"));
			}
			Mute();
		}
		
	}


	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		SetSoundClickOnAllButtons (GameObject.Find ("Canvas").transform);
		
		if(PlayerPrefs.HasKey("mute"))
		{
			mute = !bool.Parse(PlayerPrefs.GetString("mute"));
		}
		Mute ();
	}



	/// <summary>
	/// Walks the whole hierarchy depth-first, attaching ClickAudio to each Button once.
	/// </summary>
	void SetSoundClickOnAllButtons(Transform root)
	{
		if (root.GetComponent<UnityEngine.UI.Button> () != null) {
			root.GetComponent<UnityEngine.UI.Button> ().onClick.RemoveListener (ClickAudio);
			root.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (ClickAudio);
		}

		foreach(Transform t in root)
		{
			SetSoundClickOnAllButtons(t);
		}
	}

	public void ClickAudio()
	{
		click.Play ();
	}
	public void Mute()
	{
		Debug.Log (transform.name);
		mute = !mute;
		if (mute)
		{
			muteSnapshot.TransitionTo(.1f);
		}
		else
		{
			unmuteSnapshot.TransitionTo(.1f);
		}

		// Mute buttons are shown while muted and unmute buttons while sound plays.
		foreach(GameObject g in muteButtons)
		{
			g.SetActive(mute);
		}
		
		foreach(GameObject g in unmuteButtons)
		{
			g.SetActive(!mute);
		}
		
		PlayerPrefs.SetString("mute", mute.ToString());
	}
}
