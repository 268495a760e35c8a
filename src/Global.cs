/*
 * Acts as a persistent singleton that sets up analytics, ad callbacks and periodic screenshots,
 * then serves static helpers that reach shared state through myInstance. Start keeps the first
 * instance, computes the shared aspect factor used by borderLabel, configures Analytics from the
 * store-specific fields and subscribes the static ad handlers. Interstitials run in this order:
 * LoadInterstitial requests one, OnInterstitialReceived sets hasInterstitial, ShowInterstitial
 * consumes it, the present callback freezes time and the dismiss callback restores it and fires
 * OnAdExit. Event reports outside analyticsReawake go through Analytics.gua only after a null
 * check and are tagged with the Game name and level.
 */
using UnityEngine;
using MG.Events;
using MG.Enums;
using MG.Utils;
using System.Reflection;
using System;

public class Global : MonoBehaviour {
	private void Start ( ) {
		// A second Global that finds myInstance already set destroys both the component and its
		// GameObject, then returns, so the setup and subscriptions below happen for one instance
		// only.
		if ( myInstance ) {
			DestroyImmediate ( this );
			DestroyImmediate ( gameObject );
			return;
		}

		myInstance = this;
		DontDestroyOnLoad ( gameObject );

		// Scale factor against the originalWidth by originalHeight design size (1024x640 by
		// default), taking the larger ratio; e.g. a 2048x1080 screen gives max(2.0, 1.6875) = 2.0.
		// The field is static, so borderLabel reads it from any caller.
		aspect = Mathf.Max (
				( float ) Screen.width  / ( float ) originalWidth,
				( float ) Screen.height / ( float ) originalHeight
				);

		// Analytics failures are printed rather than thrown, so the ad handler subscriptions below
		// still run.
		try {
			setAnalytics();
		} catch ( Exception e ) {
			print ( "Analytix error!!!: " + e );
		}

		// The handlers are static and read myInstance, which has already been set above before
		// they are subscribed.
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnReceiveAdInterstitial += OnInterstitialReceived;
		MoreGamers.OnBannerReceived += OnInHouseReceived;

		// Starts the screenshot interval from now, so the first capture comes once
		// screenshotsEvery seconds of game time have passed after Start.
		screenshotTimer = Time.time;
	}

	public int originalWidth = 1024;
	public int originalHeight = 640;
	public const int MAX_SLOTS = 8;

	public static float aspect = 1.0f;
	
	/// <summary>
	/// When not empty, it is prefixed as "(Game) " to the event categories sent by the ad,
	/// more-games and player handlers.
	/// </summary>
	public string Game = string.Empty;

	public string AppleAdmob = string.Empty;

	public string AppleAnalyticsID = string.Empty;
	public string AppleAnalyticsApp = string.Empty;
	public string AppleVersion = "1.0";

	public string GooglePlayAdmob = string.Empty;

	public string GooglePlayAnalyticsID = string.Empty;
	public string GooglePlayAnalyticsApp = string.Empty;
	public string AndroidVersion = "1.0";

	public string AmazonAdmob = string.Empty;

	public string AmazonAnalyticsID = string.Empty;
	public string AmazonAnalyticsApp = string.Empty;
	public string AmazonVersion = "1.0";

	public string WindowsAdmob = string.Empty;

	public string WindowsAnalyticsID = string.Empty;
	public string WindowsAnalyticsApp = string.Empty;
	public string WindowsVersion = "1.0";
	
	public static string APPSTORE_GOOGLE = "https://play.google.com/store/apps/developer?id=ExampleStudio";
	public static string APPSTORE_ITUNES = "http://appstore.com/examplestudio";
	public static string APPSTORE_AMAZON = "amzn://apps/android?s=ExampleStudio";
	public static string APPSTORE_WINDOWS = "http://www.windowsphone.com/en-GB/store/publishers?publisherId=ExampleStudio";

	/// <summary>
	/// Picks the Amazon ad ID, analytics settings and store link over the Google Play ones in this
	/// class; it is a set field, separate from the device-model test in platform().
	/// </summary>
	public bool isAmazon;
	public Texture2D defaultAd;
	public Texture2D webAd;
	/// <summary>
	/// Frame drawn over in-house and default ads; adBorderThickness is in source-texture pixels and
	/// is scaled by drawn width over texture width.
	/// </summary>
	public Texture2D adBorder;
	public int adBorderThickness = 15;
	public static Global myInstance;
	
	protected Analytics myAnalytics;
	/// <summary>
	/// Level reported with events; when it is negative, the index of the loaded scene is sent
	/// instead.
	/// </summary>
	public static int level = -1;
	
	/// <summary>
	/// A device model containing "Amazon" takes precedence over the runtime platform; both editors
	/// report "development" and any other runtime throws.
	/// </summary>
	public static string platform() {
		///<summary>returns the platform the game is running on</summary>
		if ( SystemInfo.deviceModel.Contains ( "Amazon" ) ) {
			return "amazon";
		}
		
		switch ( Application.platform ) {
		case RuntimePlatform.Android:
			return "android";
		case RuntimePlatform.IPhonePlayer:
			return "ios";
		case RuntimePlatform.BB10Player:
			return "blackberry";
		case RuntimePlatform.WP8Player:
			return "windows";
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			return "development";
		default:
			throw new UnityException ( "MoreGamers: Platform Not Supported" );
		}
	}

	/// <summary>
	/// An empty result makes LoadInterstitial skip the ad network entirely.
	/// </summary>
	public string AdmobID() {
		if ( isAmazon ) {
			return AmazonAdmob;
		}

		return GooglePlayAdmob;
	}

	public void setAnalytics() {
		// Needs an Analytics component on this GameObject; without one, or with an empty tracking
		// ID or app name, no analytics client is created here.
		myAnalytics = gameObject.GetComponent<Analytics>();
		if ( !myAnalytics ) {
			return;
		}

		if ( isAmazon ) {
			myAnalytics.trackingID = AmazonAnalyticsID;
			myAnalytics.appName = AmazonAnalyticsApp;
			myAnalytics.appVersion = AmazonVersion;
		} else {
			myAnalytics.trackingID = GooglePlayAnalyticsID;
			myAnalytics.appName = GooglePlayAnalyticsApp;
			myAnalytics.appVersion = AndroidVersion;
		}

		if ( myAnalytics.trackingID == string.Empty || myAnalytics.appName == string.Empty ) {
			return;
		}

		analyticsReawake();
	}

	private float screenshotTimer;
	public bool takesScreenshots = false;
	public float screenshotsEvery = 10.0f;

	private void Update() {
		if ( !takesScreenshots ) {
			return;
		}

		// Time.time is scaled time, so it does not advance while timeScale is zero and no capture
		// happens during an interstitial.
		if ( Time.time - screenshotTimer > screenshotsEvery ) {
			screenshotTimer = Time.time;
			StartCoroutine( ScreenshotManager.Save ( "Screenshot", "MyScreenshots", false ) );
		}
	}

	/// <summary>
	/// Scales the font size and offset by aspect, e.g. fontSize 20 and thickness 2 at aspect 1.5
	/// become 30 and 3. The style is changed in place and restored at the end, so a shared style
	/// such as GUI.skin.label keeps its own values afterwards.
	/// </summary>
	public static void borderLabel ( Rect labelRect, string label, Color borderColour, uint borderThickness = 2, GUIStyle style = null ) {
		///<summary>draws text with a border - simply a text of a different colour drawn +-border in x, -+border in y</summary>
		if ( style == null ) {
			style = GUI.skin.label;
		}

		Color originalColour = style.normal.textColor;
		style.normal.textColor = borderColour;
		int originalSize = style.fontSize;
		style.fontSize = Mathf.CeilToInt ( style.fontSize * aspect );

		int border = Mathf.CeilToInt ( borderThickness * aspect );

		// Four copies in the border colour, each with one edge of the rect moved by border pixels,
		// are drawn first so the real text lands on top of them.
		Rect borderRect = new Rect ( labelRect );
		borderRect.xMin += border;
		GUI.Label ( borderRect, label, style );
		borderRect = new Rect ( labelRect );
		borderRect.xMin -= border;
		GUI.Label ( borderRect, label, style );
		borderRect = new Rect ( labelRect );
		borderRect.yMin += border;
		GUI.Label ( borderRect, label, style );
		borderRect = new Rect ( labelRect );
		borderRect.yMin -= border;
		GUI.Label ( borderRect, label, style );

		// The colour is restored before the last draw so the centre copy uses the style's own
		// colour, while the scaled size stays for this draw and is restored only afterwards.
		style.normal.textColor = originalColour;
		GUI.Label ( labelRect, label, style );

		style.fontSize = originalSize;
	}

	/// <summary>
	/// Requires myInstance to be set; logs a click event with the store link as label, then opens
	/// that link.
	/// </summary>
	public static void moreGames() {
		///<summary>more direct call to available games</summary>
		string link = string.Empty;
		if ( myInstance.isAmazon ) {
			link = Global.APPSTORE_AMAZON;
		} else {
			link = Global.APPSTORE_GOOGLE;
		}

		if ( link == null || link == string.Empty ) {
			return;
		}

		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "MoreGames", "Clicked", link, level < 0 ? Application.loadedLevel : level );
		}
		Application.OpenURL ( link );
	}

	/// <summary>
	/// Fallback ad where the whole rect is an invisible button leading to moreGames. The border is
	/// drawn after the ad and grown on every side by the scaled thickness; e.g. thickness 15 with a
	/// 600-pixel texture drawn 300 wide gives int(7.5) = 7 pixels.
	/// </summary>
	private static void drawDefaultAd ( Rect r ) {
		GUI.DrawTexture ( r, myInstance.defaultAd );

		if ( GUI.Button ( r, string.Empty, GUIStyle.none ) ) {
			moreGames();
		}

		if ( myInstance.adBorder ) {
			float ratio = r.width / myInstance.defaultAd.width;
			int border = ( int ) ( myInstance.adBorderThickness * ratio );

			Rect rr = new Rect ( r.xMin - border, r.yMin - border, r.width + 2 * border, r.height + 2 * border );
			GUI.DrawTexture ( rr, myInstance.adBorder );
		}
	}

	/// <summary>
	/// Set by the ad callbacks and consumed by ShowInterstitial and drawInHouseAd; being static,
	/// they outlive scene changes.
	/// </summary>
	public static bool hasInterstitial = false;
	public static bool hasInHouseAd = false;
	protected static EventBannerArgs adInfo = null;

	/// <summary>
	/// GUI calls require this to run inside OnGUI. The caller keeps the returned flag and passes it
	/// back each frame, so AdShown is sent once per showing rather than on every repaint. With no
	/// received banner or an empty click URL it draws the default ad and returns the flag
	/// unchanged.
	/// </summary>
	public static bool drawInHouseAd ( Rect r, bool hasBeenShownBefore ) {
		if ( !hasInHouseAd || adInfo == null || adInfo.ClickURL == string.Empty ) {
			drawDefaultAd ( r );
			return hasBeenShownBefore;
		}

		GUI.DrawTexture ( r, adInfo.Image );

		if ( myInstance.adBorder ) {
			float ratio = r.width / adInfo.Image.width;
			int border = ( int ) ( myInstance.adBorderThickness * ratio );

			Rect rr = new Rect ( r.xMin - border, r.yMin - border, r.width + 2 * border, r.height + 2 * border );
			GUI.DrawTexture ( rr, myInstance.adBorder );
		}

		if ( !hasBeenShownBefore ) {
			if ( Analytics.gua != null ) {
				Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "InternalAds", "AdShown", adInfo.ClickURL, level < 0 ? Application.loadedLevel : level );
			}
			hasBeenShownBefore = true;
		}

		// The button covers r, so a click anywhere on the banner logs AdClicked and opens its
		// click URL.
		if ( GUI.Button ( r, string.Empty, GUIStyle.none ) ) {
			if ( Analytics.gua != null ) {
				Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "InternalAds", "AdClicked", adInfo.ClickURL, level < 0 ? Application.loadedLevel : level );
			}
			Application.OpenURL ( adInfo.ClickURL );
		}

		return hasBeenShownBefore;
	}

	/// <summary>
	/// Runs when an interstitial is dismissed, or immediately from ShowInterstitial when none is
	/// loaded, so callers resume from one place.
	/// </summary>
	public delegate void AdExit();
	public AdExit OnAdExit;

	/// <summary>
	/// Slot 1 requests the Medium banner; any other value requests Jumbo.
	/// </summary>
	public static void LoadInHouse( int slot = 1 ) {
		///<summary>slot is used to tell In House Ad Manager the correct asset to load, 1 is 300x250, 2 is 728x90</summary>
		Singleton<MoreGamers>.Instance.banner ( slot == 1 ? BannerSize.Medium : BannerSize.Jumbo );
	}

	/// <summary>
	/// Requests the in-house banner first, then, if the store has an ad ID, initialises the ad
	/// agent and loads an interstitial; any exception is swallowed and never reaches the caller.
	/// </summary>
	public static void LoadInterstitial( int slot = 1 ) {
		///<summary>slot is used to tell In House Ad Manager the correct asset to load, 1 is 300x250, 2 is 728x90</summary>
		try {
			LoadInHouse (slot);

			if ( myInstance.AdmobID() == string.Empty ) {
				return;
			}

			AdmobAd.Instance().Init (myInstance.AdmobID());
			AdmobAd.Instance().LoadInterstitialAd(true);
		} catch {

		}
	}

	public static void ShowInterstitial () {
		///<summary>fires off an Admob interstitial ad</summary>
		if ( hasInterstitial ) {
			AdmobAd.Instance().ShowInterstitialAd();
			// Clearing the flag means a second call falls through to OnAdExit until another
			// interstitial is received.
			hasInterstitial = false;
			return;
		}

		if ( myInstance.OnAdExit != null ) {
			myInstance.OnAdExit();
		}
	}

	/// <summary>
	/// Realtime stamp of when an interstitial appeared; realtime keeps counting while timeScale is
	/// zero, so the dismiss event can report how long the ad stayed up.
	/// </summary>
	private float adTime;

	public static void OnPresentInterstitial () {
		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "ExternalAds", "AdShown", Time.time.ToString ( "F2" ), level < 0 ? Application.loadedLevel : level );
		}
		myInstance.adTime		= Time.realtimeSinceStartup;
		// Freezes scaled time while the ad covers the game; the dismiss callback sets it back to
		// 1.
		Time.timeScale			= 0.0f;
	}

	public static void OnDismissScreenInterstitial () {
		if ( Analytics.gua != null ) {
			// The label is the display time, e.g. shown at 12.3 and dismissed at 17.8 seconds
			// gives "5.50".
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "ExternalAds", "AdDismissed", ( Time.realtimeSinceStartup - myInstance.adTime ).ToString ( "F2" ), level < 0 ? Application.loadedLevel : level );
		}
		Time.timeScale = 1.0f;

		///<summary>Callback for showing interstitials</summary>
		if ( myInstance.OnAdExit != null ) {
			myInstance.OnAdExit();
		}
	}

	public static void OnLeaveApplicationInterstitial() {
		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "ExternalAds", "AdClicked", null, level < 0 ? Application.loadedLevel : level );
		}
	}

	public static void OnPlayerFailed ( Vector3 where ) {
		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "Player", "Failed", where.ToString(), level < 0 ? Application.loadedLevel : level );
		}
	}

	/// <summary>
	/// Quit and pause events send the scene name as label and -1 as value, not the level.
	/// </summary>
	public void OnApplicationQuit() {
		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "Player", "QuitsApp", Application.loadedLevelName, -1 );
		}
	}

	public void OnApplicationPause( bool paused ) {
		// Only the move into pause is reported; resuming returns here.
		if ( !paused ) {
			return;
		}

		if ( Analytics.gua != null ) {
			Analytics.gua.sendEventHit ( ( myInstance.Game != string.Empty ? "(" + myInstance.Game + ") " : string.Empty ) + "Player", "PausesApp", Application.loadedLevelName, -1 );
		}
	}

	/// <summary>
	/// Keeps the latest banner; drawInHouseAd reads its Image and ClickURL from then on.
	/// </summary>
	public static void OnInHouseReceived ( object sender, EventBannerArgs args ) {
		print ( "Global says In House Received" );
		hasInHouseAd = true;
		adInfo = args;
	}

	public static void OnInterstitialReceived () {
		hasInterstitial = true;
	}
	
	/// <summary>
	/// Builds the analytics client here: it reuses or creates a stored client ID, assigns the new
	/// client to the library's private static instance field by reflection, initialises it, applies
	/// a stored opt-out, then sends a screen view and a one-time batch of device details.
	/// </summary>
	protected void analyticsReawake() {
		string clientID = string.Empty;
		
		if ( PlayerPrefs.HasKey ( "GoogleUniversalAnalytics_clientID" ) ) {
			clientID = PlayerPrefs.GetString ( "GoogleUniversalAnalytics_clientID" );
		}

		// A missing ID, or one shorter than 8 characters, is replaced. The new ID is 24 hex
		// characters: Unix seconds, a random number and a hash of device strings, each formatted
		// as 8 digits; e.g. 1,000,000 seconds gives "000F4240" as the first part.
		if ( clientID.Length < 8 || !PlayerPrefs.HasKey ( "GoogleUniversalAnalytics_clientID" ) ) {
			int hash = SystemInfo.graphicsDeviceName.GetHashCode() ^ SystemInfo.graphicsDeviceVersion.GetHashCode() ^ SystemInfo.operatingSystem.GetHashCode() ^ SystemInfo.processorType.GetHashCode();
			clientID = ( ( int ) ( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds ).ToString ( "X8" ) + UnityEngine.Random.Range ( 0, Int32.MaxValue ).ToString ( "x8" ) + hash.ToString ( "X8" );
			PlayerPrefs.SetString ( "GoogleUniversalAnalytics_clientID", clientID );
			PlayerPrefs.Save ();
		}
		
		string offlineCachePath = string.Empty;
		string useOfflineCachingWithFileName = "GUA-offline-queue.dat";
		// The cache file is placed under persistentDataPath only when the component enables
		// offline caching; otherwise an empty path is passed.
		if ( myAnalytics.useOfflineCache && useOfflineCachingWithFileName != null && useOfflineCachingWithFileName.Length > 0 ) {
			offlineCachePath = Application.persistentDataPath + '/' + useOfflineCachingWithFileName;
		}
		
		Analytics.gua = new GoogleUniversalAnalytics();
		
		FieldInfo instanceInfo = typeof ( GoogleUniversalAnalytics ).GetField ( "instance", BindingFlags.Static | BindingFlags.NonPublic );
		instanceInfo.SetValue ( null, Analytics.gua );
		
		try {
			// Errors here are printed, and the code carries on with the client already assigned
			// above.
			Analytics.gua.initialize ( myAnalytics, myAnalytics.trackingID, clientID, myAnalytics.appName, myAnalytics.appVersion, myAnalytics.useHTTPS, offlineCachePath );
		} catch ( Exception e ) {
			print ( "Analytix initialization error: " + e );
		}

		if ( PlayerPrefs.HasKey ( "GoogleUniversalAnalytics_optOut" ) ) {
			// A stored nonzero value disables sending; with no key, the client's own setting is
			// kept.
			Analytics.gua.analyticsDisabled = PlayerPrefs.GetInt ( "GoogleUniversalAnalytics_optOut", 0 ) != 0;
		}
		
		if ( !Analytics.gua.analyticsDisabled ) {
			// send screenview hit
			Analytics.gua.beginHit ( GoogleUniversalAnalytics.HitType.Screenview );
			Analytics.gua.addScreenResolution ( Screen.currentResolution.width, Screen.currentResolution.height );
			Analytics.gua.addScreenColors ( Handheld.use32BitDisplayBuffer ? 32 : 16 );
			
			Analytics.gua.addScreenName ( myAnalytics.newLevelAnalyticsEventPrefix + Application.loadedLevelName );
			Analytics.gua.sendHit();
			
			// don't send system info if disabled or if no internet and no offline cache
			if ( myAnalytics.useOfflineCache ||	Analytics.gua.internetReachable ) {
				// The marker key makes this batch go out only once until PlayerPrefs are cleared.
				if ( !PlayerPrefs.HasKey ( "GoogleUniversalAnalytics_SystemInfo_since_v001" ) ) {
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "ScreenDPI", ( ( int ) Screen.dpi ).ToString(), ( int ) Screen.dpi );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "ScreenResolution", "" + Screen.currentResolution.width + "x" + Screen.currentResolution.height, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "ViewportSize", "" + Screen.width + "x" + Screen.height, -1 );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "operatingSystem", SystemInfo.operatingSystem, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "processorType", SystemInfo.processorType, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "processorCount", SystemInfo.processorCount.ToString(), SystemInfo.processorCount );
					
					// low values for system memory size
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "systemMemorySize", ( 128 * ( SystemInfo.systemMemorySize / 128 ) ).ToString(), SystemInfo.systemMemorySize );
					
					// Memory sizes are rounded down to steps, 128 MB for system memory above and
					// 16 MB here; e.g. 1000 becomes 992, while the exact figure goes as the event
					// value.
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsMemorySize", ( 16 * ( SystemInfo.graphicsMemorySize / 16 ) ).ToString(), SystemInfo.graphicsMemorySize );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsDeviceName", SystemInfo.graphicsDeviceName, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString(), SystemInfo.graphicsDeviceID );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString(), SystemInfo.graphicsDeviceVendorID );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString(), SystemInfo.graphicsShaderLevel );
					
					// aggregate values
					int aggr = 5000;
					// Each lower threshold narrows the rounding step, so the checks must stay in
					// descending order; e.g. a fill rate of 12345 ends at step 2000 and is
					// reported as 12000, and 3500 ends at 500 and stays 3500.
					if ( SystemInfo.graphicsPixelFillrate < 40000 ) {
						aggr = 2000;
					}
					
					if ( SystemInfo.graphicsPixelFillrate < 10000 ) {
						aggr = 1000;
					}
					if ( SystemInfo.graphicsPixelFillrate < 4000 ) {
						aggr = 500;
					}
					if ( SystemInfo.graphicsPixelFillrate < 1300 ) {
						aggr = 100;
					}
					if ( SystemInfo.graphicsPixelFillrate < 200 ) {
						aggr = 20;
					}
					if ( SystemInfo.graphicsPixelFillrate < 100 ) {
						aggr = 10;
					}
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "graphicsPixelFillrate", ( aggr * ( SystemInfo.graphicsPixelFillrate / aggr ) ).ToString(), SystemInfo.graphicsPixelFillrate );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "deviceType", SystemInfo.deviceType.ToString(), -1 );
					// Rounded down to multiples of 512, e.g. 4000 is reported as 3584.
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "maxTextureSize", ( 512 * ( SystemInfo.maxTextureSize / 512 ) ).ToString(), SystemInfo.maxTextureSize );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supports3DTextures", SystemInfo.supports3DTextures ? "yes" : "no", SystemInfo.supports3DTextures ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsComputeShaders", SystemInfo.supportsComputeShaders ? "yes" : "no", SystemInfo.supportsComputeShaders ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsInstancing", SystemInfo.supportsInstancing ? "yes" : "no", SystemInfo.supportsInstancing ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "npotSupport", SystemInfo.npotSupport.ToString(), -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsShadows", SystemInfo.supportsShadows ? "yes" : "no", SystemInfo.supportsShadows ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsRenderTextures", SystemInfo.supportsRenderTextures ? "yes" : "no", SystemInfo.supportsRenderTextures ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString(), SystemInfo.supportedRenderTargetCount );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "deviceModel", SystemInfo.deviceModel, -1 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsAccelerometer", SystemInfo.supportsAccelerometer ? "yes" : "no", SystemInfo.supportsAccelerometer ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsGyroscope", SystemInfo.supportsGyroscope ? "yes" : "no", SystemInfo.supportsGyroscope ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsLocationService", SystemInfo.supportsLocationService ? "yes" : "no", SystemInfo.supportsLocationService ? 1 : 0 );
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsVibration", SystemInfo.supportsVibration ? "yes" : "no", SystemInfo.supportsVibration ? 1 : 0 );
					
					Analytics.gua.sendEventHit ( "SystemInfo_since_v001", "supportsImageEffects", SystemInfo.supportsImageEffects ? "yes" : "no", SystemInfo.supportsImageEffects ? 1 : 0 );
					
					// The marker is written last, so if the batch stops partway the key is absent
					// and the whole batch is sent again on the next run.
					PlayerPrefs.SetInt ( "GoogleUniversalAnalytics_SystemInfo_since_v001", ( int ) ( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds );
					PlayerPrefs.Save ();
				}
			}
		}
	}
	
	/// <summary>
	/// Hands back the given reference itself, mapping a missing or destroyed texture to null; no
	/// pixel data is copied.
	/// </summary>
	public static Texture2D clone ( Texture2D tex ) {
		if ( !tex )  {
			return null;
		}

		return tex;
	}

	public enum Where{
		Left,
		Right
	}
	
	/// <summary>
	/// Slides what horizontally so that the renderer bounds of basedOn, or of what when basedOn is
	/// null, meet the left or right screen edge seen by the main camera; y and z are kept. Nothing
	/// moves when that object has no renderer. E.g. bounds min.x at -3 with the left edge at -5
	/// shifts it by -2.
	/// </summary>
	public static void moveToEdge ( GameObject what, Where edge, GameObject basedOn ) {
		if ( basedOn == null ) {
			basedOn = what;
		}

		if ( !basedOn.renderer ) {
			return;
		}
		
		Bounds whatBounds = basedOn.renderer.bounds;
		
		switch ( edge ) {
		case Where.Left:
			what.transform.position = new Vector3 ( what.transform.position.x + ( Camera.main.ScreenToWorldPoint ( Vector3.zero ).x - whatBounds.min.x ), what.transform.position.y, what.transform.position.z );
			break;
		case Where.Right:
			what.transform.position = new Vector3 ( what.transform.position.x + ( Camera.main.ScreenToWorldPoint ( new Vector3 ( Screen.width, 0f, 0f ) ).x - whatBounds.max.x ), what.transform.position.y, what.transform.position.z );
			break;
		}
	}
}
