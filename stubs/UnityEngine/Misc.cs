// Stand-in for the rest of the Unity API the game calls: Resources, PlayerPrefs, Application, Screen,
// SystemInfo, Handheld, Debug, Random, audio and textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The host fills this with prefabs and placeholder art by path.</summary>
		public static Dictionary<string, Object> table = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return table.TryGetValue(path, out o) ? o : null; }
	}

	/// <summary>Kept in a file in persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != File)
				{
					loadedFrom = File;
					values = System.IO.File.Exists(File)
						? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void Save() { System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 20, BB10Player = 22 }

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = string.Empty;
		/// <summary>
		/// Always reports Android whatever machine runs it, unlike Unity, which gives the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>A folder that lasts between runs; UNITY_PERSISTENT_DATA_PATH points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only logs the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only logs and sets Engine.quitRequested for the host to act on, whereas Unity's player
		/// shuts itself down.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitRequested = true; }
		/// <summary>
		/// Writes the text from Engine.screenText under persistentDataPath, where Unity saves a PNG
		/// image of the screen.
		/// </summary>
		public static void CaptureScreenshot(string path) { System.IO.File.WriteAllText(Path.Combine(persistentDataPath, path), Engine.screenText()); }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width = 1024, height = 640;
		public static float dpi { get { return 96f; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }

	/// <summary>This machine's values where .NET has them, plain ones otherwise; UNITY_DEVICE_MODEL sets the model.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_MODEL") ?? "PC"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>
		/// The graphics values from here down are fixed, while Unity reports the actual GPU and its
		/// features.
		/// </summary>
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int maxTextureSize { get { return 4096; } }
		public static int supportedRenderTargetCount { get { return 1; } }
		public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
	}

	public static class Handheld { public static bool use32BitDisplayBuffer { get { return true; } } }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Prints only the first line of the stack trace, unlike Unity, which logs the whole
		/// exception.
		/// </summary>
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + (e.StackTrace ?? string.Empty).Split('\n')[0]); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max itself never comes back here, while Unity's float Range
		/// includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class AudioSource : Behaviour
	{
		public bool mute;
		/// <summary>
		/// Only logs the clip's name and ignores volumeScale, whereas Unity plays the sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip && !mute) Debug.Log("Sound: " + clip.name); }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	/// <summary>A blank texture of a size: pixels are not kept, there being nothing to draw them.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = string.Empty; }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}
}
