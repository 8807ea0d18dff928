// Stand-in for the iTween tweening library: a small working replacement with the calls and keys the
// scripts use. Tweens run in World's frames after their delay, ease by their type, and call onupdate
// and oncomplete by name through SendMessage on the target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween {
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeOutBack, easeInBack }

	/// <summary>
	/// iTween adds each tween to its target as a component. Here all tweens sit in this one static
	/// list, which World.Step runs after the timers.
	/// </summary>
	internal static List<Tween> tweens = new List<Tween>();

	internal class Tween {
		public GameObject target;
		public string kind;
		public Hashtable args;
		public double start;
		public bool begun;
		public Vector3 from, to;
	}

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }
	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "position", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Add(target, "rotation", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Add(target, "shake", args); }

	static void Add(GameObject target, string kind, Hashtable args) {
		tweens.Add(new Tween { target = target, kind = kind, args = args, start = World.time + Number(args, "delay", 0f) });
	}

	static float Number(Hashtable args, string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static float Ease(EaseType type, float t) {
		const float s = 1.70158f;
		switch (type) {
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return -t * (t - 2);
		case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
		case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
		default: return t;
		}
	}

	static Vector3 Current(Tween tw, bool local) {
		var tr = tw.target.transform;
		switch (tw.kind) {
		case "scale": return tr.localScale;
		case "rotation": return tr.eulerAngles;
		default: return local ? tr.localPosition : tr.position;
		}
	}

	static void Apply(Tween tw, bool local, Vector3 v) {
		var tr = tw.target.transform;
		if (tw.kind == "scale") tr.localScale = v;
		else if (tw.kind == "rotation") tr.eulerAngles = v;
		else if (local) tr.localPosition = v;
		else tr.position = v;
	}

	internal static void Run() {
		foreach (var tw in tweens.ToList()) {
			var args = tw.args;
			if (tw.target.destroyed) { tweens.Remove(tw); continue; }
			if (World.time + 1e-6 < tw.start || !tw.target.activeInHierarchy) continue;
			bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
			if (!tw.begun) {
				tw.begun = true;
				tw.start = World.time;
				if (tw.kind == "value") {
					tw.from = new Vector3(Number(args, "from", 0f), 0);
					tw.to = new Vector3(Number(args, "to", 0f), 0);
				} else {
					tw.from = tw.to = Current(tw, local);
					if (args.ContainsKey(tw.kind)) tw.to = (Vector3)args[tw.kind];
					string[] axes = { "x", "y", "z" };
					for (int i = 0; i < 3; i++) tw.to[i] = Number(args, axes[i], tw.kind == "shake" ? 0f : tw.to[i]);
				}
			}
			float time = Number(args, "time", 1f);
			float t = time <= 0 ? 1f : Math.Min(1f, (float)((World.time - tw.start) / time));
			// Without an easetype this stub eases linearly. iTween's own default ease is
			// easeOutExpo.
			var ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
			Vector3 v;
			if (t >= 1f) v = tw.kind == "shake" ? tw.from : tw.to;
			else if (tw.kind == "shake") v = tw.from + new Vector3(tw.to.x * UnityEngine.Random.Range(-1f, 1f), tw.to.y * UnityEngine.Random.Range(-1f, 1f), tw.to.z * UnityEngine.Random.Range(-1f, 1f));
			else v = tw.from + (tw.to - tw.from) * Ease(ease, t);
			if (tw.kind == "value") {
				if (args.ContainsKey("onupdate")) tw.target.SendMessage((string)args["onupdate"], v.x);
			} else {
				Apply(tw, local, v);
			}
			if (t >= 1f) {
				tweens.Remove(tw);
				if (args.ContainsKey("oncomplete")) tw.target.SendMessage((string)args["oncomplete"]);
			}
		}
	}
}
