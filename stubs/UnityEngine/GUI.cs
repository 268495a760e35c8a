// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin, Event) and the GUITexture/GUIText elements.
// What the last repaint drew is kept in GUI.drawn for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Event
	{
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public int fontSize;
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textArea = new GUIStyle();
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		static GUISkin defaultSkin = new GUISkin { name = "default" }, current;
		/// <summary>
		/// Stored only: OnGUI calls are not ordered by depth here as they are in Unity.
		/// </summary>
		public static int depth;
		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

		static bool Repaint { get { return Event.current != null && Event.current.type == EventType.Repaint; } }
		static string Name(Texture t) { return t ? t.name : "(none)"; }

		public static void Label(Rect r, string text, GUIStyle style) { if (Repaint) drawn.Add("label \"" + text + "\" " + r); }
		public static void DrawTexture(Rect r, Texture t) { if (Repaint) drawn.Add("texture " + Name(t) + " " + r); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture(r, t); }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect coords, bool alphaBlend = true) { if (Repaint) drawn.Add("texture " + Name(t) + " " + r + " coords " + coords); }
		public static bool Button(Rect r, Texture t) { return Button(r, "[" + Name(t) + "]"); }
		public static bool Button(Rect r, string text, GUIStyle style = null)
		{
			if (Repaint) drawn.Add("button \"" + text + "\" " + r);
			// True on any mouse-up inside the rectangle, even when the press began elsewhere,
			// whereas Unity needs the press to have started on the same button.
			return Event.current != null && Event.current.type == EventType.MouseUp && r.Contains(Event.current.mousePosition);
		}
	}

	/// <summary>GUITexture and GUIText: placed at a viewport point (transform x and y from 0 to 1), hit in screen pixels.</summary>
	public class GUIElement : Behaviour
	{
		public Rect pixelInset = new Rect(0, 0, 100, 40);
		public Color color = Color.white;
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement { public Texture texture; }
	public class GUIText : GUIElement { public string text = string.Empty; }
}
