// Stand-in for the Unity engine (UnityEngine): value types, the components the game uses, assets,
// PlayerPrefs, Application, Input, gravity settings and WWW. Nothing is drawn or simulated: each
// component keeps what the scripts set, and sounds, ads and URLs are written to World.events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		/// <summary>
		/// Any index other than 0 or 1 reads or writes z here; Unity throws for an index outside 0
		/// to 2.
		/// </summary>
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Quaternion {
		internal Vector3 euler;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>Both ends are included.</summary>
		public static float Range(float min, float max) { return min + (float)random.Next(0, 1000001) / 1000000f * (max - min); }
	}

	// Components

	public class Renderer : Component {
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		internal override Component Copy() {
			var c = (Animator)base.Copy();
			c.bools = new Dictionary<string, bool>(bools);
			return c;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; World.Log("music " + clip?.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { World.Log("sound " + clip?.name); }
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
	}

	public class HingeJoint : Component {
		public Rigidbody connectedBody;
	}

	public class Collider : Component {
		public bool enabled = true;
	}
	public class SphereCollider : Collider { }
	public class BoxCollider : Collider { }
	public class Collider2D : Behaviour { }

	public class ParticleSystem : Component {
		public bool loop;
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
	}

	public class Collision {
		public Vector3 relativeVelocity;
	}

	public class Collision2D {
		public Vector2 relativeVelocity;
	}

	// Assets

	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Texture2D texture;
		/// <summary>
		/// The rect and the pivot are ignored here, while Unity uses them to cut the sprite and
		/// place its pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}

	public class AudioClip : Object { }

	public class TextAsset : Object {
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources {
		/// <summary>The game's art is not in this repository: a blank sprite named after the path.</summary>
		public static T Load<T>(string path) where T : Object {
			// Any path gives a sprite here, where Unity gives null for a path with no asset. Types
			// other than Sprite always give null.
			return typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
		}
	}

	// Services

	/// <summary>Keeps values in memory; Save writes them to a file that the next start reads back.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Data {
			get {
				if (data == null) {
					data = new Dictionary<string, object>();
					if (System.IO.File.Exists(File)) {
						foreach (var line in System.IO.File.ReadAllLines(File)) {
							var f = line.Split('\t');
							data[f[0]] = f[1] == "i" ? int.Parse(f[2]) : (object)f[2];
						}
					}
				}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void DeleteAll() { data = new Dictionary<string, object>(); }

		/// <summary>
		/// Only this call writes the file here; Unity also writes its preferences when the
		/// application quits.
		/// </summary>
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Data.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
	}

	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "capsuletoy");
		/// <summary>No browser here: the URL goes to World.events for the start to show.</summary>
		public static void OpenURL(string url) { World.Log("url " + url); }
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public static class Input {
		/// <summary>The device's tilt; the start or a test sets it.</summary>
		public static Vector3 acceleration = new Vector3(0, -1, 0);
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.8f, 0);
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.8f);
	}

	/// <summary>Reads a file:// (query ignored) or http:// URL at once; a coroutine resumes on the next frame.</summary>
	public class WWW {
		public string error;
		public string text;
		public Texture2D texture;

		public WWW(string url) {
			try {
				byte[] bytes;
				if (url.StartsWith("file://")) {
					// A relative path is taken from the program's folder, where the build copies the files.
					bytes = System.IO.File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, url.Substring(7).Split('?')[0]));
				} else {
					using (var client = new HttpClient()) bytes = client.GetByteArrayAsync(url).Result;
				}
				text = Encoding.UTF8.GetString(bytes);
				bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				// Only a PNG's width and height are read from its header. A JPEG, which Unity
				// decodes, gets an 8x8 texture here, like any other data.
				texture = png ? new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { name = url } : new Texture2D(8, 8);
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public bool interactable = true;
	}
}
