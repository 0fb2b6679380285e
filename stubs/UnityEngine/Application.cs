// The engine's stand-in: Unity is the host and is not rebuilt here. Levels, frames, time, input
// and the GUI's controls, which are recorded instead of drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		internal static Action[] levels;
		internal static Action physics;
		internal static bool loading, quitting;
		static int next = -1;
		static List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();

		public static int loadedLevel;
		public static void LoadLevel(int index) { next = index; }

		public static void Quit() {
			Debug.Log("Quit");
			quitting = true;
		}

		internal static void Later(float t, Action action) { later.Add(new KeyValuePair<float, Action>(Time.time + t, action)); }

		// Destroys what DontDestroyOnLoad did not keep (all, when fresh), builds the level through
		// the host's builder, and tells the kept scripts.
		internal static void Load(int level, bool fresh) {
			GameObject.Kill(GameObject.roots.Where(g => fresh || !g.kept).ToList());
			var kept = GameObject.roots.ToArray();
			loadedLevel = level;
			GUI.drawn.Clear();
			loading = true;
			levels[level]();
			loading = false;
			foreach (var g in GameObject.roots.ToArray())
				g.Wake();
			Debug.Log("Loaded level " + level);
			foreach (var g in kept)
				g.SendMessage("OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
		}

		// Scripts are called once they have started; says whether any was.
		static bool Each(string method, Func<MonoBehaviour, bool> which = null) {
			bool any = false;
			foreach (var script in GameObject.Live<MonoBehaviour>())
				if (script && script.gameObject.active && (which ?? (s => s.started))(script)) {
					any = true;
					script.Call(method);
				}
			return any;
		}

		// One frame: Start, FixedUpdate, the physics step and the host's collisions, mouse-downs,
		// Update, coroutines, LateUpdate, OnGUI, then what is due at the frame's end.
		internal static void Frame() {
			Time.frameCount++;
			// Scripts made in a Start start in the same frame.
			while (Each("Start", s => !s.started && (s.started = true))) {
			}
			Each("FixedUpdate");
			foreach (var body in GameObject.Live<Rigidbody>())
				body.transform.position += body.velocity * Time.deltaTime;
			if (physics != null)
				physics();
			if (Input.click.HasValue)
				foreach (var item in GameObject.Live<GUITexture>().Where(t => t.Holds(Input.click.Value)))
					item.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			Each("Update");
			MonoBehaviour.StepAll();
			Each("LateUpdate");
			GUI.drawn.Clear();
			GUI.enabled = true;
			GUI.color = Color.white;
			Each("OnGUI");
			Input.click = null;
			for (int i = 0; i < later.Count; i++)
				if (later[i].Key <= Time.time) {
					var action = later[i].Value;
					later.RemoveAt(i--);
					action();
				}
			Input.last = new HashSet<string>(Input.held);
			if (next >= 0) {
				int level = next;
				next = -1;
				Load(level, false);
			}
		}
	}

	public static class Time {
		internal static int frameCount;
		public const float deltaTime = .02f;
		public static float time { get { return frameCount * deltaTime; } }
	}

	// The host says which keys are held in a frame, and where a click is.
	public static class Input {
		internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
		internal static Vector2? click;
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !last.Contains(name); }
		public static bool GetKeyUp(string name) { return !held.Contains(name) && last.Contains(name); }
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	// A control is clicked where the frame's click, from the top left, falls in its rect while
	// GUI.enabled; the first one takes it.
	public static class GUI {
		public static bool enabled = true;
		public static Color color = Color.white;
		internal static List<string> drawn = new List<string>();

		static bool Draw(string kind, Rect position, string text, bool on) {
			drawn.Add(kind + " \"" + text + "\" " + position + (on ? " on" : "") + (enabled ? "" : " disabled") + " alpha " + color.a);
			if (kind == "Label" || !enabled || !Input.click.HasValue || !position.Contains(Input.click.Value))
				return false;
			Input.click = null;
			return true;
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text, false); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, false); }
		public static bool Button(Rect position, string text) { return Draw("Button", position, text, false); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Draw("Toggle", position, content.text, value) != value; }
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public GUIStyle(string styleName) { }
	}

	public class GUIContent {
		public string text;
		public Texture image;

		public GUIContent(string text, Texture image) {
			this.text = text;
			this.image = image;
		}
	}

	public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
