/*
 * After one frame that wakes and starts the behaviours, each typed line sets a turn, a wait, a key
 * press or a pref, or calls a method by name. The engine then runs for that command's time and
 * prints Scene.Status. A line that matches nothing prints an error and skips the run, and end of
 * input or quit ends in Engine.Quit, which saves PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Plays the host's part: builds the scene, then runs it on typed commands, one a line.
var scene = new Scene();
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) continue;
	// A command advances one 1/60 s frame unless wait replaces the time; Run rounds seconds*60, so
	// "wait 0.5" runs 30 frames.
	float seconds = Time.deltaTime;
	if (w[0] == "turn" && w.Length == 2) {
		scene.cam.transform.Rotate(0, float.Parse(w[1], CultureInfo.InvariantCulture), 0);
	} else if (w[0] == "wait" && w.Length == 2) {
		seconds = float.Parse(w[1], CultureInfo.InvariantCulture);
	} else if (w[0] == "K" || w[0] == "U") {
		// The key is queued and reads as pressed only during the first frame of the following run.
		Engine.Press(Enum.Parse<KeyCode>(w[0]));
	} else if (w[0] == "pref" && w.Length == 3) {
		// A whole number is stored as an int and anything else as a float, and GetFloat reads an
		// int entry as 0, so a float pref needs a decimal point, as in "pref crimerate 1.0".
		if (int.TryParse(w[2], out int i)) PlayerPrefs.SetInt(w[1], i);
		else PlayerPrefs.SetFloat(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
	} else {
		// Only a one-word line can match: the first behaviour in scene order, active or not, whose
		// own class declares a public parameterless method of that name.
		var call = w.Length > 1 ? default : Engine.scene.SelectMany(g => g.components.OfType<MonoBehaviour>())
			.Select(b => (b, m: b.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
			.FirstOrDefault(c => c.m != null);
		if (call.m == null) {
			Console.WriteLine("unknown command: " + line);
			continue;
		}
		try {
			call.m.Invoke(call.b, null);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(e.InnerException);
		}
	}
	Engine.Run(seconds);
	Console.WriteLine(scene.Status());
}
Engine.Quit();
