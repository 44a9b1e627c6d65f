/*
 * Drives the main-scene GUI. Awake registers the instance and converts the inspector-set button
 * rects from 1024 by 768 layout space into screen space once. Each frame, Update first hides every
 * menu panel and settings texture, then shows only the ones matching Main.Instance.mainstate,
 * filling the coin, score and best-score texts from Player and Preferences. OnGUI writes the
 * remaining bullet count into ammoText during gameplay unless DEBUG is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager_Main : GUIManager 
{
    private static GUIManager_Main instance;

	public bool DEBUG = false;
	public   Rect GUI_MainMenu_Start;
	public   Rect GUI_MainMenu_Title;
	public   Rect GUI_MainMenu_Settings;
	public   Rect GUI_MainMenu_More;
	public   Rect GUI_MainMenu_Leaderboard;

	public   Rect GUI_Settings_Rate;
	public   Rect GUI_Settings_Instruc;
	public   Rect GUI_Settings_Back;

	public   Rect GUI_GameOver_Back;
	public   Rect GUI_TutorialButton;
	public   Rect GUI_GameOver_AdLink;
	public   Rect GUI_Ammo_Count;

	
	public GUITexture GUI_Settings;
	public GUITexture GUI_Settings_FXON;
	public GUITexture GUI_Settings_FXOFF;
	public GUITexture GUI_Settings_MUSICON;
	public GUITexture GUI_Settings_MUSICOFF;
	public GUITexture GUI_Settings_Tutorial;
	public GUITexture GUI_GameOver;
	public GUITexture GUI_Score;
	public GUITexture GUI_Tutorial;
	
	public GUITexture GUI_Title;
	public GUITexture GUI_Coin;
	public GUITexture GUI_Play;
	public GUITexture GUI_MoreGames;
	public GUITexture GUI_PlayMoreGames;
	public GUITexture GUI_Home;
	public GUITexture GUI_GameCenter;
	public GUITexture GUI_MenuReturn;

	public GUITexture GUI_Ammo;

	public GUIText GUI_GXCoin;
	public GUIText GUI_YouScore;
	public GUIText GUI_Score1;
	public GUIText GUI_Score2;
	public GUIText GUI_Score3;
	

    public GameObject mainMenu;
    public GameObject gamePlay;
    public GameObject gameOver;
    public GameObject pauseMenu;

    public Text scoreText;
    public Text bestScoreText;
    public Text coinText;
    public Text ammoText;

    public static GUIManager_Main Instance
    {
        get{return instance;}
    }

	void Awake()
	{
        // Each Awake overwrites instance without a duplicate check, so the last GUIManager_Main to
        // wake is the one exposed.
        instance = this;

		bwidth = 1024;
		bheight = 768;
		
		// CalculeRects rewrites the fields in place, so it must run only once per object, because
		// a second call would scale already converted values again.
		CalculeRects();
	}

	void CalculeRects()
	{
		GUI_MainMenu_Start = CalculeRectTo(GUI_MainMenu_Start);
		GUI_MainMenu_Title = CalculeRectTo(GUI_MainMenu_Title);
		GUI_MainMenu_Settings = CalculeRectTo(GUI_MainMenu_Settings);
		GUI_MainMenu_More = CalculeRectTo(GUI_MainMenu_More);
		GUI_MainMenu_Leaderboard = CalculeRectTo(GUI_MainMenu_Leaderboard);
		GUI_Settings_Rate = CalculeRectTo(GUI_Settings_Rate);
		GUI_Settings_Instruc = CalculeRectTo(GUI_Settings_Instruc);
		GUI_Settings_Back = CalculeRectTo(GUI_Settings_Back);
		GUI_GameOver_Back = CalculeRectTo(GUI_GameOver_Back);
		GUI_TutorialButton = CalculeRectTo(GUI_TutorialButton);
		GUI_GameOver_AdLink = CalculeRectTo(GUI_GameOver_AdLink);
		GUI_Ammo_Count = CalculeRectTo(GUI_Ammo_Count);
	}

    /// <summary>
    /// Hides every panel and texture that Update may turn on, so only the ones chosen for this
    /// frame stay visible. Unity also sends this message in the editor when the component is added
    /// or reset.
    /// </summary>
    void Reset()
	{
        mainMenu.SetActive(false);
        gamePlay.SetActive(false);
        gameOver.SetActive(false);
        pauseMenu.SetActive(false);
        GUI_Settings.enabled = false;
        GUI_Settings_MUSICON.enabled = false;
        GUI_Settings_MUSICOFF.enabled = false;
        GUI_Tutorial.enabled = false;
    }

	void Update()
	{
        Reset();

		if(Main.Instance.mainstate == Main.MainStates.MENU)
		{
            // In MENU state a stopped level means the game is paused, so the pause menu replaces
            // the main menu.
            if(LevelManager.Instance.isStop == true)
            {
                pauseMenu.SetActive(true);
                
            }
            else
            { 
                mainMenu.SetActive(true);
            }
		}
		else if(Main.Instance.mainstate == Main.MainStates.SETTINGS)
		{
			this.GUI_Settings.enabled = true;
			if(Preferences.Instance.musicEnabled == true)
			{
				this.GUI_Settings_MUSICON.enabled = true;
			}
			else
			{
				this.GUI_Settings_MUSICOFF.enabled = true;
			}
		}
		else if(Main.Instance.mainstate == Main.MainStates.TUTORIAL)
		{
			this.GUI_Tutorial.enabled = true;	
		}
		else if(Main.Instance.mainstate == Main.MainStates.GAME)
		{
            gamePlay.SetActive(true);
            if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
            {
                // Coins refresh only while the level itself is in GAME state; otherwise the text
                // keeps its last value.
                coinText.text = Player.Instance.Coins.ToString();
            }
		}
        else if(Main.Instance.mainstate == Main.MainStates.GAMEOVER)
        {
            gameOver.SetActive(true);
            scoreText.text = Preferences.Instance.lastScore.ToString();
            // The best score shown is entry 0 of Preferences.Instance.score.
            bestScoreText.text = Preferences.Instance.score[0].ToString();
        }
	}
	
	void OnGUI()
	{
		// With DEBUG set, nothing is drawn and ammoText is not updated.
		if(DEBUG == true)
		{
		
		}
		else
		{
			if(Main.Instance.mainstate == Main.MainStates.GAME)
			{
                ammoText.text = "" + Player.Instance.bulletsLeft;
			}
		}
	}
}
