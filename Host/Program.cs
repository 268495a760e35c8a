// The start program: does the host's part of Unity. It builds a scene, then runs the commands read from standard
// input, one a line, until quit, the end of input or the game quitting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Builds the scene named by the first argument, or "battle" when none is given.
		/// Scenes.Load throws ArgumentException for an unknown name, and nothing here catches it.
		/// Main returns 0 on every other way out.
		/// </summary>
		public static int Main(string[] args)
		{
			Scenes.Load(args.Length > 0 ? args[0] : "battle");
			// The first frame starts the scripts before anything can be touched, as in the player.
			Engine.Step(1f / 60f);
			string line;
			// quitRequested is tested before ReadLine, so a quit raised by the game ends the loop
			// without waiting for another line. A null from ReadLine means the end of input, and
			// Run returns false only for "quit".
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
				if (!Shell.Run(line)) break;
			// Every way out of the loop reaches this Quit call, so a script that ends without
			// "quit" still shuts the engine down.
			Engine.Quit();
			return 0;
		}
	}

	public static class Shell
	{
		/// <summary>
		/// One step of a 60 Hz frame. Every command that advances time steps in this unit.
		/// </summary>
		const float Frame = 1f / 60f;

		/// <summary>
		/// The frame count is seconds / Frame, rounded. For example, "wait 0.2" gives 12 steps and
		/// "wait 0.5" gives 30. A negative time, or one below half a frame, gives no steps.
		/// </summary>
		public static void Wait(float seconds) { for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame); }

		/// <summary>Runs one command; false for quit.</summary>
		public static bool Run(string line)
		{
			List<string> a = Split(line);
			// A blank line splits into no words and is skipped without ending the loop.
			if (a.Count == 0) return true;
			try
			{
				// A missing argument makes a[n] throw ArgumentOutOfRangeException, and a
				// non-number makes float.Parse throw FormatException. The catch below reports
				// both.
				switch (a[0])
				{
				case "quit": return false;
				case "wait": Wait(float.Parse(a[1])); break;
				case "axis": Engine.SetAxis(a[1], float.Parse(a[2])); break;
				case "key":
					// The key name is matched to KeyCode ignoring case, so "space" and "Space"
					// both work. An unknown name throws ArgumentException.
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
					// The down and the up each get their own frame step, so the press and the
					// release arrive on separate frames.
					Engine.Key(key, true); Engine.Step(Frame);
					Engine.Key(key, false); Engine.Step(Frame);
					break;
				case "click":
				case "press":
				case "release":
					// "click" does both halves, "press" only the down and "release" only the up.
					// Each half sets the mouse at the given x and y and then steps one frame.
					if (a[0] != "release") { Engine.Mouse(float.Parse(a[1]), float.Parse(a[2]), true); Engine.Step(Frame); }
					if (a[0] != "press") { Engine.Mouse(float.Parse(a[1]), float.Parse(a[2]), false); Engine.Step(Frame); }
					break;
				// The pause and the resume are sent back to back, and only one frame is stepped
				// after both.
				case "background": Engine.ApplicationPause(true); Engine.ApplicationPause(false); Engine.Step(Frame); break;
				// The optional fourth word is the path of an object passed as the message
				// argument. The frame step lets the receiver's reaction show before the next
				// command.
				case "send": Send(Find(a[1]), a[2], a.Count > 3 ? Find(a[3]) : null); Engine.Step(Frame); break;
				case "slide":
					GameObject slider = Find(a[1]);
					// The slider is turned to a[2] degrees about z and given the value a[3]. No
					// frame is stepped, so the change shows only after the next command that
					// steps.
					slider.transform.eulerAngles = new Vector3(0f, 0f, float.Parse(a[2]));
					slider.GetComponent<UISlider2>().value = float.Parse(a[3]);
					break;
				case "screen": Console.Write(ScreenText()); break;
				case "find":
					// ToArray takes a snapshot, so the engine's object list isn't walked while
					// output is written. Only exact name matches are printed, and none matching
					// prints nothing.
					foreach (GameObject go in Engine.AllObjects().Where(g => g.name == a[1]).ToArray())
						Console.WriteLine(Path(go) + " position " + go.transform.position + " rotation " + go.transform.eulerAngles + (go.rigidbody ? " velocity " + go.rigidbody.velocity : string.Empty));
					break;
				default: Console.WriteLine("unknown command: " + a[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is ArgumentOutOfRangeException || e is NullReferenceException)
			{
				Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
			return true;
		}

		/// <summary>
		/// Splits on whitespace, except inside double quotes, and drops the quotes themselves. For
		/// example, send "UI Root" ClickOnNew gives [send, UI Root, ClickOnNew]. A quote starts a
		/// word, so "" gives an empty word. An unclosed quote runs to the end of the line.
		/// </summary>
		static List<string> Split(string line)
		{
			List<string> parts = new List<string>();
			StringBuilder word = null;
			bool quoted = false;
			foreach (char c in line)
			{
				if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
				else if (char.IsWhiteSpace(c) && !quoted) { if (word != null) parts.Add(word.ToString()); word = null; }
				else (word = word ?? new StringBuilder()).Append(c);
			}
			if (word != null) parts.Add(word.ToString());
			return parts;
		}

		static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			// A path that finds nothing becomes an ArgumentException, which Run reports as a bad
			// command.
			if (go == null) throw new ArgumentException("no active object " + path);
			return go;
		}

		/// <summary>As NGUI does for a touched widget; an object argument goes as its component of the parameter's type.</summary>
		public static void Send(GameObject target, string message, GameObject arg)
		{
			// The touch check uses the argument's collider when there is an argument, otherwise
			// the target's. An object with no collider is never refused.
			Collider touched = (arg ?? target).GetComponent<Collider>();
			if (touched != null && !touched.enabled)
			{
				Console.WriteLine("not touchable: " + Path(touched.gameObject) + " has its collider disabled");
				return;
			}
			object value = arg;
			if (arg != null)
			{
				// The method is looked up on the target's components in order, of any visibility.
				// The first one-parameter method with this name decides the argument's type.
				MethodInfo m = target.GetComponents(typeof(Component)).Select(c => c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					.FirstOrDefault(x => x != null && x.GetParameters().Length == 1);
				Type type = m == null ? null : m.GetParameters()[0].ParameterType;
				// If that parameter is a Component type, the argument object's component of that
				// type is sent. Otherwise the GameObject itself is sent.
				if (type != null && typeof(Component).IsAssignableFrom(type)) value = arg.GetComponent(type);
			}
			target.SendMessage(message, value);
		}

		public static string Path(GameObject go)
		{
			// Joins names from the root down with "/", for example "UI
			// Root/Camera/Anchor/Panel_TwoPlayer/Button_1". These paths are what Find and the
			// tests use.
			return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>What is shown: active NGUI labels and sprites, GUITextures, GUITexts, textured renderers and what OnGUI drew last frame.</summary>
		public static string ScreenText()
		{
			// Lines come object by object, in each object's component order, with the OnGUI lines
			// last. A renderer is listed only when its shared material exists and has a main
			// texture.
			StringBuilder s = new StringBuilder();
			foreach (GameObject go in Engine.AllObjects().ToArray())
				foreach (Component c in go.GetComponents(typeof(Component)))
				{
					if (c is UILabel && ((UILabel)c).enabled) s.AppendLine("label " + Path(go) + ": " + ((UILabel)c).text);
					if (c is UISprite && ((UISprite)c).enabled) s.AppendLine("sprite " + Path(go) + ": " + ((UISprite)c).spriteName);
					if (c is GUITexture && ((GUITexture)c).enabled) s.AppendLine("guitexture " + Path(go) + ": " + ((GUITexture)c).texture);
					if (c is GUIText && ((GUIText)c).enabled) s.AppendLine("guitext " + Path(go) + ": " + ((GUIText)c).text + " " + ((GUIText)c).color);
					if (c is Renderer && ((Renderer)c).enabled && ((Renderer)c).sharedMaterial?.mainTexture) s.AppendLine("renderer " + Path(go) + ": " + ((Renderer)c).sharedMaterial.mainTexture);
				}
			foreach (string d in GUI.drawn) s.AppendLine("gui " + d);
			return s.ToString();
		}
	}
}
