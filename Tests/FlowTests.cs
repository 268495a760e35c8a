/*
 * Drives the battle scene through the shell's text commands and checks GameManager,
 * MenuTransition, PlayerPrefs and the printed and shown text. Commands include loading saved
 * progress, sending menu messages to "UI Root", moving the aim sliders and waiting game time. Each
 * test starts with Load, which writes the prefs before the scene loads so GameManager.Awake reads
 * maxLv from them. Printed() is called just before an action to throw away earlier output, so the
 * next assertion sees only what that action printed. Waits are sized to outlast GameManager's
 * coroutines: one second before a turn is readied, up to twenty while a shot settles, and one more
 * before the result.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FlowTests : SceneTest
	{
		/// <summary>
		/// Every UI path used here starts with this prefix; Send prepends it to its argument, so
		/// callers pass paths relative to the anchor.
		/// </summary>
		const string A = "UI Root/Camera/Anchor/";

		/// <summary>
		/// bestScores are saved in order as score1, score2, …, so Load(3, 120, 80) stores maxLv 3,
		/// score1 120 and score2 80.
		/// </summary>
		static void Load(int maxLv = 1, params int[] bestScores)
		{
			PlayerPrefs.SetInt("maxLv", maxLv);
			for (int i = 0; i < bestScores.Length; i++) PlayerPrefs.SetInt("score" + (i + 1), bestScores[i]);
			Scenes.Load("battle");
			Run("wait 0.2");
		}

		/// <summary>
		/// For example, Send("ClickOnLevel", "Panel_TwoPlayer/Button_3") runs: send "UI Root"
		/// ClickOnLevel "UI Root/Camera/Anchor/Panel_TwoPlayer/Button_3"; with no arg only the
		/// message is sent.
		/// </summary>
		static void Send(string message, string arg = null) { Run("send \"UI Root\" " + message + (arg == null ? string.Empty : " \"" + A + arg + "\"")); }

		/// <summary>
		/// The 2.5 s wait outlasts BeginTurn's one-second delay, so the left shooter is readied and
		/// its control panel is up when this returns.
		/// </summary>
		static void TwoPlayer(int level) { Send("GetOnTwoPlayer"); Send("ClickOnLevel", "Panel_TwoPlayer/Button_" + level); Run("wait 2.5"); }

		/// <summary>Aims the side's slider and fires; angle 180 on the left (0 on the right) at half power drops the shot into the sea.</summary>
		static void Fire(string side = "left", float angle = 180f, float power = 0.5f)
		{
			// The same slider path is both moved by the slide command and passed with ClickOnFire.
			string slider = "Panel_Play/Panel_Control_" + side + "/Sprite/Slider";
			Run("slide \"" + A + slider + "\" " + angle + " " + power);
			Send("ClickOnFire", slider);
		}

		static Character Get(string name) { return GameObject.Find(name).GetComponent<Character>(); }
		/// <summary>
		/// GameObject.Find only returns active objects, so a null here means the panel is hidden or
		/// absent.
		/// </summary>
		static bool Active(string path) { return GameObject.Find(A + path) != null; }

		[Fact]
		public void FirstNewCampaignShowsTheInterstitialThenLevelOneWithTheTutorial()
		{
			Load();
			// Clears the start-up output so the next check sees only what ClickOnNew printed.
			Printed();
			Send("ClickOnNew");
			// AdmobAdAgent.Shown logs this line once the interstitial is presented.
			Assert.Contains("Interstitial ad shown", Printed());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(GameStatus.play, MenuTransition.status);
			Assert.NotNull(GameObject.Find("Level1(Clone)"));
			Assert.True(GameManager.use.tutorial.enabled);
			// Mode 0 is a campaign.
			Assert.Equal(0, GameManager.mode);
		}

		[Fact]
		public void ReturningPlayerGetsLevelSelectWithFlagsAndTotalScore()
		{
			// The expected total is 120 + 80 = 200; with maxLv 3, levels up to 3 carry a flag and
			// level 4 does not.
			Load(3, 120, 80);
			Send("ClickOnNew");
			string shown = Shown();
			Assert.Contains(A + "Panel_Campaign/Label_Score: 200", shown);
			Assert.Contains(A + "Panel_Campaign/Level_3/Flag", shown);
			Assert.DoesNotContain(A + "Panel_Campaign/Level_4/Flag", shown);
			Printed();
			// Level 5 lies above maxLv 3, so the click only prints "Oops!" and the status stays
			// campaign.
			Run("send \"" + A + "Panel_Campaign/Level_5\" OnClick");
			Assert.Contains("Oops!", Printed());
			Assert.Equal(GameStatus.campaign, MenuTransition.status);
			Run("send \"" + A + "Panel_Campaign/Level_3\" OnClick");
			Assert.NotNull(GameObject.Find("Level3(Clone)"));
			Send("GetOnCampaign");
			Send("ClickOnLevel", "Panel_Campaign/Level_2");
			Assert.NotNull(GameObject.Find("Level2(Clone)"));
		}

		[Fact]
		public void TwoPlayerButtonsOpenUpToMaxLevelAndAtLeastThree()
		{
			// With maxLv 5, buttons 1–5 get an enabled collider and buttons 6–9 show their lock
			// sprite.
			Load(5);
			Send("GetOnTwoPlayer");
			for (int i = 1; i <= 9; i++)
			{
				Transform button = GameObject.Find(A + "Panel_TwoPlayer/Button_" + i).transform;
				Assert.Equal(i <= 5, button.collider.enabled);
				Assert.Equal(i > 5, button.Find("lock").GetComponent<UISprite>().enabled);
			}
			// Even with maxLv 1, the first three buttons are open; button 4 only prints "not
			// touchable" and leaves the saved maxLv at 1.
			Load(1);
			Send("GetOnTwoPlayer");
			Assert.True(GameObject.Find(A + "Panel_TwoPlayer/Button_3").transform.collider.enabled);
			Printed();
			Send("ClickOnLevel", "Panel_TwoPlayer/Button_4");
			Assert.Contains("not touchable", Printed());
			Assert.Equal(GameStatus.twoplayer, MenuTransition.status);
			Assert.Equal(1, PlayerPrefs.GetInt("maxLv"));
		}

		[Fact]
		public void PlayingResetsTheSlidersAndOnlyRaisesTheSavedMaxLevel()
		{
			Load();
			TwoPlayer(3);
			Assert.Equal(1, GameManager.mode);
			// Starting level 3 raises the saved maxLv from 1 to 3.
			Assert.Equal(3, PlayerPrefs.GetInt("maxLv"));
			UISlider2 left = GameObject.Find(A + "Panel_Play/Panel_Control_left/Sprite/Slider").GetComponent<UISlider2>();
			Assert.Equal(1f, left.value);
			Assert.Equal(180f, left.transform.eulerAngles.z, 2);
			// The hand at rest, once readied, points at the other side.
			Transform hand = GameObject.Find("Player_0").transform.Find("Hand");
			Assert.Equal(0.1f, hand.localEulerAngles.z, 2);
			Assert.True(hand.right.x > 0.9f);
			Assert.True(GameObject.Find("Enemy_0").transform.Find("Hand").right.x < -0.9f);
			// Playing the lower level 2 afterwards leaves maxLv at 3, both in memory and in prefs.
			TwoPlayer(2);
			Assert.Equal(3, GameManager.maxLv);
			Assert.Equal(3, PlayerPrefs.GetInt("maxLv"));
		}

		[Fact]
		public void ClickOnShotLightsTheChosenWeaponOnly()
		{
			Load();
			TwoPlayer(1);
			// Only the chosen weapon's sprite is lit, and it becomes MenuTransition's selected
			// projectile.
			Send("ClickOnShot", "Panel_Play/rocket");
			Assert.Equal("weapon_light_btn", GameObject.Find(A + "Panel_Play/rocket").GetComponent<UISprite>().spriteName);
			Assert.Equal("weapon_dark_btn", GameObject.Find(A + "Panel_Play/snow").GetComponent<UISprite>().spriteName);
			Assert.Equal("weapon_dark_btn", GameObject.Find(A + "Panel_Play/grenade").GetComponent<UISprite>().spriteName);
			Assert.Equal("rocket", MenuTransition.use.selProjectile.name);
		}

		[Fact]
		public void AimAndFireTakeTurnsWithTheRightSideMirrored()
		{
			Load();
			TwoPlayer(1);
			Fire("left", 190f, 0.5f);
			// A slider angle of 190 on the left gives a hand angle of 190 − 180 = 10.
			Assert.Equal(10f, GameObject.Find("Player_0").transform.Find("Hand").localEulerAngles.z, 1);
			Vector3 v = GameObject.Find("snow(Clone)").rigidbody.velocity;
			// Power 0.5 × the default maxShotSpeed of 20 gives speed 10 along a hand raised 10°: x
			// ≈ 9.85 and y ≈ 1.74.
			Assert.True(v.x > 9f && v.y > 1.5f);
			Assert.False(Active("Panel_Play/Panel_Control_left"));
			// Five seconds covers the shot settling, EndTurn's one second and BeginTurn's one
			// second, after which the right side holds the turn.
			Run("wait 5");
			Assert.Equal("right", GameManager.use.curTurn);
			Assert.True(Active("Panel_Play/Panel_Control_right"));
			Fire("right", 10f, 0.5f);
			// The right side is mirrored: slider angle 10 throws toward −x at the same speed.
			Assert.True(GameObject.Find("snow(Clone)").rigidbody.velocity.x < -9f);
		}

		[Fact]
		public void InACampaignTheComputerPlaysTheRightSide()
		{
			Load();
			Send("ClickOnNew");
			// Gives BeginTurn time to ready the left shooter before Fire.
			Run("wait 2");
			Fire();
			Run("wait 3.5");
			Assert.Equal("right", GameManager.use.curTurn);
			// In a campaign the right side's control panel stays hidden and ComputerTurn acts
			// instead.
			Assert.False(Active("Panel_Play/Panel_Control_right"));
			Run("wait 2");
			// The extra two seconds outlast ComputerTurn's 1.5 s delay; its weapon is random, so
			// any of the three clones counts.
			Assert.True(GameObject.Find("snow(Clone)") || GameObject.Find("grenade(Clone)") || GameObject.Find("rocket(Clone)"));
		}

		[Fact]
		public void EscapePausesWithTheMenuAndResumesTheControls()
		{
			Load();
			TwoPlayer(1);
			Run("key Escape");
			Assert.Equal(GameStatus.pause, MenuTransition.status);
			// Pausing stops time, shows the menu and hides the controls; the second Escape
			// reverses all three.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Active("Panel_Menu"));
			Assert.False(Active("Panel_Play/Panel_Control_left"));
			Run("key Escape");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Active("Panel_Menu"));
			Assert.True(Active("Panel_Play/Panel_Control_left"));
			// The test expects ClickOnPause in this state to leave a time scale of 0.5 unchanged.
			Time.timeScale = 0.5f;
			Send("ClickOnPause");
			Assert.Equal(0.5f, Time.timeScale);
		}

		[Fact]
		public void SoundOffMutesLiveSourcesAndSilencesTheStore()
		{
			Load();
			// SceneTest's constructor sets bSoundOff to false, so this first click turns sound off
			// and mutes AudioStore's source.
			Send("ClickOnSound");
			Assert.True(AudioStore.use.audio.mute);
			Printed();
			AudioStore.Play("miss");
			Assert.Equal(string.Empty, Printed());
			Send("ClickOnSound");
			Assert.False(AudioStore.use.audio.mute);
		}

		[Fact]
		public void CampaignWinSavesTheBestScoreUnlocksTheNextLevelAndContinues()
		{
			// Level 1 has a best score of 99999, and level 2 has none yet.
			Load(2, 99999);
			Send("ClickOnNew");
			Send("ClickOnLevel", "Panel_Campaign/Level_2");
			Run("wait 1");
			Fire();
			// The 150 hit is what the test relies on to finish Enemy_0, so the left side wins.
			Get("Enemy_0").HitForce(Vector3.zero, 150f);
			Run("wait 5");
			Assert.Equal(GameStatus.end, MenuTransition.status);
			Assert.Contains(A + "Panel_Over/Sprite/Label_Result: BATTLE WON !", Shown());
			// The win on level 2 saves score2, raises maxLv to 3 and moves curLv on to 3.
			Assert.Equal(PlayerPrefs.GetInt("score2"), GameManager.use.score_left);
			Assert.Equal(3, PlayerPrefs.GetInt("maxLv"));
			Assert.Equal(3, GameManager.curLv);
			Load(2, 99999);
			Send("ClickOnNew");
			Send("ClickOnLevel", "Panel_Campaign/Level_1");
			Run("wait 1");
			Fire();
			Get("Enemy_0").HitForce(Vector3.zero, 150f);
			Run("wait 5");
			// On level 1 the saved 99999 is kept, because the new score is lower than the best.
			Assert.Equal(99999, PlayerPrefs.GetInt("score1"));
			Send("ClickOnContinue");
			Assert.Equal(GameStatus.campaign, MenuTransition.status);
		}

		[Fact]
		public void TheSideLeftStandingWins()
		{
			Load(2);
			Send("ClickOnNew");
			Send("ClickOnLevel", "Panel_Campaign/Level_1");
			Run("wait 1");
			Printed();
			Fire();
			Get("Player_0").HitForce(Vector3.zero, 150f);
			Run("wait 5");
			Assert.Contains(A + "Panel_Over/Sprite/Label_Result: BATTLE LOST", Shown());
			// In a campaign, losing leaves the right side holding the turn, and the test expects
			// "ea=Failed" to be printed.
			Assert.Contains("ea=Failed", Printed());
			TwoPlayer(1);
			Fire();
			Get("Player_0").HitForce(Vector3.zero, 150f);
			Run("wait 5");
			// In two-player mode the same loss reads as the second player winning, and the battle
			// time is shown.
			Assert.Contains(A + "Panel_Over/Sprite/Label_Result: PLAYER 2 WINS!", Shown());
			Assert.Contains(A + "Panel_Over/Sprite/WhiteBar/Label_Time: TIME: ", Shown());
		}

		[Fact]
		public void ContinueAfterTheLastLevelShowsTheEndOnce()
		{
			Load();
			TwoPlayer(1);
			// Sets up the end screen after level 10 without playing it.
			MenuTransition.use.SetStatus(GameStatus.end);
			GameManager.curLv = 10;
			Send("ClickOnContinue");
			Assert.True(Active("Panel_Over/Sprite_End"));
			Assert.False(Active("Panel_Over/Sprite"));
			// Continue past the last level shows the end sprite instead of the result and sets
			// curLv back to 9.
			Assert.Equal(9, GameManager.curLv);
			MenuTransition.use.levels = new LevelButton[0];
			// With no level buttons, the total score is 0.
			Assert.Equal(0, MenuTransition.use.TotalScore());
		}

		[Fact]
		public void BackToStartResumesTimeAndClearsTheLevel()
		{
			Load();
			TwoPlayer(1);
			Run("key Escape");
			Send("GetOnStart");
			// The short wait lets the level's Destroy take effect before the test looks for it.
			Run("wait 0.1");
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(GameObject.Find("Level1(Clone)"));
			Assert.True(Active("Panel_Start"));
			Assert.False(Active("Panel_Play"));
		}
	}
}
