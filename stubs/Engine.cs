// Stand-in for the Unity host, not the real engine: the scene, the frame loop, keys, PlayerPrefs
// and Application, enough to run the game's scripts from a console program or a test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { K, U }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Application {
		/// <summary>
		/// This stub prints the URL instead of opening it, unlike Unity, which hands it to the
		/// system.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		internal static Dictionary<string, object> prefs;
		static Dictionary<string, object> P => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(w => w[0], w => w[1] == "int" ? (object)int.Parse(w[2]) : float.Parse(w[2], CultureInfo.InvariantCulture))
			: new Dictionary<string, object>();
		public static int GetInt(string key) => P.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => P.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => P[key] = value;
		public static void SetFloat(string key, float value) => P[key] = value;
		public static void DeleteKey(string key) => P.Remove(key);
		public static void DeleteAll() => P.Clear();
		/// <summary>
		/// Game scripts cannot call this internal Save, unlike Unity's public PlayerPrefs.Save, so
		/// here prefs reach the file only through Engine.Quit.
		/// </summary>
		internal static void Save() =>
			File.WriteAllLines(FileName, P.Select(p => $"{p.Key}\t{(p.Value is int ? "int" : "float")}\t{((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)}"));
	}

	// The host's part: what Unity's player loop does each frame.
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		internal static List<T> Live<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

		public static void Press(KeyCode key) => pressed.Add(key);

		public static void Frame() {
			(Input.down, pressed) = (pressed, Input.down);
			var all = Live<MonoBehaviour>();
			foreach (var b in all.Where(b => !b.awoke)) {
				b.awoke = true;
				b.Send("Awake");
			}
			foreach (var b in all.Where(b => b.enabled && !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			foreach (var b in all) {
				if (b.enabled && b.gameObject.activeSelf && scene.Contains(b.gameObject)) b.Send("Update");
			}
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList()) {
				invokes.Remove(i);
				if (scene.Contains(i.b.gameObject)) i.b.Send(i.method);
			}
			foreach (var a in Live<Animator>()) a.Tick();
			// In this stub physics steps after every Update, whereas Unity runs its physics steps
			// before Update.
			Physics.Step();
			Time.time += Time.deltaTime;
			Input.down.Clear();
		}

		public static void Run(float seconds) {
			for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
		}

		public static void Quit() {
			foreach (var b in Live<MonoBehaviour>()) b.Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// For a new scene in the same process: the next PlayerPrefs call reads the file again.
		public static void Reset() {
			scene.Clear();
			invokes.Clear();
			Physics.touching.Clear();
			Time.time = 0;
			PlayerPrefs.prefs = null;
		}
	}
}
