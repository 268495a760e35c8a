/*
 * Tests the battle scene's surroundings: the tutorial, the house and banner ads, the interstitial,
 * analytics, screenshots, edge placement and the branding bar. Each test drives the scene with
 * shell commands and checks the screen text and printed output. Tests that change environment
 * variables, static fields or event handlers undo them in finally blocks, so later tests start
 * from the same state. Analytics, device and screenshot tests run whole launches in a fresh data
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Tutorial, ads, analytics, screenshots, Global's helpers, the branding bar and MoreGamers.</summary>
	public class AroundTests : SceneTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a freshly loaded
		/// battle scene 0.2 seconds in.
		/// </summary>
		public AroundTests()
		{
			// Cleared before loading, because several tests turn it on while a banner loads.
			Global.hasInHouseAd = false;
			Scenes.Load("battle");
			Run("wait 0.2");
			// Discards the output of loading, so each test's own Printed() holds only what it
			// caused.
			Printed();
		}

		/// <summary>
		/// Split pieces minus one is the number of non-overlapping occurrences: "a-b-a" split on
		/// "a" gives 3 pieces, so 2.
		/// </summary>
		static int Count(string text, string part) { return text.Split(part).Length - 1; }

		[Fact]
		public void TutorialShowsItsLinesInTurnAfterTheDelayButNotWhilePaused()
		{
			Run("send \"UI Root\" ClickOnNew", "wait 0.5");
			Assert.DoesNotContain("Drag the slider", Shown());
			Run("wait 1");
			Assert.Equal(5, Count(Shown(), "gui label \"Drag the slider"));
			Run("wait 5");
			Assert.DoesNotContain("gui label", Shown());
			Run("wait 1");
			Assert.Contains("gui label \"Pick a snowball", Shown());
			// With time scale 0 the tutorial line must no longer be drawn, even though frames
			// still step.
			Time.timeScale = 0f;
			Run("wait 0.1");
			Assert.DoesNotContain("gui label", Shown());
		}

		[Fact]
		public void HouseAdIsTheDefaultUntilABannerIsReceivedWhoseClickOpensIt()
		{
			Assert.Contains("gui texture default_ad", Shown());
			Run("click 200 400");
			string printed = Printed();
			Assert.Contains("MoreGames&ea=Clicked", printed);
			Assert.Contains("OpenURL: https://play.google.com/", printed);
			// Set before reloading, so the new scene gets a banner URL at load time.
			Environment.SetEnvironmentVariable("MOREGAMERS_CLICK_URL", "http://ads.example/banner");
			try
			{
				Scenes.Load("battle");
				Run("wait 0.2");
				Assert.Contains("gui texture banner standardBanner", Shown());
				Run("send \"UI Root\" GetOnInstruction", "wait 0.2", "click 200 300");
				printed = Printed();
				Assert.Contains("gui texture banner Medium", Shown());
				// Once on each screen: the start screen and the instructions.
				Assert.Equal(2, Count(printed, "ea=AdShown"));
				Assert.Contains("ea=AdClicked", printed);
				Assert.Contains("OpenURL: http://ads.example/banner", printed);
				Assert.Contains("Banner received: http://ads.example/banner", printed);
			}
			finally
			{
				Environment.SetEnvironmentVariable("MOREGAMERS_CLICK_URL", null);
				Global.hasInHouseAd = false;
			}
			// After the variable is cleared, going back to the start screen must report a failed
			// banner.
			Run("send \"UI Root\" GetOnStart");
			Assert.Contains("Banner failed to load", Printed());
		}

		[Fact]
		public void WithoutAnalyticsTheAdsStillOpen()
		{
			// The tracker is kept and put back in finally, so later tests still have analytics.
			GoogleUniversalAnalytics tracker = Analytics.gua;
			Analytics.gua = null;
			Environment.SetEnvironmentVariable("MOREGAMERS_CLICK_URL", "http://ads.example/banner");
			try
			{
				Run("click 200 400");
				Assert.Contains("OpenURL: https://play.google.com/", Printed());
				Scenes.Load("battle");
				Run("wait 0.2", "click 200 400");
				Assert.Contains("OpenURL: http://ads.example/banner", Printed());
			}
			finally
			{
				Analytics.gua = tracker;
				Environment.SetEnvironmentVariable("MOREGAMERS_CLICK_URL", null);
				Global.hasInHouseAd = false;
			}
		}

		[Fact]
		public void InterstitialFreezesTimeWhileShownATapLeavesTheAppThenItResumesAndExits()
		{
			// -1 marks "handler never ran", which a captured scale of 0 can't be confused with.
			float scaleShown = -1f;
			Action shown = () => scaleShown = Time.timeScale;
			AdmobAdAgent.OnPresentScreenInterstitial += shown;
			Environment.SetEnvironmentVariable("ADMOB_INTERSTITIAL_TAPPED", "1");
			try { Run("send \"UI Root\" ClickOnNew"); }
			finally
			{
				// The event is static, so the handler is removed or it would outlive this test.
				AdmobAdAgent.OnPresentScreenInterstitial -= shown;
				Environment.SetEnvironmentVariable("ADMOB_INTERSTITIAL_TAPPED", null);
			}
			Assert.Equal(0f, scaleShown);
			Assert.Equal(1f, Time.timeScale);
			string printed = Printed();
			Assert.Contains("ExternalAds&ea=AdClicked", printed);
			Assert.Contains("ea=AdDismissed", printed);
			// The exit went on to level 1.
			Assert.Equal(GameStatus.play, MenuTransition.status);
		}

		[Fact]
		public void AnalyticsKeepsItsClientIdSendsSystemInfoOnceAndHonoursOptOut()
		{
			// A fresh data folder means no saved client id. The next launch in the same folder
			// must reuse the 24-character id and send no SystemInfo.
			NewDataFolder();
			string printed = Launch("battle", "background");
			string id = Regex.Match(printed, "cid=(\\w+)&").Groups[1].Value;
			Assert.Equal(24, id.Length);
			Assert.Contains("SystemInfo", printed);
			Assert.Contains("ea=PausesApp", printed);
			Assert.Contains("ea=QuitsApp", printed);
			printed = Launch("battle", string.Empty);
			Assert.Contains("t=screenview", printed);
			Assert.Contains("cid=" + id + "&", printed);
			Assert.DoesNotContain("SystemInfo", printed);
			// A new install whose player opted out.
			NewDataFolder();
			// The opt-out is stored before launching, so the new install never sends a hit.
			PlayerPrefs.SetInt("GoogleUniversalAnalytics_optOut", 1);
			printed = Launch("battle", "send \"UI Root\" ClickOnMore");
			Assert.Contains("OpenURL: ", printed);
			Assert.DoesNotContain("Analytics hit", printed);
		}

		[Fact]
		public void AmazonDeviceOpensTheAmazonStoreAndUsesTheAmazonIds()
		{
			// Without the device model variable, the platform is "android".
			Assert.Equal("android", Global.platform());
			string printed = Launch("battle", "send \"UI Root\" ClickOnMore", "UNITY_DEVICE_MODEL", "Amazon KFTT");
			Assert.Contains("OpenURL: amzn://apps/android?s=ExampleStudio", printed);
			Assert.Contains("tid=UA-00000000-2&", printed);
			Assert.DoesNotContain("tid=UA-00000000-1&", printed);
		}

		[Fact]
		public void ScreenshotsAreSavedEveryFewSecondsWhenOn()
		{
			// 2.6 seconds at one shot a second allows 2 or 3 files. Each screenshot holds the
			// screen text, so the title label shows up in it.
			Launch("battle", "wait 2.6", "SCREENSHOTS_EVERY", "1");
			string[] shots = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "MyScreenshots"));
			Assert.InRange(shots.Length, 2, 3);
			Assert.Contains("Panel_Start/Label_Title", File.ReadAllText(shots[0]));
		}

		[Fact]
		public void MoveToEdgeLinesARendererUpWithTheScreenEdge()
		{
			GameObject box = new GameObject("Box");
			box.AddComponent<Renderer>();
			Global.moveToEdge(box, Global.Where.Left, null);
			// The 3 is decimal places of precision.
			Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x, box.renderer.bounds.min.x, 3);
			Global.moveToEdge(box, Global.Where.Right, null);
			Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x, box.renderer.bounds.max.x, 3);
			Texture2D art = new Texture2D(1, 1);
			// clone hands back the same texture instance, and null for null.
			Assert.Same(art, Global.clone(art));
			Assert.Null(Global.clone(null));
		}

		[Fact]
		public void BrandingBarScrollsOpensItsAddressesAndStaysOne()
		{
			// The second "gui texture" line of the branding bar must change within 0.1 seconds,
			// which shows it scrolls.
			string first = Shown().Split('\n').Where(l => l.StartsWith("gui texture  ")).ElementAt(1);
			Run("wait 0.1");
			Assert.NotEqual(first, Shown().Split('\n').Where(l => l.StartsWith("gui texture  ")).ElementAt(1));
			Assert.Contains("gui texture overlay", Shown());
			Run("click 900 660", "click 20 600", "click 290 680");
			string printed = Printed();
			Assert.Contains("OpenURL: http://www.games.example/tag/unity", printed);
			Assert.Contains("OpenURL: http://www.games.example/?game=", printed);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=ExampleStudio", printed);
			// Reloading the scene must leave exactly one BrandingBar.
			Scenes.Load("battle");
			Run("wait 0.1");
			Assert.Single(Engine.AllObjects(), g => g.name == "BrandingBar");
		}
	}
}
