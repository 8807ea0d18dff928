// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the frame loop with
// Awake/Start/Update, Invoke, coroutines, SendMessage and deferred Destroy, run in simulated time.
// No rendering, physics or input device: World is the stand-in's own entry that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>The one world of objects and the simulated clock: 30 frames a second.</summary>
	public static class World {
		/// <summary>
		/// Every Step adds one frame, so World.time moves in steps of 1/30 second: 15 frames give
		/// 0.5 and 150 frames give 5.0.
		/// </summary>
		public const int FPS = 30;
		public static int frame;
		public static double time { get { return frame / (double)FPS; } }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Timed> timers = new List<Timed>();
		/// <summary>What the screen and speakers gave: sounds, ads, opened URLs, notifications.</summary>
		public static List<string> events = new List<string>();

		internal class Timed {
			public double due;
			public MonoBehaviour owner;
			public Func<bool> step; // true when finished
			public Func<bool> ready = () => true;
			public string method; // set by Invoke
		}

		public static void Log(string what) { events.Add(what); }

		public static IEnumerable<GameObject> All { get { return objects.ToList(); } }

		public static void Clear() {
			objects.Clear(); toDestroy.Clear(); timers.Clear(); events.Clear();
			iTween.tweens.Clear();
			GoogleMobileAds.Api.BannerView.all.Clear();
			GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
			UniLocalNotification.registered.Clear();
			frame = 0;
		}

		static IEnumerable<MonoBehaviour> Live() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Step() {
			List<MonoBehaviour> list;
			while ((list = Live().Where(b => !b.awoken).ToList()).Count > 0) {
				foreach (var b in list) { b.awoken = true; b.Call("Awake"); }
			}
			foreach (var b in Live().Where(b => b.enabled && !b.started)) {
				b.started = true; b.Call("Start");
			}
			foreach (var b in Live().Where(b => b.enabled && b.started)) b.Call("Update");
			foreach (var t in timers.Where(t => t.due <= time + 1e-6 && t.ready()).ToList()) {
				if (t.owner.destroyed || t.step()) timers.Remove(t);
			}
			iTween.Run();
			foreach (var o in toDestroy.ToList()) o.DestroyNow();
			toDestroy.Clear();
			frame++;
		}

		public static void Run(double seconds) {
			int end = frame + (int)Math.Round(seconds * FPS);
			while (frame < end) Step();
		}

		internal static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Method(Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			if (!methods.TryGetValue(key, out var m)) {
				for (var t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				}
				methods[key] = m;
			}
			return m;
		}
	}

	public class Object {
		public string name;
		/// <summary>
		/// Unity overloads == so that a destroyed object compares equal to null. This stub has no
		/// such overload: it only sets this flag, and a reference to a destroyed object stays
		/// non-null.
		/// </summary>
		internal bool destroyed;

		public static T Instantiate<T>(T original) where T : Object {
			// Unity's Instantiate copies any Object, components included. This stub casts the
			// argument to GameObject, so passing a component throws InvalidCastException.
			return (T)(Object)((GameObject)(Object)original).Clone(null);
		}
		public static void Destroy(Object obj) {
			if (obj != null) World.toDestroy.Add(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		internal virtual void DestroyNow() { destroyed = true; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal List<Transform> children = new List<Transform>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			foreach (var t in components) AddComponent(t);
			World.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}
		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public static GameObject Find(string name) {
			return World.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Calls the method by name on each MonoBehaviour; false when none has it.</summary>
		public bool SendMessage(string method, object value = null) {
			// Unity's SendMessage returns nothing and by default logs an error when no script has
			// the method. This version instead returns whether any behaviour had the method.
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				var m = World.Method(b.GetType(), method, 1) ?? World.Method(b.GetType(), method, 0);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				var type = ps.Length == 0 ? null : ps[0].ParameterType;
				object[] args = type == null ? null : new[] { value == null || type.IsInstanceOfType(value) ? value
					: type.IsEnum ? Enum.ToObject(type, Convert.ToInt64(value)) : Convert.ChangeType(value, type) };
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return found;
		}

		internal GameObject Clone(Transform parent) {
			var copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = parent == null ? transform.position : transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (var c in components.Skip(1)) {
				var cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
			}
			foreach (var child in children.ToList()) child.gameObject.Clone(copy.transform);
			return copy;
		}

		internal override void DestroyNow() {
			foreach (var c in children.ToList()) c.gameObject.DestroyNow();
			transform.parent = null;
			World.objects.Remove(this);
			foreach (var c in components) c.destroyed = true;
			destroyed = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
		internal override void DestroyNow() { destroyed = true; gameObject.components.Remove(this); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal bool done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal void Call(string method) {
			var m = World.Method(GetType(), method, 0);
			if (m == null) return;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal override Component Copy() {
			var c = (MonoBehaviour)base.Copy();
			c.awoken = c.started = false;
			return c;
		}

		public void Invoke(string methodName, float time) {
			World.timers.Add(new World.Timed { due = World.time + time, owner = this, method = methodName, step = () => { Call(methodName); return true; } });
		}

		public void CancelInvoke(string methodName) {
			World.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)World.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		/// <summary>Runs the first step now, then resumes after what each yield returns.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine();
			var t = new World.Timed { owner = this };
			t.step = () => {
				if (!routine.MoveNext()) { co.done = true; return true; }
				var y = routine.Current;
				t.due = World.time + (y is WaitForSeconds w ? w.seconds : 1.0 / World.FPS);
				t.ready = y is Coroutine inner ? () => inner.done : () => true;
				return false;
			};
			if (!t.step()) World.timers.Add(t);
			return co;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Quaternion rotation {
			get { return new Quaternion { euler = eulerAngles }; }
			set { eulerAngles = value.euler; }
		}
		public Vector3 position {
			// Unity applies the parent's rotation and scale to the local position. This stub only
			// adds the parent's position, so rotated or scaled parents give other world positions
			// than in Unity.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent {
			get { return parentT; }
			set {
				var world = position;
				if (parentT != null) parentT.gameObject.children.Remove(this);
				parentT = value;
				if (value != null) value.gameObject.children.Add(this);
				position = world;
			}
		}
		public int childCount { get { return gameObject.children.Count; } }
		public Transform GetChild(int index) { return gameObject.children[index]; }
		public IEnumerator GetEnumerator() { return gameObject.children.ToList().GetEnumerator(); }

		/// <summary>Finds a descendant by a path of names, inactive ones too.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (var part in path.Split('/')) {
				t = t?.gameObject.children.FirstOrDefault(c => c.gameObject.name == part);
			}
			return t;
		}
	}
}
