using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Tutorial, ads, analytics, screenshots, Global's helpers, the branding bar and MoreGamers.</summary>
	public class AroundTests : SceneTest
	{
		public AroundTests()
		{
			Global.hasInHouseAd = false;
			Scenes.Load("battle");
			Run("wait 0.2");
			Printed();
		}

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
				MoreGamersListener listener = UnityEngine.Object.FindObjectsOfType<MoreGamersListener>().Single();
				Assert.Equal("http://ads.example/banner", typeof(MoreGamersListener).GetField("m_URLToOpen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(listener));
			}
			finally
			{
				Environment.SetEnvironmentVariable("MOREGAMERS_CLICK_URL", null);
				Global.hasInHouseAd = false;
			}
		}

		[Fact]
		public void InterstitialFreezesTimeWhileShownThenResumesAndExits()
		{
			float scaleShown = -1f;
			bool exited = false;
			Action shown = () => scaleShown = Time.timeScale;
			AdmobAdAgent.OnPresentScreenInterstitial += shown;
			Global.myInstance.OnAdExit = () => exited = true;
			try
			{
				Global.LoadInterstitial(1);
				Global.ShowInterstitial();
			}
			finally { AdmobAdAgent.OnPresentScreenInterstitial -= shown; }
			Assert.Equal(0f, scaleShown);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(exited);
			Assert.Contains("ea=AdDismissed", Printed());
		}

		[Fact]
		public void AnalyticsKeepsItsClientIdSendsSystemInfoOnceAndHonoursOptOut()
		{
			Global.myInstance.setAnalytics();
			string id = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
			Assert.Equal(24, id.Length);
			Assert.Contains("t=screenview", Printed());
			Global.myInstance.setAnalytics();
			string printed = Printed();
			Assert.Contains("cid=" + id + "&", printed);
			Assert.DoesNotContain("SystemInfo", printed);
			Global.myInstance.OnApplicationPause(true);
			Engine.Quit();
			printed = Printed();
			Assert.Contains("ea=PausesApp", printed);
			Assert.Contains("ea=QuitsApp", printed);
			PlayerPrefs.SetInt("GoogleUniversalAnalytics_optOut", 1);
			Global.myInstance.setAnalytics();
			Global.moreGames();
			Assert.DoesNotContain("Analytics hit", Printed());
			PlayerPrefs.SetInt("GoogleUniversalAnalytics_optOut", 0);
			Global.myInstance.setAnalytics();
		}

		[Fact]
		public void PlatformIsAmazonByDeviceModelAndMoreGamesOpensItsStore()
		{
			Assert.Equal("android", Global.platform());
			Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", "Amazon KFTT");
			Global.myInstance.isAmazon = true;
			try
			{
				Assert.Equal("amazon", Global.platform());
				Run("send \"UI Root\" ClickOnMore");
				Assert.Contains("OpenURL: amzn://apps/android?s=ExampleStudio", Printed());
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", null);
				Global.myInstance.isAmazon = false;
			}
		}

		[Fact]
		public void ScreenshotsAreSavedEveryFewSecondsWhenOn()
		{
			Global.myInstance.takesScreenshots = true;
			Global.myInstance.screenshotsEvery = 1f;
			try { Run("wait 2.6"); }
			finally { Global.myInstance.takesScreenshots = false; }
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
			Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x, box.renderer.bounds.min.x, 3);
			Global.moveToEdge(box, Global.Where.Right, null);
			Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x, box.renderer.bounds.max.x, 3);
			Texture2D art = new Texture2D(1, 1);
			Assert.Same(art, Global.clone(art));
			Assert.Null(Global.clone(null));
		}

		[Fact]
		public void BrandingBarScrollsOpensItsAddressesAndStaysOne()
		{
			string first = Shown().Split('\n').Where(l => l.StartsWith("gui texture  ")).ElementAt(1);
			Run("wait 0.1");
			Assert.NotEqual(first, Shown().Split('\n').Where(l => l.StartsWith("gui texture  ")).ElementAt(1));
			Assert.Contains("gui texture overlay", Shown());
			Run("click 900 660", "click 20 600", "click 290 680");
			string printed = Printed();
			Assert.Contains("OpenURL: http://www.games.example/tag/unity", printed);
			Assert.Contains("OpenURL: http://www.games.example/?game=", printed);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=ExampleStudio", printed);
			Scenes.Load("battle");
			Run("wait 0.1");
			Assert.Single(Engine.AllObjects(), g => g.name == "BrandingBar");
		}
	}
}
