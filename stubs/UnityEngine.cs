// Stand-in for the Unity engine, the host program that loads Controller.cs: written for this
// project, with only the types and members that Controller.cs, the other stubs and the example
// call. No renderer and no physics engine: it keeps the scene, runs Unity's frame loop (Engine)
// and keeps what the GUI draws so the host can print it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
}

// Only the identity rotation is passed (to the GUI matrix).
public struct Quaternion {
	public float w;
	public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
}

public struct Matrix4x4 {
	Vector3 translation, scale;
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { translation = pos, scale = s }; }
	// A screen point back in the layout's coordinates.
	internal Vector2 Inverse(Vector2 p) { return new Vector2((p.x - translation.x) / scale.x, (p.y - translation.y) / scale.y); }
}

public static class Mathf {
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
}

public struct Color {
	public float r, g, b, a;
	public static Color black { get { return new Color { a = 1 }; } }
}

public static class Debug {
	public static void Log(object message) { Engine.log.Add("" + message); Console.WriteLine(message); }
}

public class Object {
	public string name;
	public static Object Instantiate(Object original) { return ((GameObject)original).Clone(null); }
	public static void Destroy(Object obj) {
		Component component = obj as Component;
		if (component != null) { component.gameObject.components.Remove(component); return; }
		GameObject go = (GameObject)obj;
		go.transform.parent = null;
		Engine.Remove(go);
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	public Transform transform;
	public string tag = "Untagged";
	public bool activeSelf { get; private set; }
	// A new object is in the scene.
	public GameObject(string name) { this.name = name; activeSelf = true; transform = AddComponent<Transform>(); Engine.scene.Add(this); }
	public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
	public void SetActive(bool value) { activeSelf = value; }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public T AddComponent<T>() where T : Component, new() { T c = new T(); c.gameObject = this; components.Add(c); return c; }
	public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	// A copy in the scene, with its components and children; the root's name gets "(Clone)".
	internal GameObject Clone(Transform parent) {
		GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
		copy.transform.position = transform.position;
		copy.transform.eulerAngles = transform.eulerAngles;
		copy.transform.parent = parent;
		foreach (Component c in components.Where(c => !(c is Transform))) c.CopyTo(copy);
		foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
	internal void CopyTo(GameObject go) { Component c = (Component)MemberwiseClone(); c.gameObject = go; go.components.Add(c); }
}

public class Transform : Component {
	internal List<Transform> children = new List<Transform>();
	Transform parentTransform;
	Vector3 euler;
	// World position; nothing here moves a parent, so children keep their own.
	public Vector3 position;
	// Degrees, each kept in 0..360.
	public Vector3 eulerAngles {
		get { return euler; }
		set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
	}
	static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }
	public Transform parent {
		get { return parentTransform; }
		set {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}
	}
	public int childCount { get { return children.Count; } }
	public Vector3 forward { get { return TransformDirection(Vector3.forward); } }
	// Unity's order: roll about z, then pitch about x, then yaw about y (left-handed, degrees).
	public Vector3 TransformDirection(Vector3 v) {
		double r = euler.z * Math.PI / 180, p = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
		double x1 = v.x * Math.Cos(r) - v.y * Math.Sin(r), y1 = v.x * Math.Sin(r) + v.y * Math.Cos(r);
		double y2 = y1 * Math.Cos(p) - v.z * Math.Sin(p), z2 = y1 * Math.Sin(p) + v.z * Math.Cos(p);
		return new Vector3((float)(x1 * Math.Cos(y) + z2 * Math.Sin(y)), (float)y2, (float)(z2 * Math.Cos(y) - x1 * Math.Sin(y)));
	}
	// The game turns only about Vector3.up: the position orbits the point and the yaw grows by the angle.
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		double a = angle * Math.PI / 180;
		Vector3 d = position - point;
		position = new Vector3(point.x + (float)(d.x * Math.Cos(a) + d.z * Math.Sin(a)), position.y, point.z + (float)(d.z * Math.Cos(a) - d.x * Math.Sin(a)));
		eulerAngles = new Vector3(euler.x, euler.y + angle, euler.z);
	}
}

public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public RigidbodyConstraints constraints;
	// Unit mass: the force is added to the velocity, unless the body is frozen.
	public void AddForce(float x, float y, float z) {
		if (constraints != RigidbodyConstraints.FreezeAll) velocity += new Vector3(x, y, z);
	}
}

public class Camera : Component {
	public static Camera main { get { return Engine.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(); } }
}

public class LineRenderer : Component {
	public Vector3[] points = new Vector3[0];
	public void SetVertexCount(int count) { Array.Resize(ref points, count); }
	public void SetPosition(int index, Vector3 position) { points[index] = position; }
}

public struct RaycastHit {
	public Vector3 point;
}

public static class Physics {
	// The colliders are the balls: every active object with a Rigidbody, as a sphere of this radius.
	public const float ballRadius = 0.8f;
	// The nearest ball the ray enters, leaving out any ball the ray starts in.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
		hitInfo = new RaycastHit();
		float length = (float)Math.Sqrt(Dot(direction, direction)), nearest = float.MaxValue;
		Vector3 d = direction * (1 / length);
		foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy && g.rigidbody != null)) {
			Vector3 m = origin - g.transform.position;
			float b = Dot(m, d), c = Dot(m, m) - ballRadius * ballRadius, disc = b * b - c;
			if (c <= 0 || b > 0 || disc < 0) continue;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < nearest) { nearest = t; hitInfo.point = origin + d * t; }
		}
		return nearest < float.MaxValue;
	}
	static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
}

public class PhysicMaterial : Object {
	public float bounciness;
	public PhysicMaterial(string name) { this.name = name; }
}

public class AudioClip : Object { }

public class AudioSource : Component {
	public void PlayOneShot(AudioClip clip) { Debug.Log("sound " + clip.name); }
}

// Blank placeholders: a name and a size.
public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class GUIStyle {
	public string name;
}

public enum EventType { Repaint = 7 }

// The frame has one OnGUI pass, its repaint.
public class Event {
	public EventType type = EventType.Repaint;
	public static Event current = new Event();
}

public static class GUI {
	public static Color contentColor;
	public static Matrix4x4 matrix;
	// Set by the host: the pointer in screen pixels from the top left, held down, clicked this frame.
	public static Vector2 pointer;
	public static bool held, clicked;
	// What this frame's OnGUI drew, for the host to print.
	public static List<string> drawn = new List<string>();
	static bool Under(Rect position) { return position.Contains(matrix.Inverse(pointer)); }
	public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture " + image.name + " " + position); }
	public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label \"" + text + "\" " + style.name + " " + position); }
	public static bool Button(Rect position, string text, GUIStyle style) {
		drawn.Add("button " + style.name + " " + position);
		return clicked && Under(position);
	}
	public static bool RepeatButton(Rect position, string text, GUIStyle style) {
		drawn.Add("repeat button " + style.name + " " + position);
		return held && Under(position);
	}
}

public enum KeyCode { None = 0, Escape = 27 }

public enum TouchPhase { Began, Moved, Ended }

public struct Touch {
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

// Set by the host for each frame.
public static class Input {
	public static Touch[] touches = new Touch[0];
	public static bool mouseHeld;
	public static KeyCode keyDown;
	public static int touchCount { get { return touches.Length; } }
	public static Touch GetTouch(int index) { return touches[index]; }
	public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
}

public static class Time {
	public static float timeScale = 1;
	internal static float step;
	// Scaled game time since the host started, for WaitForSeconds.
	internal static double time;
	public static float deltaTime { get { return step * timeScale; } }
}

public static class Screen {
	public static int width = 1280, height = 800;
}

public static class Application {
	public static bool isEditor;
	public static string loadedLevelName;
	internal static string pending;
	// The scene is loaded once the frame is over.
	public static void LoadLevel(string name) { pending = name; }
}

public static class PlayerPrefs {
	static Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
	public static void SetInt(string key, int value) { ints[key] = value; }
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Component {
	internal bool started;
	// Each waiting coroutine with the game time it goes on at.
	List<KeyValuePair<IEnumerator, double>> routines = new List<KeyValuePair<IEnumerator, double>>();
	public static void print(object message) { Debug.Log(message); }
	// Runs to the first yield at once.
	public void StartCoroutine(IEnumerator routine) {
		if (!routine.MoveNext()) return;
		WaitForSeconds wait = routine.Current as WaitForSeconds;
		routines.Add(new KeyValuePair<IEnumerator, double>(routine, Time.time + (wait == null ? 0 : wait.seconds)));
	}
	// The value is passed only if the method takes one.
	public void StartCoroutine(string methodName, object value) {
		MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
	}
	internal void RunDueCoroutines() {
		foreach (KeyValuePair<IEnumerator, double> r in routines.Where(r => r.Value <= Time.time + 1e-4).ToList()) {
			routines.Remove(r);
			StartCoroutine(r.Key);
		}
	}
}

// The engine's side that Unity keeps out of sight: the scene, the log and the frame loop.
public static class Engine {
	public static List<GameObject> scene = new List<GameObject>();
	public static List<string> log = new List<string>();
	// Builds the named scene; the host gives it.
	public static Action<string> loader;

	public static void Load(string name) {
		scene.Clear();
		Application.pending = null;
		Application.loadedLevelName = name;
		Debug.Log("loaded level " + name);
		loader(name);
	}

	// Takes a prefab and its children out of the scene: Find never sees it, Instantiate copies it in.
	public static GameObject Asset(GameObject prefab) { Remove(prefab); return prefab; }

	internal static void Remove(GameObject go) {
		scene.Remove(go);
		foreach (Transform child in go.transform.children) Remove(child.gameObject);
	}

	// One frame: Start for new behaviours, then Update, FixedUpdate (while time runs), OnGUI and
	// the coroutines that are due; a level load waits for the frame's end.
	public static void Frame(float step) {
		Time.step = step;
		Time.time += Time.deltaTime;
		GUI.drawn.Clear();
		List<MonoBehaviour> live = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		foreach (MonoBehaviour b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
		foreach (MonoBehaviour b in live) Call(b, "Update");
		if (Time.timeScale > 0) foreach (MonoBehaviour b in live) Call(b, "FixedUpdate");
		foreach (MonoBehaviour b in live) {
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
			Call(b, "OnGUI");
		}
		foreach (MonoBehaviour b in live) b.RunDueCoroutines();
		if (Application.pending != null) Load(Application.pending);
	}

	static void Call(MonoBehaviour b, string message) {
		MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}

}
