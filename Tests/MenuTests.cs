/*
 * Checks the battle scene's start menu through the on-screen text. At launch only the start screen
 * shows, and Escape there quits, logging Application.Quit and setting Engine.quitRequested.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : SceneTest
	{
		const string Root = "UI Root/Camera/Anchor/";

		[Fact]
		public void LaunchShowsOnlyTheStartScreenAndEscapeQuits()
		{
			Scenes.Load("battle");
			Run("wait 0.5");
			string shown = Shown();
			Assert.Contains(Root + "Panel_Start/Label_Title", shown);
			Assert.DoesNotContain("Panel_Instruction", shown);
			Assert.DoesNotContain("Panel_Play", shown);
			Printed();
			Run("key Escape");
			Assert.Contains("Application.Quit", Printed());
			Assert.True(Engine.quitRequested);
		}

		[Fact]
		public void InstructionsAndBackWithEscape()
		{
			Scenes.Load("battle");
			Run("wait 0.2", "send \"UI Root\" GetOnInstruction");
			Assert.Contains(Root + "Panel_Instruction/Label_Instruction", Shown());
			Assert.DoesNotContain("Panel_Start", Shown());
			// On the instructions panel, Escape returns to the start screen instead of quitting.
			Run("key Escape");
			Assert.Contains(Root + "Panel_Start/Label_Title", Shown());
			Assert.DoesNotContain("Panel_Instruction", Shown());
			Assert.False(Engine.quitRequested);
		}
	}
}
