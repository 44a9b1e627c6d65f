/*
 * Holds the top-level screen state and moves it on from GUI touches each frame. MENU leads to GAME
 * or SETTINGS. SETTINGS toggles the sound options or opens the tutorial, and TUTORIAL returns to
 * SETTINGS. GAMEOVER returns to MENU or opens the leaderboard. Each branch also picks menu or
 * level music; LevelManager runs its round only while mainstate is GAME and sets GAMEOVER itself
 * when a round ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Main : MonoBehaviour {

	private bool isShowAds;


	private static Main instance;
	public GameObject Adds;

	public enum MainStates {MENU,GAME,SETTINGS,TUTORIAL,GAMEOVER};
	public MainStates mainstate;

	public string GameCenter_LeaderBoard = "com.norrobex.QuadBandit.leaderboard";
	public bool gameCenter;

	private static Dictionary<string,string> appIds;
	
	public static Main Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		instance = this;
		// dont lock device when idle (no player input)
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// All three platform branches set the same orthographic size of 10.
		if (Application.platform == RuntimePlatform.Android) {
			Camera.main.orthographicSize = 10f;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Camera.main.orthographicSize = 10f;
		} else {
			Camera.main.orthographicSize = 10f;
		}
		
	}
	// Use this for initialization
	void Start () {

		// Signs in through Unity's Social API; the callback only logs the result.
		Social.localUser.Authenticate((bool success)=>{SocialAuthcallback(success);});

		Debug.Log("lasttttttttttttttttttttttttttttttttt");
		isShowAds = false;
		mainstate = MainStates.MENU;
	}

	// Update is called once per frame
	void Update () {
		// The else-if chain acts on at most one touched control per frame, checked in the order
		// written.
		if(mainstate == MainStates.MENU){
			SoundManager.Instance.PlayMenu();
			if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_MainMenu_Start)){
				mainstate = MainStates.GAME;
			}else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_MainMenu_Settings)){
				mainstate = MainStates.SETTINGS;
			}else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_MainMenu_More)){
				AdsControl.Instance.showAds();
			}
		}else if( mainstate == MainStates.SETTINGS) {
			SoundManager.Instance.PlayMenu();
			if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_Settings_FXON.pixelInset)){
				// Each toggle is written to PlayerPrefs at once through SaveConfigs.
				Preferences.Instance.fxEnabled = !Preferences.Instance.fxEnabled;
				Preferences.Instance.SaveConfigs();
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_Settings_MUSICON.pixelInset)){
				Debug.Log ("Teste!");
				Preferences.Instance.musicEnabled = !Preferences.Instance.musicEnabled;
				Preferences.Instance.SaveConfigs();
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_Settings_Rate)){
				Debug.Log ("Teste!");
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_Settings_Instruc)){
				mainstate = MainStates.TUTORIAL;
			}
			else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_Settings_Back)){
				mainstate = MainStates.MENU;
			}
		}else if(mainstate == MainStates.TUTORIAL) {
			if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_TutorialButton)){
				mainstate = MainStates.SETTINGS;
			}
		}else if(mainstate == MainStates.GAME) {
			SoundManager.Instance.PlayLevel();

		}else if(mainstate == MainStates.GAMEOVER) {
			SoundManager.Instance.PlayMenu();

			if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_GameOver_AdLink)){
			}else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_MainMenu_Leaderboard) && isGameCenterEnabled()){
				
				// Reached only when the public gameCenter flag is true, since isGameCenterEnabled
				// just returns it.
				Social.ShowLeaderboardUI();
			}else if(InputManager.Instance.GetTouchOn(GUIManager_Main.Instance.GUI_GameOver_Back)){
				mainstate = MainStates.MENU;
			}
		}
	}
	/// <summary>
	/// Same three-step counter as LevelManager.ShowAd on the same GameOver key, so calls from both
	/// advance one shared count.
	/// </summary>
	private void ShowAd(){
		int adCounter = PlayerPrefs.GetInt("GameOver");

		if(adCounter < 2){
			adCounter++;
		}else{
			adCounter = 0;
			AdsControl.Instance.showAds();
		}
		
		PlayerPrefs.SetInt("GameOver",adCounter);

		}
	
	public void CallAdFullScreen(bool chartboost){
	
	}
	public bool isGameCenterEnabled(){
			if (!gameCenter) {
			}

			return gameCenter;

	}
	private void SocialAuthcallback(bool success){
		if(success){
			Debug.Log("authentication done successfuly");
		}else{
			Debug.Log("authentication not done successfuly");
		}

	}
	/// <summary>
	/// Lets a UI button start a round the same way the Start touch does.
	/// </summary>
	public void Play(){
		mainstate = MainStates.GAME;
	}
	
	public void Home()
	{
		// Reloads the scene at build index 0, which drops all state of the current scene.
		Application.LoadLevel (0);
	}
	public void ShowMoreGame(){
		AdsControl.Instance.showAds ();
	}

	public void Rate(){
		Application.OpenURL("http://rate.example/app");
	}
}
