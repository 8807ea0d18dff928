// Stand-ins for the small plug-ins the scripts call: the Cartoon FX effect components, UniGifTexture,
// UniLocalNotification (the phone's local notifications), PlayerPrefsX and CSVReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Stand-in for the effect component that stops a looped effect: nothing loops here.</summary>
public class CFX3_AutoStopLoopedEffect : MonoBehaviour {
}

/// <summary>Stand-in for the effect component that removes a finished effect: it goes after 1 s.</summary>
public class CFX_AutoDestructShuriken : MonoBehaviour {
	void Start() { Invoke("Finish", 1f); }
	void Finish() { Destroy(gameObject); }
}

/// <summary>Stand-in for the GIF player: it keeps the path it was given and whether it plays.</summary>
public class UniGifTexture : MonoBehaviour {
	public string gifPath;
	public bool isPlaying;

	public void Stop() { isPlaying = false; }

	public IEnumerator SetGifFromUrlCoroutine(string path, bool autoPlay = true) {
		gifPath = path;
		isPlaying = autoPlay;
		yield break;
	}
}

/// <summary>Stand-in for the phone's local notifications: permitted, and kept in a list.</summary>
public static class UniLocalNotification {
	public static List<string> registered = new List<string>();

	public static void Initialize() { }
	public static bool IsLocalNotificationPermitted() { return true; }

	public static void Register(int delaySeconds, string message, string title) {
		registered.Add(title + ": " + message + " in " + delaySeconds + " s");
		World.Log("notification " + registered.Last());
	}
}

/// <summary>Stand-in for PlayerPrefsX: bools and int arrays stored through PlayerPrefs.</summary>
public static class PlayerPrefsX {
	public static bool GetBool(string key, bool defaultValue = false) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		string stored = PlayerPrefs.GetString(key, string.Empty);
		return stored == string.Empty ? Enumerable.Repeat(defaultValue, defaultSize).ToArray()
			: stored.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] values) { PlayerPrefs.SetString(key, string.Join(",", values)); }
}

/// <summary>Stand-in for CSVReader: a grid [column, row] of the comma-separated fields.</summary>
public static class CSVReader {
	/// <summary>Row 0 is the header; the grid has one empty row more than the text has lines.</summary>
	public static string[,] SplitCsvGrid(string text) {
		var lines = text.Replace("\r", "").TrimEnd('\n').Split('\n').Select(l => l.Split(',')).ToArray();
		var grid = new string[lines.Max(l => l.Length), lines.Length + 1];
		for (int row = 0; row < lines.Length; row++) {
			for (int col = 0; col < lines[row].Length; col++) grid[col, row] = lines[row][col];
		}
		return grid;
	}
}
