// Stand-in for the Unity engine (UnityEngine and its UI, SceneManagement and EventSystems parts):
// only the members the game's scripts call. Engine.cs beside it is the host side that runs them.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals(null) here. Unity's
		/// Equals, like its ==, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			clone.transform.position = position;
			clone.Wake();
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Destruction happens at once here. Unity destroys the object after the current Update
			// loop, before rendering.
			if (obj is GameObject go) go.Remove();
			else ((Component)obj).Remove();
		}

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }

		public static Object FindObjectOfType(Type type)
		{
			return Engine.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		internal bool keep;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			if (inScene) Engine.objects.Add(this);
			transform = Attach(new Transform());
		}

		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// No OnEnable or OnDisable is sent here, whereas Unity sends them when the active state
		/// changes.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component
		{
			T c = Attach(Activator.CreateInstance<T>());
			// A component added to an inactive object never gets Awake here, even once the object
			// is activated. Unity calls Awake when the object first becomes active.
			if (inScene && activeInHierarchy) Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, object value = null) { Engine.Send(this, methodName, value); }

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene) Engine.components.Add(c);
			return c;
		}

		internal GameObject Clone(Transform parent)
		{
			var go = new GameObject(parent == null ? name + "(Clone)" : name, true) { tag = tag, layer = layer, activeSelf = activeSelf };
			go.transform.SetParent(parent);
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform)) go.Attach(c.Copy());
			foreach (Transform child in transform.children) child.gameObject.Clone(go.transform);
			return go;
		}

		internal void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) Engine.Call(c, "Awake");
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
		}

		internal void Remove()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
			foreach (Component c in components.ToArray()) c.Remove();
			transform.SetParent(null);
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		// A clone of a prefab's component: the copy shares no state with the original.
		internal virtual Component Copy()
		{
			var c = (Component)MemberwiseClone();
			c.started = false;
			return c;
		}

		internal void Remove()
		{
			destroyed = true;
			gameObject.components.Remove(this);
			Engine.components.Remove(this);
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName)); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Parent scale and rotation are ignored, and world position is just the sum of local
			// positions up the chain. Unity applies both.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		// Keeps the world position, as Unity does.
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			position = world;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Equal within 1e-5, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float dist = d.magnitude;
			return dist <= maxDistanceDelta || dist == 0 ? target : current + d / dist * maxDistanceDelta;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class LayerMask
	{
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : layer == Engine.PlayerLayer ? "Player" : ""; }
	}

	public class HideInInspector : Attribute { }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.gameObject.activeInHierarchy); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			// The screen is fixed at 960 by 640, and the camera is treated as orthographic
			// whatever its flag says, unlike Unity.
			float height = orthographicSize * 2, width = height * Engine.ScreenWidth / Engine.ScreenHeight;
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * width, p.y + (v.y - 0.5f) * height, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Engine.ScreenWidth, s.y / Engine.ScreenHeight, s.z)); }
	}

	public static class Input
	{
		internal static bool held, wasHeld;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 exists here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

		// Host side: the button and the pointer (screen pixels, origin bottom-left) for the next frame.
		public static void SetMouse(bool down, Vector3 position) { held = down; mousePosition = position; }
	}

	// Assets are the files under Resources/ beside the program, found by name without extension.
	public static class Resources
	{
		static string Find(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			return Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			string file = Find(path);
			if (file == null) return null;
			// Any type but TextAsset is loaded as an AudioClip, so asking for another type gives
			// null. Unity returns an asset of the requested type.
			Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new AudioClip();
			asset.name = Path.GetFileName(path);
			return asset as T;
		}

		// A sheet is one sprite, its bounds the PNG's pixel size (IHDR width and height) / 100.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string file = Find(path);
			if (file == null) return new T[0];
			byte[] png = File.ReadAllBytes(file);
			var size = new Vector3(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) / 100f, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) / 100f, 0);
			// Unity returns every sprite sliced from the sheet; here there is always exactly one.
			return new[] { new Sprite { name = Path.GetFileName(path) + "_0", bounds = new Bounds { size = size } } as T };
		}
	}

	public class TextAsset : Object { public string text; }
	public class AudioClip : Object { }
	public class Sprite : Object { public Bounds bounds; }

	// The sound device's stand-in: it prints the clip it starts.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying) Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) Debug.Log("[sound] stop " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip c) { Debug.Log("[sound] " + c.name); }
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }

		internal override Component Copy()
		{
			var a = (Animator)base.Copy();
			a.bools = new Dictionary<string, bool>(bools);
			return a;
		}
	}

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer { public int sortingOrder; }
	public class CanvasRenderer : Component
	{
		public float alpha = 1;
		public void SetAlpha(float value) { alpha = value; }
	}

	public class Rigidbody2D : Component { }
	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}
	public class Collision2D { public GameObject gameObject; }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction { }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour { public Color color = new Color(1, 1, 1); }
	public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
	}
}
