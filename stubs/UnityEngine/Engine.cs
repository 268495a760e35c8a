// Stand-in for the Unity player loop: scene loading, messages sent by reflection, coroutines, Instantiate/Destroy,
// Time, Input and the IMGUI events. Engine is the part the host program drives; it is not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		static int suspend, frame;
		static float fixedTime;

		/// <summary>What the screen shows as text; the host sets it, screenshots write it.</summary>
		public static Func<string> screenText = () => string.Empty;
		public static bool quitRequested;
		public static void Quit() { Broadcast("OnApplicationQuit", null); }
		/// <summary>The app going to the background (true) or coming back (false).</summary>
		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", null, paused); }

		public static void LoadScene(string name, int index, Action build)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			// Held keys, axes and pending key and mouse events are cleared on every load, whereas
			// Unity's input state carries across a scene change.
			Input.Reset();
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (MonoBehaviour mb in All<MonoBehaviour>()) Wake(mb, false);
		}

		/// <summary>Takes a hierarchy out of the world, as a prefab kept in Resources or in a script's field.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in go.transform.Hierarchy()) { g.inWorld = false; objects.Remove(g); }
			return go;
		}

		public static IEnumerable<GameObject> AllObjects() { return objects.Where(g => g.activeInHierarchy); }

		/// <summary>The live components of a type on active objects, in creation order.</summary>
		internal static Component[] All(Type type) { return AllObjects().ToArray().SelectMany(g => g.components.ToArray()).Where(c => type.IsInstanceOfType(c) && c).ToArray(); }
		internal static T[] All<T>() where T : Component { return All(typeof(T)).Cast<T>().ToArray(); }

		public static void Step(float dt)
		{
			frame++;
			CallStarts();
			// Real time advances only by the dt the host passes, not by a clock as in Unity, so it
			// stands still while the host does not step; like Unity's, it ignores timeScale.
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.frameDelta = scaled;
			fixedTime += scaled;
			// Unity caps how much time one frame may hand to fixed updates; there is no cap here,
			// so a long step runs every fixed update it covers, e.g. dt 0.1 at timeScale 1 with
			// the 0.02 default runs five.
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Broadcast("FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
				CallStarts();
			}
			Broadcast("Update", null);
			foreach (Coroutine c in coroutines.ToArray()) Resume(c);
			coroutines.RemoveAll(c => c.done);
			Broadcast("LateUpdate", null);
			Camera.CheckVisibility();
			// Unity sends a Layout event ahead of each GUI event; none is sent here, so OnGUI only
			// ever sees mouse and repaint passes.
			if (Input.mouseEvent != EventType.Repaint) GUIPass(Input.mouseEvent);
			GUI.drawn.Clear();
			GUIPass(EventType.Repaint);
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}

		static void CallStarts()
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
				if (mb && mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start");
				}
		}

		/// <summary>Sends a per-frame message to every started, enabled behaviour on an active object, each after an optional setup.</summary>
		static void Broadcast(string message, Action before, params object[] args)
		{
			foreach (MonoBehaviour mb in All<MonoBehaviour>())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					if (before != null) before();
					Send(mb, message, args, false);
				}
		}

		static void GUIPass(EventType type)
		{
			Event.current = new Event { type = type, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			Broadcast("OnGUI", () => GUI.skin = null);
		}

		/// <summary>Sends a message to every enabled, awoken behaviour of one object, as physics and rendering do.</summary>
		internal static void Notify(GameObject go, string message, params object[] args)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb && mb.enabled && mb.awoken) Send(mb, message, args, false);
		}

		internal static bool Send(Component c, string name) { return Send(c, name, new object[0], false); }

		/// <summary>Calls a message on a component by reflection; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object[] args, bool anyArity)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + name + "/" + args.Length + (anyArity ? "*" : string.Empty);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == args.Length || anyArity && args.Length == 1 && x.GetParameters().Length == 0));
				methods[key] = m;
			}
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, lastFrame = frame };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.done) return;
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			if (c.lastFrame == frame || Time.time < c.waitUntil || c.waitFor != null && !c.waitFor.done) return;
			c.lastFrame = frame;
			Advance(c);
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.done = true; return; }
			c.waitFor = c.routine.Current as Coroutine;
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.waitUntil = w == null ? 0f : Time.time + w.seconds;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !loading && suspend == 0) Wake(mb, false);
		}

		static void Wake(GameObject go, bool enableAwoken)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Wake(mb, enableAwoken);
		}

		/// <summary>Awake for a behaviour that never had it, then OnEnable; an awoken one gets OnEnable only when asked.</summary>
		static void Wake(MonoBehaviour mb, bool enableAwoken)
		{
			if (!mb || !mb.gameObject.activeInHierarchy) return;
			bool wasAwake = mb.awoken;
			if (wasAwake && !enableAwoken) return;
			mb.awoken = true;
			if (!wasAwake) Send(mb, "Awake");
			if (mb.enabled && mb) Send(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading || !go.inWorld) return;
			foreach (GameObject g in go.transform.Hierarchy().ToArray())
			{
				if (g != go && !Below(g, go)) continue;
				if (nowActive) Wake(g, true);
				else
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					{
						if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
			}
		}

		// True when every object between g and top is active itself, so g follows top's change.
		static bool Below(GameObject g, GameObject top)
		{
			for (Transform t = g.transform; t != top.transform; t = t.parent)
				if (!t.gameObject.activeSelf) return false;
			return true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Farewell(c as MonoBehaviour);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject[] all = go.transform.Hierarchy().ToArray();
			foreach (GameObject g in all)
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Farewell(mb);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void Farewell(MonoBehaviour mb)
		{
			if (mb == null || !mb) return;
			if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
			if (mb.awoken) Send(mb, "OnDestroy");
		}

		/// <summary>Unity's Instantiate: copies a hierarchy and its components, pointing references inside it at the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			suspend++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { suspend--; }
			copy.name = src.name + "(Clone)";
			if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation; }
			if (!loading && copy.activeInHierarchy)
				foreach (GameObject g in copy.transform.Hierarchy().ToArray())
					if (g.activeInHierarchy) Wake(g, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { activeSelf = src.activeSelf, tag = src.tag, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || !c) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					// Fields of types from this assembly are copied even when private, which
					// Unity's Instantiate skips unless they are serialized. Remap copies only
					// arrays and generic lists, so an instance of a serializable class or a
					// dictionary ends up shared with the original. Unity gives the copy its own
					// instance of a serializable class, and leaves a field it does not serialize
					// at its initial value.
					if (t.Assembly != typeof(Engine).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : value; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void Key(KeyCode key, bool down)
		{
			if (down) Input.held.Add(key);
			else { Input.held.Remove(key); Input.up.Add(key); }
		}
		/// <summary>A mouse button event at a screen point in pixels from the top left.</summary>
		public static void Mouse(float x, float y, bool down)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.mouseEvent = down ? EventType.MouseDown : EventType.MouseUp;
		}
	}

	public static class Time
	{
		internal static bool inFixed;
		internal static float frameDelta;
		public static float time;
		public static float realtimeSinceStartup;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
	}

	public enum KeyCode { None, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static EventType mouseEvent = EventType.Repaint;
		public static Vector3 mousePosition;

		/// <summary>
		/// Gives the value last set by SetAxis as it is, without the smoothing Unity applies to
		/// keyboard axes. An unknown name gives 0 here, where Unity throws an ArgumentException.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 is reported here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseEvent == EventType.MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseEvent == EventType.MouseUp; }

		internal static void EndFrame() { up.Clear(); mouseEvent = EventType.Repaint; }
		internal static void Reset() { axes.Clear(); held.Clear(); EndFrame(); }
	}
}
