using System;
using System.Diagnostics;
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
			NewDataFolder();
			Console.SetOut(output);
			Time.timeScale = 1f;
			GameSetting.bSoundOff = false;
			Engine.quitRequested = false;
		}

		/// <summary>Saved data as on a new install.</summary>
		protected static void NewDataFolder() { Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test").FullName); }

		protected static void Run(params string[] commands)
		{
			foreach (string command in commands) Shell.Run(command);
		}

		protected static string Shown() { return Shell.ScreenText(); }

		/// <summary>Starts the program itself with its settings (name, value, …) in this test's data folder; what it printed.</summary>
		protected static string Launch(string scene, string input, params string[] settings)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Shell).Assembly.Location + "\" " + scene) { RedirectStandardInput = true, RedirectStandardOutput = true };
			for (int i = 0; i < settings.Length; i += 2) start.Environment[settings[i]] = settings[i + 1];
			using (Process host = Process.Start(start))
			{
				host.StandardInput.WriteLine(input);
				host.StandardInput.Close();
				string printed = host.StandardOutput.ReadToEnd();
				host.WaitForExit();
				return printed;
			}
		}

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
