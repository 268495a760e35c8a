/*
 * Covers three scenes besides the battle: a rolling ball, walkers on a PatrolRoute, and GUIButtons
 * touched through GUIManager. Each test loads its scene, waits briefly for it to start, and then
 * acts on it. It moves objects, feeds input axes or screen presses through the shell, and reads
 * positions, rotations, shown text or the manager's touchedButton.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rollaball, patrol and buttons scenes.</summary>
	public class OtherSceneTests : SceneTest
	{
		[Fact]
		public void BallRollsAndTurnsOnceAroundPerCircumference()
		{
			Scenes.Load("rollaball");
			Run("wait 0.1");
			Transform ball = GameObject.Find("Ball").transform;
			// The ball rests at y 0.5, a radius of 0.5 and a circumference of π. Moving π/4 is a
			// quarter turn, −90°, which reads as 270.
			ball.position += new Vector3(Mathf.PI / 4f, 0f, 0f);
			Engine.Step(1f / 60f);
			Assert.Equal(270f, ball.eulerAngles.z, 1);
			// One second of full Horizontal input carries it past x 2 while it stays on the
			// ground.
			Run("axis Horizontal 1", "wait 1");
			Assert.True(ball.position.x > 2f);
			Assert.Equal(0.5f, ball.position.y, 2);
		}

		[Fact]
		public void WalkersGoPointToPointPingPongOrLoopingFrozenOrFalling()
		{
			Scenes.Load("patrol");
			Run("wait 3");
			Transform pingPong = GameObject.Find("Route_Walker/Body").transform, loop = GameObject.Find("Loop_Walker/Body").transform;
			// By now the ping-pong walker has registered on the route and is partway toward the
			// next point.
			Assert.Contains(pingPong.parent.gameObject, GameObject.Find("Route").GetComponent<PatrolRoute>().patrollers);
			Assert.InRange(pingPong.position.x, 4f, 10f);
			Assert.InRange(pingPong.position.z, -1f, 1f);
			Run("wait 10");
			// Past the last point (0, 0, 10): the ping-pong walker heads back east, the loop walker on to its first point, south.
			Assert.InRange(pingPong.eulerAngles.y, 45f, 135f);
			Assert.InRange(loop.eulerAngles.y, 135f, 225f);
			// The ping-pong walker stays at ground level while the loop walker falls.
			Assert.Equal(0f, pingPong.position.y);
			Assert.True(loop.position.y < -0.5f);
		}

		[Fact]
		public void APingPongWalkerKeepsToAOnePointRoute()
		{
			Scenes.Load("patrol");
			// Leaves only the first point; the walker must not throw and must stay near the
			// origin.
			GameObject.Find("Route").GetComponent<PatrolRoute>().patrolPoints.RemoveRange(1, 3);
			Run("wait 10");
			Assert.DoesNotContain("Exception", Printed());
			Assert.InRange(GameObject.Find("Route_Walker/Body").transform.position.magnitude, 0f, 5f);
		}

		static GUIButton Button(string name) { return GameObject.Find(name).GetComponent<GUIButton>(); }

		/// <summary>Presses at a point given in parts of the screen from the top left; what is shown while held, after the release.</summary>
		static string Touch(float x, float y)
		{
			// Converts the screen fractions to pixels for the press and release commands.
			string at = " " + x * Screen.width + " " + y * Screen.height;
			Run("press" + at);
			string shown = Shown();
			Run("release" + at);
			return shown;
		}

		[Fact]
		public void TouchedButtonsShowPressedAndActOnRelease()
		{
			Scenes.Load("buttons");
			Run("wait 0.1");
			GUIManager manager = GameObject.Find("GUIManager").GetComponent<GUIManager>();
			// Held, the Play texture shows play_down; after release it shows play_up, and
			// touchedButton still names it.
			Assert.Contains("guitexture Play: play_down", Touch(0.15f, 0.2f - 20f / Screen.height));
			Assert.Contains("guitexture Play: play_up", Shown());
			Assert.Same(Button("Play"), manager.touchedButton);
			// The Title is a GUIText, so its pressed look is the gray color rather than a texture.
			Assert.Contains("guitext Title: Options RGBA(0.5, 0.5, 0.5, 1.0)", Touch(0.45f, 0.2f - 20f / Screen.height));
			Assert.Same(Button("Title"), manager.touchedButton);
			Assert.Contains("renderer Cube: cube_down", Touch(0.5f, 0.5f));
			Assert.Contains("renderer Cube: cube_up", Shown());
			Assert.Same(Button("Cube"), manager.touchedButton);
			Assert.Contains("guitexture Left: left_down", Touch(0.15f, 0.9f - 20f / Screen.height));
			Assert.Contains("guitexture Left: left_up", Shown());
			Run("key Escape");
			Assert.True(Engine.quitRequested);
		}

		[Fact]
		public void DisabledOrInactiveButtonsAreNotTouched()
		{
			Scenes.Load("buttons");
			Run("wait 0.1");
			// A disabled GUITexture and an inactive object are both skipped, so nothing is pressed
			// and touchedButton stays null.
			Button("Play").guiTexture.enabled = false;
			Button("Title").gameObject.SetActive(false);
			Run("press 150 108");
			Assert.False(Button("Play").pressed);
			Run("release 150 108");
			Touch(0.45f, 0.2f - 20f / Screen.height);
			Assert.Null(GameObject.Find("GUIManager").GetComponent<GUIManager>().touchedButton);
		}
	}
}
