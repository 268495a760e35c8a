using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The engine's world is static, as Unity's is: scenes load one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test gets its own saved-data folder and reads what the game printed.</summary>
	public abstract class SceneTest : IDisposable
	{
		readonly StringWriter output = new StringWriter();
		readonly TextWriter console = Console.Out;

		protected SceneTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test").FullName);
			Console.SetOut(output);
			Time.timeScale = 1f;
			GameSetting.bSoundOff = false;
			Engine.quitRequested = false;
		}

		protected static void Run(params string[] commands)
		{
			foreach (string command in commands) Shell.Run(command);
		}

		protected static string Shown() { return Shell.ScreenText(); }

		/// <summary>What was printed since the last call.</summary>
		protected string Printed()
		{
			string text = output.ToString();
			output.GetStringBuilder().Clear();
			return text;
		}

		public void Dispose() { Console.SetOut(console); }
	}
}
