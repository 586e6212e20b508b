// Stand-in for the Unity engine's player services: PlayerPrefs (a key=value file), Time, Input, Screen, Application,
// Resources, and the components that only hold values (camera, light, material, renderer, audio, sprite).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>Saved values, kept in a plain key=value text file read at start and written on quit.</summary>
	public static class PlayerPrefs {
		static readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);
		static string file;
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static void Load(string path) {
			values.Clear();
			file = path;
			if (path != null && File.Exists(path))
				foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
					values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}
		public static void Save() {
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
		public static IEnumerable<KeyValuePair<string, string>> All => values;

		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(GetString(key, null), NumberStyles.Float, inv, out float f) ? f : defaultValue;
		public static void SetFloat(string key, float value) => values[key] = value.ToString(inv);
		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), NumberStyles.Integer, inv, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value.ToString(inv);
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, time;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Set by the example from the player's commands.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 720 unless code sets it; Unity reports the real screen height in pixels.
		/// </summary>
		public static int height = 720;
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public static class Application {
		/// <summary>
		/// Stays Android unless set, whatever the machine; Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static void LoadLevel(string name) {
			if (!Engine.LoadScene(name)) Console.WriteLine("LoadLevel: the scene \"" + name + "\" was asked for; it is not in this build, nothing changes");
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) => assets[path] = asset;
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		public static Object Load(string path, Type type) => type.IsInstanceOfType(Load(path)) ? Load(path) : null;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour {
		public LightShadows shadows;
		public float intensity = 1, range = 10, spotAngle = 30;
		public Color color = Color.white;
	}

	public class Material : Object {
		readonly SortedDictionary<string, object> properties = new SortedDictionary<string, object>(StringComparer.Ordinal);
		public void SetFloat(string name, float value) => properties[name] = value;
		public float GetFloat(string name) => properties.TryGetValue(name, out object v) && v is float f ? f : 0;
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => properties.TryGetValue(name, out object v) && v is Color c ? c : new Color(0, 0, 0, 0);
		public override string ToString() => name + " {" + string.Join(", ", properties.Select(p => p.Key + " " + (p.Value is float f ? Mathf.Str(f) : p.Value))) + "}";
	}

	public static class RenderSettings {
		public static Material skybox;
		public static Color ambientSkyColor, ambientLight, fogColor;
	}

	public class MeshRenderer : Component {
		/// <summary>The assigned material itself, so a shared asset stays shared.</summary>
		public Material material;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// isPlaying only changes through Play and Stop, so it stays true after a clip would have
		/// ended; in Unity it turns false when a non-looping clip finishes.
		/// </summary>
		public bool mute, isPlaying;
		public void Play() => isPlaying = true;
		/// <summary>
		/// The delay is ignored and playing starts at once; Unity first waits that many samples at
		/// 44.1 kHz.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void Stop() => isPlaying = false;
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.SceneManagement {
	/// <summary>The scripts import this namespace; the scene loads they make go through Application.LoadLevel.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite, overrideSprite;
		public Color color = Color.white;
	}
	public class Button : Behaviour {
		public bool interactable = true;
	}
	public class Slider : Behaviour {
		float current;
		/// <summary>
		/// Clamps to a fixed 0 to 1; Unity clamps to minValue and maxValue, which default to 0 and
		/// 1.
		/// </summary>
		public float value { get => current; set => current = Mathf.Clamp01(value); }
	}
	public class Text : Behaviour {
		public string text = "";
	}
}
