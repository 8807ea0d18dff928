using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, plays the opening, then reads one command a line:
/// "object method [number]" sends a tap or event, "wait seconds" runs game time, "quit" stops.
/// After each step it prints the labels that changed and what was heard, shown or opened.
/// </summary>
public static class Program {
	static Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();

	public static void Main() {
		Scene.Build();
		World.Run(5);
		Report();
		string line;
		while ((line = Console.ReadLine()) != null) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			Console.WriteLine("> " + line);
			try {
				if (words[0] == "wait") {
					World.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
				} else {
					var target = GameObject.Find(words[0]);
					object value = words.Length > 2 ? double.Parse(words[2], CultureInfo.InvariantCulture) : null;
					if (target == null) Console.WriteLine("no active object " + words[0]);
					else if (words.Length < 2 || !target.SendMessage(words[1], value)) Console.WriteLine("no such method on " + words[0]);
					World.Step();
				}
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
			Report();
		}
		foreach (var obj in World.All) obj.SendMessage("OnApplicationQuit");
	}

	static void Report() {
		foreach (var label in World.All.SelectMany(o => o.GetComponents<UILabel>())) {
			if (shown.TryGetValue(label, out var before) && before == label.text) continue;
			if (before != null || label.text != string.Empty) Console.WriteLine("  " + label.gameObject.name + ": " + label.text.Replace("\n", " / ").Trim());
			shown[label] = label.text;
		}
		foreach (var e in World.events) Console.WriteLine("  [" + e + "]");
		World.events.Clear();
	}
}
