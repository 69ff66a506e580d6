// Stand-in for the Unity player: the host side that loads scenes by registered builders, runs
// frames (Start, FixedUpdate and 2D box physics, Update, Invoke, coroutines) and calls the
// scripts' messages by name. The start (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const int ScreenWidth = 960, ScreenHeight = 640, PlayerLayer = 8;
		public const float FrameTime = 1 / 60f, FixedTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		internal static string sceneName = "";
		static string pending;
		static float fixedClock;
		static int frame;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public float due; public int frame; }

		// The scene's objects, in creation order.
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		// A prefab: an object outside the scene, for Instantiate.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		// A fresh start: no objects, no time passed, no input.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.Remove();
			invokes.Clear();
			routines.Clear();
			contacts.Clear();
			sceneName = "";
			pending = null;
			fixedClock = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.held = Input.wasHeld = false;
		}

		internal static void Load(string name)
		{
			if (scenes.ContainsKey(name)) pending = name;
			else Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			StartAll();
			for (fixedClock += Time.deltaTime; fixedClock > FixedTime - 1e-5f; fixedClock -= FixedTime)
			{
				Broadcast("FixedUpdate");
				Physics();
			}
			StartAll();
			Broadcast("Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			foreach (Routine r in routines.Where(r => r.due <= Time.time && r.frame < frame).ToList()) Step(r);
			if (pending != null)
			{
				sceneName = pending;
				pending = null;
				foreach (GameObject go in objects.Where(o => !o.keep && o.transform.parent == null).ToList()) go.Remove();
				invokes.RemoveAll(i => i.owner.destroyed);
				routines.RemoveAll(r => r.owner.destroyed);
				scenes[sceneName]();
			}
			Input.wasHeld = Input.held;
		}

		static void StartAll()
		{
			List<MonoBehaviour> ready;
			while ((ready = components.OfType<MonoBehaviour>().Where(c => !c.started && c.gameObject.activeInHierarchy).ToList()).Count > 0)
				foreach (MonoBehaviour c in ready)
				{
					c.started = true;
					if (!c.destroyed) Call(c, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList())
				if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		// Runs a coroutine to its next yield: WaitForSeconds waits in scaled time, anything else a frame.
		static void Step(Routine r)
		{
			r.frame = frame;
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) routines.Remove(r);
			else r.due = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
		}

		// Overlaps of the active boxes: triggers get Enter, Stay and Exit, solid pairs CollisionEnter, and a solid box pushes a Rigidbody2D out.
		static void Physics()
		{
			var boxes = components.OfType<BoxCollider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					var (_, _, ox, oy) = Depth(a, b);
					if (ox <= 0 || oy <= 0) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger, begun = !contacts.Contains((a, b));
					if (trigger) Pair(a, b, begun ? "OnTriggerEnter2D" : "OnTriggerStay2D");
					else
					{
						Push(a, b);
						if (!begun) continue;
						Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			foreach (var (a, b) in contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Pair(a, b, "OnTriggerExit2D");
			contacts = now;
		}

		// A solid box keeps out an object with a Rigidbody2D: it moves back along the axis of the smaller overlap.
		static void Push(BoxCollider2D a, BoxCollider2D b)
		{
			bool bodyA = a.GetComponent<Rigidbody2D>() != null;
			if (bodyA == (b.GetComponent<Rigidbody2D>() != null)) return;
			if (!bodyA) (a, b) = (b, a);
			var (dx, dy, ox, oy) = Depth(a, b);
			Vector3 p = a.transform.position;
			if (ox < oy) p.x += Math.Sign(dx) * ox;
			else p.y += Math.Sign(dy) * oy;
			a.transform.position = p;
		}

		static void Pair(BoxCollider2D a, BoxCollider2D b, string message)
		{
			Send(a.gameObject, message, b);
			Send(b.gameObject, message, a);
		}

		// a's centre less b's, and how far the boxes reach into each other on each axis.
		static (float dx, float dy, float ox, float oy) Depth(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			float dx = pa.x + a.offset.x - pb.x - b.offset.x, dy = pa.y + a.offset.y - pb.y - b.offset.y;
			return (dx, dy, (a.size.x + b.size.x) / 2 - Math.Abs(dx), (a.size.y + b.size.y) / 2 - Math.Abs(dy));
		}

		// A message to every script on an active object that has it; none is no error.
		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour c in go.components.OfType<MonoBehaviour>().ToList())
				if (go.activeInHierarchy && !c.destroyed) Call(c, message, arg);
		}

		// Calls a method by name, private or inherited, with the argument if it takes one.
		internal static object Call(Component target, string name, object arg = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}
}
