// The start: the host's part that Unity plays for Controller.cs. It builds the game scene with what
// the inspector wires, runs frames of 0.02 s, takes the commands of README.md on standard input
// (play stands in for the main menu, set and pot for the game's ball and pocket scripts) and
// prints the logs and the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host {
	public const float step = 0.02f;
	// The game scene's objects that show reads back.
	public static Controller controller;
	public static PhysicMaterial bounce;

	static Host() {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.loader = Build;
	}

	public static void Main() {
		string line;
		while ((line = Console.ReadLine()) != null) {
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Func<int, float> F = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0]) {
		case "play":
			Controller.mode = (int)F(1);
			Controller.level_no = (int)F(2);
			Engine.Load("game");
			Frame();
			break;
		case "wait": Frames(F(1)); break;
		case "tap":
			GUI.pointer = new Vector2(F(1), F(2));
			GUI.clicked = true;
			Frame();
			GUI.clicked = false;
			break;
		case "hold":
			GUI.pointer = new Vector2(F(1), F(2));
			GUI.held = true;
			Frames(F(3));
			GUI.held = false;
			Frame();
			break;
		case "drag": Drag(F(1), F(2), F(3), F(4), (int)F(5)); break;
		case "mouse":
			Input.mouseHeld = true;
			Frames(F(1));
			Input.mouseHeld = false;
			break;
		case "editor": Application.isEditor = w[1] == "on"; break;
		case "escape":
			Input.keyDown = KeyCode.Escape;
			Frame();
			Input.keyDown = KeyCode.None;
			break;
		case "set":
			if (!new[] { "next", "mana", "fs", "gyaa" }.Contains(w[1])) throw new ArgumentException("set takes next, mana, fs or gyaa");
			typeof(Controller).GetField(w[1]).SetValue(null, true);
			break;
		case "pot": UnityEngine.Object.Destroy(GameObject.Find(w[1])); break;
		case "pref": PlayerPrefs.SetInt(w[1], (int)F(2)); break;
		case "show": Show(); break;
		default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static void Frame() { Engine.Frame(step); }

	static void Frames(float seconds) {
		for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
	}

	// A touch at (x, y) from the bottom left: it begins, moves by (dx, dy) in each of n frames and
	// ends; the GUI pointer is held under it until then.
	static void Drag(float x, float y, float dx, float dy, int n) {
		for (int i = 0; i <= n + 1; i++) {
			TouchPhase phase = i == 0 ? TouchPhase.Began : i <= n ? TouchPhase.Moved : TouchPhase.Ended;
			Vector2 delta = phase == TouchPhase.Moved ? new Vector2(dx, dy) : new Vector2(0, 0);
			x += delta.x;
			y += delta.y;
			Input.touches = new[] { new Touch { position = new Vector2(x, y), deltaPosition = delta, phase = phase } };
			GUI.pointer = new Vector2(x, Screen.height - y);
			GUI.held = phase != TouchPhase.Ended;
			Frame();
		}
		Input.touches = new Touch[0];
	}

	static void Show() {
		foreach (string d in GUI.drawn) Console.WriteLine("screen: " + d);
		if (controller != null) {
			Console.WriteLine("camera " + Pose(controller.gameObject) + ", top camera active " + controller.top_cam.activeSelf);
			Console.WriteLine("cue " + Pose(controller.danda) + " velocity " + controller.danda.rigidbody.velocity);
			GameObject ball = GameObject.Find("cue_ball(Clone)");
			Console.WriteLine("cue ball " + (ball == null ? "none" : ball.transform.position + " velocity " + ball.rigidbody.velocity));
			Console.WriteLine("aim line " + controller.lr.points.Length + " points " + string.Join(" ", controller.lr.points));
			Console.WriteLine("bounciness " + bounce.bounciness.ToString("0.###") + ", clevel " + Controller.clevel + ", power " + Controller.variable.ToString("0.###"));
		}
		Console.WriteLine("time scale " + Time.timeScale + ", loaded level " + Application.loadedLevelName);
	}

	static string Pose(GameObject go) {
		return go.transform.position + " rotation " + go.transform.eulerAngles + " active " + go.activeSelf;
	}

	// The game scene, as the inspector wires it; "mainmenu" has no scene in this code.
	static void Build(string level) {
		controller = null;
		if (level != "game") {
			Console.WriteLine(level + " has no scene here: waiting for the next play");
			return;
		}
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		Controller c = controller = cam.AddComponent<Controller>();
		c.lr = cam.AddComponent<LineRenderer>();
		c.top_cam = new GameObject("Top Camera");
		c.danda = new GameObject("danda");
		c.danda.AddComponent<Rigidbody>();
		c.ball_pre = Engine.Asset(Ball("cue_ball", 44, -18));
		c.all_balls = new GameObject("all_balls");
		float row = Physics.ballRadius * (float)Math.Sqrt(3);
		for (int r = 0, n = 1; r < 5; r++)
			for (int i = 0; i <= r; i++, n++)
				Ball("ball_" + n, -r * row, -18 + (2 * i - r) * Physics.ballRadius).transform.parent = c.all_balls.transform;
		Engine.Asset(c.all_balls);
		c.bounce = bounce = new PhysicMaterial("bounce");
		foreach (FieldInfo f in typeof(Controller).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (typeof(Texture).IsAssignableFrom(f.FieldType)) f.SetValue(c, new Texture2D(400, 200) { name = f.Name });
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
			else if (f.Name.StartsWith("level")) f.SetValue(c, Layout(int.Parse(f.Name.Substring(5))));
		}
	}

	// Level n's placeholder layout: three balls, ball_n to ball_n+2.
	static GameObject Layout(int n) {
		GameObject layout = new GameObject("level" + n);
		for (int i = 0; i < 3; i++)
			Ball("ball_" + (n + i), 8 - 10 * i, -10 - 8 * i).transform.parent = layout.transform;
		return Engine.Asset(layout);
	}

	static GameObject Ball(string name, float x, float z) {
		GameObject ball = new GameObject(name);
		ball.transform.position = new Vector3(x, 20, z);
		ball.AddComponent<Rigidbody>();
		return ball;
	}
}
