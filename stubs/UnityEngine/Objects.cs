// A stand-in for the Unity engine, not Unity: objects, components and scripts, with only the members
// that the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>Copies the object with its components and their field values into the loaded scene.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (Component c in original.components)
				copy.Add(c.Copy());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Message(copy, "Awake");
			return copy;
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			((GameObject)obj).destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();
		internal bool kept, destroyed;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.activeSelf && o.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(this, null, routine);
		}

		public void StartCoroutine(string methodName) {
			Engine.Run(this, methodName, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
		}

		/// <summary>Stops the coroutines started under that name on this script, the one running included.</summary>
		public void StopCoroutine(string methodName) {
			Engine.Stop(this, methodName);
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Not a component of its object's list here: each object has its own.</summary>
	public class Transform {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 right => rotation * new Vector3(1, 0, 0);
	}

	/// <summary>An orthographic camera of size 5 on a 480×800 screen, whose origin is the bottom left.</summary>
	public class Camera : Behaviour {
		const float pixelsPerUnit = 800 / (2 * 5f);

		public static Camera main => Engine.objects.Find(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 240) / pixelsPerUnit, c.y + (position.y - 400) / pixelsPerUnit, c.z + position.z);
		}
	}

	/// <summary>Mass 1; the engine's physics step applies gravity and the forces added since the last one.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		internal Vector2 force;

		public void AddForce(Vector2 force) {
			this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public class SpriteRenderer : Behaviour {
	}

	/// <summary>A blank clip: only its name and length.</summary>
	public class AudioClip : Object {
		public float length;
	}

	/// <summary>Makes no sound: a clip plays for its length.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		double started = double.NegativeInfinity;

		public bool isPlaying => clip != null && Engine.time < started + clip.length;

		public void Play() {
			started = Engine.time;
		}
	}
}
