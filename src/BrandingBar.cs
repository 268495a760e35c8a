/*
 * Keeps a single bar alive across scene loads at the bottom 50 pixels of the screen, drawing it
 * with Unity's immediate-mode GUI. Awake lets only the first instance live and makes the window 50
 * pixels taller. Start configures FOG.API from the inspector settings and passes loginUser as the
 * initialise callback. That callback may fetch the user, which onGetUser then stores back on
 * FOG.API. Start also loads the textures and builds the shop button list that OnGUI reads on every
 * call to draw the background, the scrolling gradient, the overlay, the more-games button, the
 * animated mini logo and the shop buttons.
 */
using UnityEngine;
using System;


public class BrandingBar : MonoBehaviour
{
	[SerializeField]
	private APIMode apiMode;
	private string applicationID = "YOUR_APPLICATION_ID";
	private string applicationKey = "YOUR_APPLICATION_KEY";


	[SerializeField]
	private string uniqueGameId = string.Empty;
	[SerializeField]
	private string gameName = "game-clone-x";

	[SerializeField]
	private bool debug;
	[SerializeField]
	private double debugUserID;

	[SerializeField]
	private bool showGradiantBar = true;
	private Texture _overlay;
	private Texture _miniLogo;
	private Texture _moreGamesButton;
	private int _gradiantScroll = 0;
	/// <summary>
	/// Static, so it is shared by every copy and survives scene loads; after the first Awake sets
	/// it, any later copy destroys itself.
	/// </summary>
	private static bool isCreated = false;
	private Texture2D gradientTexture;
	private Texture2D backgroundTexture;
	private GUISkin customSkin;
	private Texture miniLogo;
	/// <summary>
	/// Screen.height is read once when the field initialises, so the rectangle does not follow
	/// later resolution changes.
	/// </summary>
	private Rect miniLogoRect = new Rect(5, Screen.height-45, 64, 45);
	/// <summary>
	/// Minimum overlay width; OnGUI raises it to the screen width when the screen is wider and
	/// never lowers it.
	/// </summary>
	private int maxOverlay = 670;
	/// <summary>
	/// Together with row, this picks the sprite cell of the mini logo; counter counts OnGUI calls
	/// between row steps.
	/// </summary>
	private int column = 0;
	private int row = 13;
	private int counter = 0;
	private bool resizeScreen = true;
	private Texture _stripe;
	[SerializeField]
	private bool getUserOnLoad = true;
	[SerializeField]
	private string moreGamesURL = "http://www.games.example/tag/unity";

    #region ShopAPI params
    [SerializeField]
    private string googleMoreGames = string.Empty;
    [SerializeField]
    private string iOSMoreGames = string.Empty;
    [SerializeField]
    private string amazonMoreGames = "m";
    [SerializeField]
    private string windowsMoreGames = string.Empty;
    [SerializeField]
    private bool showIOS;
    [SerializeField]
    private bool showAndroid;
    [SerializeField]
    private bool showAmazon;
    [SerializeField]
    private bool showWindows;
    #endregion

    #region ShopIcons
    Texture androidLogo;
    Texture windowsLogo;
    Texture iosLogo;
    Texture amazonLogo;
    Texture avatar;
    #endregion

    [SerializeField]
    private ShopButton[] buttonList;
    void Start()
    {
        Debug.Log("Branding Bar: Initialising API");
        FOG.API.apiMode = this.apiMode;
		FOG.API.Initialise(applicationID, applicationKey, uniqueGameId, loginUser);
		FOG.API.setGameName(gameName);
		FOG.API.customID = debugUserID;
		FOG.API.customDebug = debug;
        loadAssets();
        loadButtons();
    }

    /// <summary>
    /// Runs when FOG.API.Initialise reports back, with success telling whether initialisation
    /// worked.
    /// </summary>
    private void loginUser(bool success)
    {
        if (success)
        {
            if (getUserOnLoad)
            {
                Debug.Log("Branding Bar: API Initialised, loading user");
                // Looks up the user by the id already held on FOG.API.user; the fetched user then
                // replaces it through onGetUser.
                FOG.API.GetUser(FOG.API.user.userId, onGetUser);
            }
            else
            {
                Debug.Log("Branding Bar: API Initialised, skipping load user");
            }
        }else
        {
            Debug.Log("Branding Bar: API Initialisation failed");
        }
    }

	public void onGetUser(FOGUser user){
		FOG.API.user = user;
	}

	void Awake()
	{
		// A copy brought in by a later scene load finds the flag already set and removes itself,
		// so only one bar exists.
		if (isCreated) {
			Destroy (gameObject);
		} else if (resizeScreen) {
			// Adds 50 pixels of window height so the bar does not cover the game area.
			Screen.SetResolution (Screen.width, Screen.height + 50, false);
		}
		isCreated = true;
		DontDestroyOnLoad(gameObject);
	}



	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so the scroll and the
	/// animation counters advance per call rather than per frame.
	/// </summary>
	void OnGUI(){
		GUI.depth = 0;

		if(!showGradiantBar)
			return;

		GUI.skin = customSkin;
		GUI.depth = 0;
		GUI.skin.textArea.normal.background = null;
		GUI.skin.textArea.active.background = null;
		GUI.skin.button.normal.background = null;
		GUI.skin.button.active.background = null;
		GUI.skin.button.hover.background = null;
		GUI.DrawTexture(new Rect(0, Screen.height -50, 7388, 50),backgroundTexture);
		GUI.DrawTexture(new Rect(_gradiantScroll, Screen.height -50, 7388, 50),gradientTexture);
		GUI.DrawTextureWithTexCoords(new Rect(0,Screen.height -50,7388,50),_stripe,new Rect(0,0,100,1));
		// The gradient slides left one pixel per call and jumps back to 0 after 7388 pixels, the
		// width it is drawn with.
		_gradiantScroll--;
		if(_gradiantScroll == -7388)
			_gradiantScroll = 0;
		if (Screen.width > maxOverlay) {
			maxOverlay = Screen.width;
		}
		GUI.DrawTexture(new Rect(0, Screen.height -50, maxOverlay, 50), _overlay,  ScaleMode.StretchToFill, true, 10.0F);
		// The rectangle runs past the right and bottom screen edges, so only part of the 260x88
		// area is visible.
		Rect buttonRect = new Rect(Screen.width - 200,Screen.height -58,260,88);
		if(GUI.Button(buttonRect,_moreGamesButton))
		{
			FOG.API.GoToExternalURL(moreGamesURL);
            Debug.Log("Branding Bar: Opening "+moreGamesURL);
		}
		// Each row stays for 9 calls while row counts down from 13. Once row is 0, counter is not
		// reset at 9, so it climbs to 200 before row returns to 12.
		counter ++;
		if(counter == 9){
			if(row > 0){
				row --;
				counter = 0;
			}
		} else if(counter >= 200){
			row = 12;
			counter = 0;
		}
		// The sheet is split into 13 rows of height 0.076923, so row 12 samples from v 0.923;
		// column selects a half of the width.
		GUI.DrawTextureWithTexCoords(miniLogoRect,miniLogo, new Rect(0.5f*column, 0.076923f*row, 0.45f, 0.076923f),true);

		Event e = Event.current;
		// The logo is not a GUI button, so clicks are caught from the raw MouseDown event.
		if(e.type == EventType.MouseDown){
			if(miniLogoRect.Contains(e.mousePosition)){
				FOG.API.GoToFog();
			}
		}

        #region ShopButton Drawing
        // Only visible buttons advance scounter, so they pack left at 60-pixel steps from x=200;
        // with only Amazon and Windows shown, they sit at 200 and 260.
        int scounter = 0;

        for(int i = 0; i <buttonList.Length; i++){
            if(buttonList[i].showButton){
                Rect sbuttonRect = new Rect(200 + 60*scounter, Screen.height - 63, 100, 75);

                if(GUI.Button(sbuttonRect, buttonList[i].buttonTex)) {

                    FOG.API.GoToExternalURL(buttonList[i].buttonURL);
                }

                scounter++;
            }
        }
        // The avatar image is drawn whenever at least one store flag is set.
        if(showIOS || showAmazon || showAndroid || showWindows)
            GUI.DrawTexture(new Rect(70, Screen.height - 50, 150, 50), avatar);
        #endregion
	}

    private void loadAssets()
    {
        _stripe = (Texture)Resources.Load("GradStripe");
        _moreGamesButton = (Texture)Resources.Load("moreGames");
        _overlay = (Texture)Resources.Load("overlay");
        _miniLogo = (Texture)Resources.Load("miniLogo_Sprite");
        customSkin = (GUISkin)Resources.Load("GradientStyle");
        miniLogo = (Texture)Resources.Load("miniLogo_Sprite");
        // This 10x1 strip uses bilinear filtering and clamping so its colours blend smoothly when
        // stretched across the bar.
        gradientTexture = new Texture2D(10,1);
        gradientTexture.SetPixel(1,1, new Color(152/255f,0,0));
        gradientTexture.SetPixel(2,1, new Color(255/255f,153/255f,0));
        gradientTexture.SetPixel(3,1, new Color(255/255f,204/255f,0));
        gradientTexture.SetPixel(4,1, new Color(153/255f,204/255f,0));
        gradientTexture.SetPixel(5,1, new Color(0,153/255f,255/255f));
        gradientTexture.SetPixel(6,1, new Color(0,0,204/255f));
        gradientTexture.SetPixel(7,1, new Color(102/255f,0,153/255f));
        gradientTexture.SetPixel(8,1, new Color(152/255f,0,0));
        gradientTexture.SetPixel(9,1, new Color(152/255f,0,0));
        gradientTexture.SetPixel(10,1, new Color(152/255f,0,0));
        gradientTexture.filterMode = FilterMode.Bilinear;
        gradientTexture.wrapMode = TextureWrapMode.Clamp;
        gradientTexture.Apply();
        backgroundTexture = new Texture2D(1,1);
        backgroundTexture.SetPixel(1,1, new Color(152/255f,0,0));
        backgroundTexture.wrapMode = TextureWrapMode.Clamp;
        backgroundTexture.Apply();
    }

    private void loadButtons()
    {
        #region ShopIcons
        androidLogo = (Texture)Resources.Load("Playstore_ico");
        windowsLogo = (Texture)Resources.Load("Winstore_ico");
        iosLogo = (Texture)Resources.Load("Appstore_ico");
        amazonLogo = (Texture)Resources.Load("Amazon_ico");
        avatar = (Texture)Resources.Load("Getit_ico");

        // Replaces any array assigned in the inspector. This order sets which buttons are drawn
        // first, from the left.
        buttonList = new ShopButton[4];
        buttonList[0] = new ShopButton(androidLogo,googleMoreGames,showAndroid);
        buttonList[1] = new ShopButton(iosLogo,iOSMoreGames,showIOS);
        buttonList[2] = new ShopButton(amazonLogo,amazonMoreGames,showAmazon);
        buttonList[3] = new ShopButton(windowsLogo,windowsMoreGames,showWindows);
        #endregion
    }
}
