// The start: does Unity's part outside Unity. It builds the Game scene (Scene.cs), runs the frame loop, turns the
// player's typed commands into input and prints what the screen shows. Commands are listed in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a UI button does when the player clicks or presses it (Unity's event system, wired in the scene).</summary>
public class Handler : MonoBehaviour {
	public string Name;
	public Action Down;
	public Action Up;
}

public static class Game {
	public const float FrameTime = 0.02f;
	static readonly Dictionary<string, Handler> pressed = new Dictionary<string, Handler>();

	/// <summary>Starts the game as the phone would: prefs read, the Game scene loaded, one frame run.</summary>
	public static void Start(bool android, string prefsFile) {
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		pressed.Clear();
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		PlayerPrefs.Load(prefsFile);
		Scene.Register();
		Engine.LoadScene("Game");
		Frame();
	}

	static void Frame(Action input = null) {
		Engine.Frame(FrameTime, input);
		Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended)
			.Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
	}

	/// <summary>Runs one command and returns what it printed.</summary>
	public static string Do(string line) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	static void Run(string[] c) {
		if (c.Length == 0) return;
		string arg = c.Length > 1 ? c[1] : "";
		float Number(int i) => float.Parse(c[i], CultureInfo.InvariantCulture);
		if (c[0] == "click" || c[0] == "press" || c[0] == "release" || c[0] == "tap") Frame(() => Event(c[0], arg));
		else switch (c[0]) {
			case "touch":
				TouchPhase phase = Input.touches.Length > 0 ? TouchPhase.Moved : TouchPhase.Began;
				Input.touches = new[] { new Touch { fingerId = 0, position = new Vector2(Number(1), Number(2)), phase = phase } };
				break;
			case "lift":
				Input.touches = Input.touches.Select(t => { t.phase = TouchPhase.Ended; return t; }).ToArray();
				break;
			case "tilt": Input.acceleration = new Vector3(Number(1), 0, 0); break;
			case "axis": Input.axes[arg] = Number(2); break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(arg);
				Input.keys.Add(key);
				Frame();
				Input.keys.Remove(key);
				break;
			case "wait":
				for (int i = (int)Math.Round(Number(1) / FrameTime); i > 0; i--) Frame();
				break;
			case "screen": Screen(GameObject.Find("UI").transform, ""); break;
			case "inspect": Inspect(arg); break;
			case "prefs":
				foreach (KeyValuePair<string, string> kv in PlayerPrefs.All) Console.WriteLine(kv.Key + "=" + kv.Value);
				break;
			case "quit": Engine.Quit(); Console.WriteLine("saved, bye"); break;
			default: Console.WriteLine("unknown command: " + c[0]); break;
		}
	}

	/// <summary>A UI event, handled within a frame as Unity's event system does.</summary>
	static void Event(string kind, string arg) {
		if (kind == "release") {
			if (pressed.Remove(arg, out Handler p)) p.Up?.Invoke();
		} else if (kind == "tap") {
			GameObject target = GameObject.Find(arg);
			if (target == null) Console.WriteLine("nothing at " + arg + " on the screen");
			else target.SendMessage("OnClick");
		} else {
			Handler h = UnityEngine.Object.FindObjectsOfType<Handler>().FirstOrDefault(x => x.Name == arg);
			if (h == null) Console.WriteLine("no button \"" + arg + "\" on the screen");
			else if (h.GetComponent<Button>() is Button b && !b.interactable) Console.WriteLine(arg + " is not interactable");
			else { if (kind == "press") pressed[arg] = h; h.Down?.Invoke(); }
		}
	}

	/// <summary>Every active UI object that shows something: text, slider, button, sprite, dimming.</summary>
	static void Screen(Transform t, string path) {
		foreach (Transform child in t) {
			if (!child.gameObject.activeSelf) continue;
			string p = path + child.name, shown = "";
			if (child.GetComponent<Text>() is Text text) shown += " \"" + text.text.Replace("\n", "\\n") + "\"";
			if (child.GetComponent<Slider>() is Slider s) shown += " slider " + Math.Round(s.value, 3).ToString(CultureInfo.InvariantCulture);
			if (child.GetComponent<Image>() is Image i) {
				Sprite sprite = i.overrideSprite ?? i.sprite;
				shown += (sprite != null ? " sprite " + sprite.name : "") + (i.color.a < 1 ? " alpha " + i.color.a : "");
			}
			if (child.GetComponent<Handler>() is Handler h) shown += " [" + h.Name + "]";
			if (child.GetComponent<Button>() is Button b && !b.interactable) shown += " (not interactable)";
			if (child.GetComponent<ChangeColor>() != null || child.GetComponent<LoadSceneAndPlay>() != null || child.GetComponent<NotEnoughCoins>() != null)
				shown += " [tap UI/" + p + "]";
			if (shown != "") Console.WriteLine(p + ":" + shown);
			Screen(child, p + "/");
		}
	}

	/// <summary>The object at PATH: its first part found in the scene, the rest below it, inactive ones too.</summary>
	public static Transform At(string path) {
		string[] parts = path.Split('/', 2);
		Transform t = GameObject.Find(parts[0])?.transform;
		return t != null && parts.Length > 1 ? t.Find(parts[1]) : t;
	}

	/// <summary>An object's place, heading, active state and its components' public values.</summary>
	static void Inspect(string path) {
		Transform t = At(path);
		if (t == null) { Console.WriteLine("nothing at " + path); return; }
		Console.WriteLine(path + ": " + (t.gameObject.activeInHierarchy ? "active" : "inactive") + ", tag " + t.gameObject.tag
			+ ", position " + t.position + ", heading " + Math.Round(t.eulerAngles.y, 1));
		foreach (Component comp in t.gameObject.GetComponents<Component>()) {
			if (comp is Transform || comp is Handler) continue;
			IEnumerable<string> values = comp.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(comp)))
				.Concat(comp.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(pr => pr.CanRead && pr.CanWrite).Select(pr => pr.Name + "=" + Format(pr.GetValue(comp))));
			Console.WriteLine("  " + comp.GetType().Name + ": " + string.Join(", ", values));
		}
	}

	static string Format(object v) {
		if (v is UnityEngine.Object o && !(v is Material)) return o ? o.name : "null";
		if (v is float f) return Math.Round(f, 3).ToString(CultureInfo.InvariantCulture);
		if (v is IEnumerable e && !(v is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
		if (v != null && v.GetType().IsClass && v.GetType().IsNested)
			return "{" + string.Join(" ", v.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(v)))) + "}";
		return v?.ToString() ?? "null";
	}
}

public static class Program {
	public static void Main(string[] args) {
		Game.Start(!args.Contains("--desktop"), args.FirstOrDefault(a => !a.StartsWith("--")) ?? "playerprefs.txt");
		Console.WriteLine("Game started (" + Application.platform + "). Commands: click, press, release, tap, touch, lift, tilt, axis, key, wait, screen, inspect, prefs, quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Console.Write(Game.Do(line));
		Console.Write(Game.Do("quit"));
	}
}
