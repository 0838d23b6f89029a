// Stand-in for the Unity engine, which cannot run here: only the members that the scripts, the
// example and the tests call. Nothing is drawn; GUI calls are recorded, PlayerPrefs live in memory,
// and Engine at the bottom is the host's side: screen size, scenes, frames and taps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		/// <summary>
		/// Prints at most two decimals and drops trailing zeros, as in (0, 0, 11); Unity's Vector3
		/// prints a fixed number of decimals.
		/// </summary>
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		/// <summary>
		/// Prints bare numbers, as in (0, 0, 1280, 720); Unity labels each field, as x: and width:,
		/// and prints fixed decimals.
		/// </summary>
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public struct Ray { }
	public struct RaycastHit { }
	public enum ScaleMode { StretchToFill }

	public class Object {
		public string name;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name, GameObject parent = null) {
			this.name = name;
			transform = AddComponent<Transform> ();
			if (parent != null)
				parent.transform.children.Add (transform);
			Engine.scene.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public GUITexture guiTexture { get { return components.OfType<GUITexture> ().FirstOrDefault (); } }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault (o => o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal readonly List<Transform> children = new List<Transform> ();

		public T[] GetComponentsInChildren<T> () where T : Component {
			return gameObject.components.OfType<T> ().Concat (children.SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Camera : Component { }

	public class GUITexture : Component {
		public Rect pixelInset;
		public Color color;
		public Texture texture;

		// Screen pixels, y from the bottom, like Input.mousePosition.
		public Rect GetScreenRect () {
			return new Rect (transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (Tuple.Create (Engine.time + time, this, methodName));
		}

		public void CancelInvoke (string methodName) {
			Engine.invokes.RemoveAll (i => i.Item2 == this && i.Item3 == methodName);
		}

		public static void print (object message) {
			Debug.Log (message);
		}

		// Calls a message such as Start by name, as Unity does; an exception is printed and the frame goes on.
		internal void Call (string methodName) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (method != null)
					method.Invoke (this, null);
			}
			catch (TargetInvocationException e) {
				Debug.Log (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public static class Screen {
		/// <summary>
		/// Assignable here, so the host and the tests can set the screen size; in Unity these are
		/// read-only.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Input {
		public static Vector3 mousePosition;
		internal static bool down;

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && down;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> all = new SortedDictionary<string, object> ();

		public static int GetInt (string key) { object value; return all.TryGetValue (key, out value) && value is int ? (int)value : 0; }
		public static void SetInt (string key, int value) { all[key] = value; }
		public static void SetString (string key, string value) { all[key] = value; }
		public static void DeleteAll () { all.Clear (); }
	}

	public static class Application {
		/// <summary>
		/// Always 1 here, so a level counts as fully loaded at once; Unity gives 1 only once the
		/// level's data is all there.
		/// </summary>
		public static float GetStreamProgressForLevel (string levelName) { return 1; }
		public static void LoadLevel (string name) { Engine.next = name; }
	}

	// Rects with y from the top. Label and DrawTexture record what the last OnGUI pass drew.
	public static class GUI {
		public static readonly List<string> drawn = new List<string> ();

		/// <summary>
		/// Gives true in the tap's own frame when the tap, turned to y from the top, lies in
		/// position; text and style are ignored and nothing is drawn or recorded. Unity draws the
		/// button and reports a click when the mouse is released over it.
		/// </summary>
		public static bool Button (Rect position, string text, GUIStyle style) {
			return Input.down && position.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Label (Rect position, string text, GUIStyle style) {
			drawn.Add ("label " + text + " " + position);
		}

		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) {
			drawn.Add ("texture " + image.name + " " + position);
		}
	}

	// The host's side: it gives the scene builder, loads the first scene, steps frames and taps.
	public static class Engine {
		public const float deltaTime = 0.02f;
		public static float time;
		public static string sceneName;
		public static List<GameObject> scene = new List<GameObject> ();
		public static Action<string> build;
		public static Action leave;
		internal static string next;
		internal static readonly List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>> ();

		public static void Load (string name) {
			if (leave != null)
				leave ();
			foreach (MonoBehaviour b in Behaviours ())
				b.Call ("OnDestroy");
			scene.Clear ();
			invokes.Clear ();
			GUI.drawn.Clear ();
			sceneName = name;
			Console.WriteLine ("scene " + name);
			build (name);
		}

		static List<MonoBehaviour> Behaviours () {
			return scene.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
		}

		public static void Step () {
			time += deltaTime;
			List<MonoBehaviour> starting = Behaviours ().Where (b => !b.started).ToList ();
			foreach (MonoBehaviour b in starting)
				b.Call ("Awake");
			foreach (MonoBehaviour b in starting) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (MonoBehaviour b in Behaviours ())
				b.Call ("Update");
			GUI.drawn.Clear ();
			foreach (MonoBehaviour b in Behaviours ())
				b.Call ("OnGUI");
			foreach (var due in invokes.Where (i => i.Item1 <= time).ToList ())
				if (invokes.Remove (due))
					due.Item2.Call (due.Item3);
			Input.down = false;
			if (next != null) {
				string name = next;
				next = null;
				Load (name);
			}
		}

		public static void Wait (float seconds) {
			for (int frames = (int)Math.Round (seconds / deltaTime); frames > 0; frames--)
				Step ();
		}

		// x and y in pixels from the bottom left, for one frame.
		public static void Tap (float x, float y) {
			Input.mousePosition = new Vector3 (x, y, 0);
			Input.down = true;
			Step ();
		}
	}
}
