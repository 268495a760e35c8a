/*
 * Drives the game's screen flow as a state machine over the GameStatus values. Start gathers every
 * UIPanel by name and each LevelButton, then SetStatus shows one panel per status and prepares it:
 * it loads scores, resets sliders, unlocks buttons or fills in results. Button handlers and the
 * Escape key in Update move between states. GameManager's static level fields (curLv, maxLv, mode)
 * and the PlayerPrefs keys "maxLv" and "score"+number are read and written here. OnGUI draws an
 * in-house ad whose shown flag is cleared on every status change.
 */
using UnityEngine;
using System.Collections.Generic;

public enum GameStatus
{
	none = 0,
	start = 1,
	instruction = 2,
	campaign = 3,
	twoplayer = 4,
	play = 5,
	end = 6,
	pause = 7,
};

public class MenuTransition : MonoBehaviour {
	
	/// <summary>
	/// Static handle to the live instance, set in Start.
	/// </summary>
	public static MenuTransition use;
	public static GameStatus status;
	public UISprite selProjectile;
	
	public Dictionary<string, UIPanel> panels = new Dictionary<string, UIPanel>();
	
	public LevelButton[] levels;
	
	/// <summary>
	/// Remembers whether the current turn's control panel was visible when the menu opened, so
	/// resuming shows it again only in that case.
	/// </summary>
	bool controlsEnabledOnPause;
	
	/// <summary>
	/// Fed back into Global.drawInHouseAd each OnGUI frame and reset to false by every SetStatus
	/// call.
	/// </summary>
	bool adShown = false;
	// Use this for initialization
	void Start () {		
		use = this;
		
		// Panel names become dictionary keys, so two panels with the same name would make Add
		// throw.
		foreach(UIPanel panel in GameObject.FindObjectsOfType<UIPanel>())
		{
			if(panel.name == "UI Root") continue;

			panel.transform.position = Vector3.zero;
			panels.Add(panel.name, panel);
		}

		levels = GameObject.FindObjectsOfType<LevelButton>();

		SetStatus(GameStatus.start);
	}
	
	public void GetOnInstruction()
	{
		SetStatus(GameStatus.instruction);
	}

	public void GetOnStart()
	{
		SetStatus(GameStatus.start);
		if(Time.timeScale == 0)
		{
			Time.timeScale = 1.0f;
		}
		GameManager.use.ClearLevel();
	}
	
	/// <summary>
	/// With maxLv at 1 or below, the campaign screen is skipped: an interstitial is shown and
	/// OnAdExit starts level 1 when it closes.
	/// </summary>
	public void GetOnCampaign()
	{
		if(GameManager.maxLv <= 1)
		{
			
			Global.myInstance.OnAdExit = OnAdExit;
			Global.ShowInterstitial();	
		}
		else
		{
			SetStatus(GameStatus.campaign);		
		}
	}
	
	public void OnAdExit()
	{
		if (GameManager.maxLv <= 1)
		{
			GameManager.mode = 0;
			GameManager.curLv = 1;
			if(GameManager.use && GameManager.use.tutorial != null)
			{
				GameManager.use.tutorial.enabled = true;
				GameManager.use.tutorial.Reset();
			}
			// Clears the callback so later interstitials do not restart level 1.
			Global.myInstance.OnAdExit = null;
			GetOnPlay();
		}
	}
		
	public void GetOnPlay()
	{
		SetStatus(GameStatus.play);
	}
	
	public void GetOnTwoPlayer()
	{
		SetStatus(GameStatus.twoplayer);	
	}
	
	public void ClickOnNew()
	{
		GameManager.curLv = 1;
		GameManager.use.total_score = 0;
		GetOnCampaign();
	}
	
	public void ClickOnContinue()
	{
		// A win on level 9 raises curLv to 10 in SetStatus(end); this branch swaps in the end
		// sprite and steps curLv back to 9 instead of continuing.
		if(GameManager.curLv == 10) 
		{
			InactiveObj(FindUIObject("Panel_Over/Sprite"));
			ActiveObj(FindUIObject("Panel_Over/Sprite_End"));
			GameManager.curLv-=1;
			return;
		}
		Global.ShowInterstitial();
		if(GameManager.mode == 0)
		{
			GetOnCampaign();
		}
		else if(GameManager.mode == 1)
		{
			GetOnTwoPlayer();
		}
	}
	
	public void ClickOnMore()
	{
		Global.moreGames();
	}
	
	public void ClickOnMenu()
	{
		// Panel_Play is made active first so the menu and control panels inside it can be toggled.
		ShowPanel("Panel_Play");
		UIPanel panel = FindUIPanel("Panel_Menu");
		// Opening the menu during play switches status to pause without calling SetStatus, so no
		// panel reset or ad reload happens; closing it returns to play the same way.
		if(status == GameStatus.play)
		{
			ShowPanel(panel);
			var c = FindUIPanel("Panel_Control_" + GameManager.use.curTurn);
			if (c.gameObject.activeInHierarchy)
			{
				controlsEnabledOnPause = true;
			}
			else
			{
				controlsEnabledOnPause = false;
			}
			HidePanel("Panel_Control_"+GameManager.use.curTurn);
			status = GameStatus.pause;
		}
		else if(status == GameStatus.pause)
		{
			HidePanel(panel);
			if(controlsEnabledOnPause)
			{
				ShowPanel("Panel_Control_" + GameManager.use.curTurn);
			}
			status = GameStatus.play;
		}
		
	}
	
	public void ClickOnPause()
	{
		// Toggles only between exactly 1 and 0; any other timeScale is left unchanged.
		if(Time.timeScale == 1.0f)
		{
			Time.timeScale = 0f;
		}
		else if(Time.timeScale == 0f)
		{
			Time.timeScale = 1.0f;
		}
	}
	
	public void ClickOnSound()
	{
		GameSetting.bSoundOff = !GameSetting.bSoundOff;
		
		foreach(AudioSource audio in FindObjectsOfType(typeof(AudioSource)))
		{
			audio.mute = GameSetting.bSoundOff;
		}
	}

	public void ClickOnLevel(GameObject touchedObj)
	{
		// The level number is the text after the first underscore in the object name, e.g. a name
		// ending "_3" gives level 3; a name without an underscore throws.
		int level_num = int.Parse(touchedObj.name.Split(new char[]{'_'})[1]);
		GameManager.curLv = level_num;
		SetStatus(GameStatus.play);
	}
	
	public void ClickOnShot(UISprite touchedShot)
	{
		touchedShot.spriteName = "weapon_light_btn";
		Debug.Log(touchedShot.name);

		GameObject[] shootButtons = GameObject.FindGameObjectsWithTag("Shoot");
		foreach(GameObject shootButton in shootButtons)
		{
			if(shootButton.GetComponent<UISprite>() == touchedShot) continue;

			shootButton.GetComponent<UISprite>().spriteName = "weapon_dark_btn";
			selProjectile = touchedShot;
		}
	}
	
	public void ClickOnFire(UISlider2 selSlider)
	{
		// curTurn selects which slider orientation applies: the left slider's angle is turned by
		// 180 degrees before being passed on, while the right one's is used as is.
		if(GameManager.use.curTurn == "left")
		{
			GameManager.use.ControlHand(selSlider.transform.eulerAngles.z + 180f, selSlider.value);
		}
		else if(GameManager.use.curTurn == "right")
		{
			GameManager.use.ControlHand(selSlider.transform.eulerAngles.z, selSlider.value);
		}
		
		if(selProjectile)
		{
			GameManager.use.Shoot(selProjectile);
		}
	}
	
	public void SetStatus(GameStatus st)
	{
		status = st;
		adShown = false;
		// Every status change reloads the interstitial and clears adShown, even when the status is
		// set to the one already current.
		Global.LoadInterstitial(1);
		switch(status)
		{
		case GameStatus.start:
			if(GameManager.use != null && GameManager.use.tutorial != null)
			{
				GameManager.use.tutorial.Reset();
				GameManager.use.tutorial.enabled = false;
			}
			HideAll("Panel_Start");
			break;
		case GameStatus.instruction:
			HideAll("Panel_Instruction");
			break;
		case GameStatus.campaign:
			if(GameManager.use != null && GameManager.use.tutorial != null)
			{
				GameManager.use.tutorial.Reset();
				GameManager.use.tutorial.enabled = false;
			}
			HideAll("Panel_Campaign");
			foreach(LevelButton level in levels)
			{
				// Best scores come from PlayerPrefs each time the campaign screen opens,
				// defaulting to 0 for unplayed levels.
				level.myScore = PlayerPrefs.GetInt("score"+level.myNumber, 0);
			}
			
			UILabel label_total_score = FindUIObject("Panel_Campaign/Label_Score").GetComponent<UILabel>();
			label_total_score.text = TotalScore().ToString();
			GameManager.mode = 0;
			break;
		case GameStatus.play:
			HideAll("Panel_Play");
			// Both aim sliders are reset to full value, with the left one facing -180 degrees and
			// the right one 0, before the level starts.
			UISlider2 slider = FindUIObject("Panel_Play/Panel_Control_left/Sprite/Slider").GetComponent<UISlider2>();
			slider.value = 1;
			slider.transform.eulerAngles = new Vector3(0f, 0f, -180f);
			
			slider = FindUIObject("Panel_Play/Panel_Control_right/Sprite/Slider").GetComponent<UISlider2>();
			slider.value = 1;
			slider.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			
			GameManager.use.ControlHand(0.1f, 1.0f);
			// Playing any level at or above maxLv raises the saved maximum to it.
			if(GameManager.curLv  >= GameManager.maxLv)
			{
				GameManager.maxLv = GameManager.curLv;
				PlayerPrefs.SetInt("maxLv", GameManager.maxLv);
			}
			GameManager.use.StartGame(GameManager.curLv);
			break;
		case GameStatus.twoplayer:
			HideAll("Panel_TwoPlayer");
			for(int index = 1; index <= 9; index++)
			{
				UIButton button = FindUIObject("Panel_TwoPlayer/Button_"+index).GetComponent<UIButton>();
				button.transform.Find("Sprite").GetComponent<UISprite>().enabled = true;
				// Buttons 1 to 3 are always open; higher ones need maxLv at least their index,
				// e.g. maxLv 5 opens buttons 1 to 5 and locks 6 to 9.
				if(index <= 3 || (index > 3 && GameManager.maxLv >= index))
				{
					button.collider.enabled = true;
					button.transform.Find("lock").GetComponent<UISprite>().enabled = false;
				}
				else
				{
					button.collider.enabled = false;
					button.transform.Find("lock").GetComponent<UISprite>().enabled = true;
				}
			}
			GameManager.mode = 1;
			GameManager.curLv = 1;
			break;
		case GameStatus.end:
			if(GameManager.use != null && GameManager.use.tutorial != null)
			{
				GameManager.use.tutorial.Reset();
				GameManager.use.tutorial.enabled = false;
			}
			HideAll("Panel_Over");
			InactiveObj(FindUIObject("Panel_Over/Sprite_End"));
			ActiveObj(FindUIObject("Panel_Over/Sprite"));
			UILabel label_result = FindUIObject("Panel_Over/Sprite/Label_Result").GetComponent<UILabel>();
			UILabel label_time = FindUIObject("Panel_Over/Sprite/WhiteBar/Label_Time").GetComponent<UILabel>();
			UILabel label_score = FindUIObject("Panel_Over/Sprite/WhiteBar/Label_Score").GetComponent<UILabel>();
			
			UISprite status_txt = FindUIObject("Panel_Over/Sprite/status_txt").GetComponent<UISprite>();
			// In campaign mode curTurn at game end decides the result: "left" is a win, "right" a
			// loss.
			if(GameManager.mode == 0)
			{
				if(GameManager.use.curTurn == "left")
				{
					ActiveObj(FindUIObject("Panel_Over/Sprite/WhiteBar"));
					status_txt.spriteName = "you_win_txt";
					label_result.text = "BATTLE WON !";
					// Elapsed time is truncated to whole seconds, e.g. 42.7 becomes 42.
					label_time.text = "TIME: " + ((int)(Time.time - GameManager.use.startTime) )+ "s";
					label_score.text = "SCORE: " + GameManager.use.score_left + "";
					
					foreach(LevelButton level in levels)
					{
						// A level's stored score is replaced only when the new score is strictly
						// higher.
						if(level.myNumber == GameManager.curLv && GameManager.use.score_left > level.myScore)
						{
							level.myScore = GameManager.use.score_left;
							PlayerPrefs.SetInt("score"+level.myNumber, level.myScore);
							break;	
						}
					}
					
					// A win advances curLv, and maxLv follows it so the next level unlocks.
					GameManager.curLv += 1;
					if(GameManager.curLv >= GameManager.maxLv)
					{
						GameManager.maxLv = GameManager.curLv;
						PlayerPrefs.SetInt("maxLv", GameManager.maxLv);
					}
				}
				else if(GameManager.use.curTurn == "right")
				{
					InactiveObj(FindUIObject("Panel_Over/Sprite/WhiteBar"));
					status_txt.spriteName = "you_lose_txt";
					label_result.text = "BATTLE LOST";
					label_time.text = string.Empty;
					label_score.text = string.Empty;
				}
			}
			else if(GameManager.mode == 1)
			{
				ActiveObj(FindUIObject("Panel_Over/Sprite/WhiteBar"));
				if(GameManager.use.curTurn == "left")
				{
					InactiveObj(FindUIObject("Panel_Over/Sprite_End"));
					label_result.text = "PLAYER 1 WINS!";
					status_txt.spriteName = "1pwin_txt";
				}
				else if(GameManager.use.curTurn == "right")
				{
					InactiveObj(FindUIObject("Panel_Over/Sprite_End"));
					label_result.text = "PLAYER 2 WINS!";
					status_txt.spriteName = "2pwin_txt";
				}
				label_time.text = "TIME: " + ((int)(Time.time - GameManager.use.startTime) )+ "s";
				label_score.text = string.Empty;
			}

			AudioStore.Play("shutdown");
			break;
		default: break;
		}
	}
	
	void HidePanels()
	{
		foreach(UIPanel panel in GameObject.FindObjectsOfType(typeof(UIPanel)))
		{
			InactiveObj(panel.gameObject);
		}	
	}
	
	/// <summary>
	/// Looks up the dictionary built in Start; an unknown name throws KeyNotFoundException.
	/// </summary>
	public UIPanel FindUIPanel(string path)
	{
		return panels[path];
	}
	
	/// <summary>
	/// Paths are relative to "UI Root/Camera/Anchor", e.g. "Panel_Over/Sprite".
	/// </summary>
	public GameObject FindUIObject(string objName)
	{
		return GameObject.Find("UI Root/Camera/Anchor").transform.Find(objName).gameObject;
	}
	
	void ActiveObj(GameObject obj)
	{
		obj.SetActive(true);
	}
	
	void InactiveObj(GameObject obj)
	{
		obj.SetActive(false);
	}

	public void ShowPanel(string path)
	{
		ShowPanel(FindUIPanel(path));
	}

	public void HidePanel(string path)
	{
		HidePanel(FindUIPanel(path));
	}

	/// <summary>
	/// Resets the local position as well so a shown panel sits at its parent's origin.
	/// </summary>
	void ShowPanel(UIPanel panel)
	{
		panel.gameObject.SetActive(true);
		panel.transform.localPosition = Vector3.zero;
	}

	void HidePanel(UIPanel panel)
	{
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Activates the panel whose name equals except and deactivates all others from the dictionary.
	/// </summary>
	void HideAll(string except="")
	{
		foreach(UIPanel panel in panels.Values)
		{
			if(panel.name == except){
				panel.gameObject.SetActive(true);
				continue;
			}
			panel.gameObject.SetActive(false);
		}
	}
	
	public int TotalScore()
	{
		// Sums the myScore of every LevelButton, giving 0 when there are none.
		if(levels == null || levels.Length == 0) return 0;
		
		int totalScore = 0;
		
		foreach(LevelButton level in levels)
		{
			totalScore += level.myScore;
		}
		
		return totalScore;
	}
	
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape during play opens the menu and freezes time; during pause it restores time
			// and closes the menu, in the reverse order. Campaign, two-player and instruction go
			// back to the start screen, end acts as Continue, and any other status quits the app.
			switch(status)
			{
				case GameStatus.play:
				ClickOnMenu();
				ClickOnPause();
				break;
				case GameStatus.campaign:
				GetOnStart();
				break;
				case GameStatus.twoplayer:
				GetOnStart();
				break;
				case GameStatus.end:
				ClickOnContinue();
				break;
				case GameStatus.pause:
				ClickOnPause();
				ClickOnMenu();
				break;
				case GameStatus.instruction:
				GetOnStart();
				break;
            default:
                Application.Quit();
                break;
			}
		}
	}
	void OnGUI()
	{
		switch(status)
		{
			case GameStatus.twoplayer:
				// Each ad area is a square whose side is a fraction of the screen height, centred
				// at a fractional point; for start on a 1280x720 screen the side is 432 and the
				// top-left corner is (320-216, 482.4-216) = (104, 266.4).
				Rect mp_ad_rect = new Rect(Screen.width * 0.25f - Screen.height * 0.25f, Screen.height * 0.6f - Screen.height * 0.25f, Screen.height * 0.5f, Screen.height * 0.5f);
				adShown = Global.drawInHouseAd (mp_ad_rect, adShown);
				break;
			case GameStatus.campaign:
				Rect ad_rect = new Rect(Screen.width * 0.19f - Screen.height * 0.225f, Screen.height * 0.525f - Screen.height * 0.225f, Screen.height * 0.45f, Screen.height * 0.45f);
				adShown = Global.drawInHouseAd (ad_rect, adShown);
				break;
			case GameStatus.end:
				ad_rect = new Rect(Screen.width * 0.25f - Screen.height * 0.3f, Screen.height * 0.5f - Screen.height * 0.3f, Screen.height * 0.6f, Screen.height * 0.6f);
				adShown = Global.drawInHouseAd (ad_rect, adShown);
				break;
			case GameStatus.pause:
				ad_rect = new Rect(Screen.width * 0.25f - Screen.height * 0.3f, Screen.height * 0.5f - Screen.height * 0.3f, Screen.height * 0.6f, Screen.height * 0.6f);
				adShown = Global.drawInHouseAd (ad_rect, adShown);
				break;
			case GameStatus.instruction:
				ad_rect = new Rect(Screen.width * 0.25f - Screen.height * 0.3f, Screen.height * 0.5f - Screen.height * 0.3f, Screen.height * 0.6f, Screen.height * 0.6f);
				adShown = Global.drawInHouseAd (ad_rect, adShown);
				break;
			case GameStatus.start:
				ad_rect = new Rect(Screen.width * 0.25f - Screen.height * 0.3f, Screen.height * 0.67f - Screen.height * 0.3f, Screen.height * 0.6f, Screen.height * 0.6f);
				adShown = Global.drawInHouseAd (ad_rect, adShown);
				break;
			default: break;
		}

	}
}
