// A stand-in for the Unity engine, not Unity: the frame, coroutines, the physics step and level
// loading, kept plain, so that the game's scripts run headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the stand-in: the registered scenes, the objects in the loaded one and the frame.
	/// </summary>
	public static class Engine {
		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static int? pending;
		static int frame;
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static double time => frame * Time.deltaTime;

		class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double wake;
			public bool stopped;
		}

		/// <summary>Empties the engine, as a new run of the game finds it.</summary>
		public static void Reset() {
			objects.Clear();
			routines.Clear();
			touching.Clear();
			PlayerPrefs.ints.Clear();
			pending = null;
			quit = false;
		}

		/// <summary>Runs one frame; input is what the player does in it, once the new scripts have started.</summary>
		public static void Frame(Action input = null) {
			frame++;
			foreach (GameObject o in objects.ToArray())
				foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>())
					if (!m.started && o.activeSelf) {
						m.started = true;
						Send(m, "Start");
					}
			input?.Invoke();
			Message("FixedUpdate");
			Physics();
			Message("Update");
			foreach (Routine r in routines.ToArray())
				if (time >= r.wake - 1e-6)
					Resume(r);
			Sweep();
			Input.mouseDown = false;
			Input.key = KeyCode.None;
			LoadPending();
		}

		/// <summary>Loads the level that was asked for, and the one its Awake asks for, if any.</summary>
		public static void LoadPending() {
			while (pending != null) {
				int index = pending.Value;
				pending = null;
				foreach (GameObject o in objects)
					o.destroyed |= !o.kept;
				Sweep();
				Application.loadedLevel = index;
				int kept = objects.Count;
				scenes[index].Value();
				foreach (GameObject o in objects.Skip(kept).ToArray())
					Message(o, "Awake");
			}
		}

		static void Sweep() {
			objects.RemoveAll(o => o.destroyed);
			routines.RemoveAll(r => r.owner.gameObject.destroyed);
		}

		static void Message(string name) {
			foreach (GameObject o in objects.ToArray())
				Message(o, name);
		}

		/// <summary>Calls the method of that name, private ones too, on each script of an active object.</summary>
		public static void Message(GameObject o, string name, params object[] args) {
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>())
				Send(m, name, args);
		}

		/// <summary>The script's method of that name, private ones too, as the engine finds its messages.</summary>
		internal static MethodInfo Method(MonoBehaviour m, string name) {
			return m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		static void Send(MonoBehaviour m, string name, params object[] args) {
			MethodInfo method = Method(m, name);
			if (method == null || !m.gameObject.activeSelf)
				return;
			try {
				if (method.Invoke(m, args) is IEnumerator body)
					Run(m, null, body);
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
			}
		}

		static void Log(Exception e) {
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
		}

		internal static void Run(MonoBehaviour owner, string name, IEnumerator body) {
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Resume(r);
		}

		internal static void Stop(MonoBehaviour owner, string name) {
			foreach (Routine r in routines.Where(r => r.owner == owner && r.name == name).ToArray()) {
				r.stopped = true;
				routines.Remove(r);
			}
		}

		static void Resume(Routine r) {
			bool more = false;
			if (r.owner.gameObject.activeSelf) {
				try {
					more = r.body.MoveNext();
				} catch (Exception e) {
					Log(e);
				}
			}
			if (!more || r.stopped)
				routines.Remove(r);
			else
				r.wake = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
		}

		/// <summary>
		/// Moves each body by gravity and its forces, then tells the scripts of both sides about each pair of
		/// boxes that began to overlap. There is no collision response.
		/// </summary>
		static void Physics() {
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject o in objects.Where(o => o.activeSelf)) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D>();
				if (body != null) {
					body.velocity = new Vector2(body.velocity.x + body.force.x * Time.deltaTime,
						body.velocity.y + (body.force.y - 9.81f * body.gravityScale) * Time.deltaTime);
					body.force = new Vector2(0, 0);
					o.transform.position += (Vector3)body.velocity * Time.deltaTime;
				}
				Collider2D c = o.GetComponent<Collider2D>();
				if (c != null && c.enabled)
					colliders.Add(c);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> begun = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b)) {
						now.Add((a, b));
						if (!touching.Contains((a, b)))
							begun.Add((a, b));
					}
				}
			touching = now;
			foreach ((Collider2D a, Collider2D b) in begun) {
				bool trigger = a.isTrigger || b.isTrigger;
				Message(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D { collider = b });
				Message(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D { collider = a });
			}
		}

		static bool Overlap(Collider2D a, Collider2D b) {
			Vector3 p = a.transform.position, q = b.transform.position;
			return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
		}
	}
}
