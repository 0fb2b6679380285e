// The engine's stand-in: Unity is the host and is not rebuilt here. Objects, components, scripts
// and their messages, with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool dead { get { return destroyed; } }

		public static implicit operator bool(Object obj) { return obj != null && !obj.dead; }

		static GameObject Of(Object obj) { return obj as GameObject ?? ((Component)obj).gameObject; }

		/// <summary>
		/// Only a GameObject can be cloned here; passing a component throws an
		/// InvalidCastException, whereas Unity clones the component's object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) {
			var clone = ((GameObject)original).Clone(null);
			clone.Wake();
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var clone = ((GameObject)original).Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.Wake();
			return clone;
		}

		// Takes effect at the frame's end, or t seconds on.
		public static void Destroy(Object obj, float t = 0) {
			// A component passed here takes its whole object with it, unlike Unity, which removes
			// only that component.
			var target = Of(obj);
			Application.Later(t, () => GameObject.Kill(new[] { target }));
		}

		public static void DontDestroyOnLoad(Object target) { Of(target).kept = true; }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal override bool dead { get { return gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resume;
		}
		static List<Routine> routines = new List<Routine>();

		internal bool Call(string method, object value = null) {
			var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length < 2);
			if (m == null)
				return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
			return true;
		}

		public void Invoke(string methodName, float time) {
			Application.Later(time, () => { if (this) Call(methodName); });
		}

		public void StartCoroutine(IEnumerator routine) { Run(new Routine { owner = this, steps = routine }); }

		public void StartCoroutine(string methodName, object value) {
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Run(new Routine { owner = this, steps = (IEnumerator)m.Invoke(this, new[] { value }) });
		}

		// The first step runs at once.
		static void Run(Routine r) {
			if (Step(r))
				routines.Add(r);
		}

		static bool Step(Routine r) {
			if (!r.steps.MoveNext())
				return false;
			var wait = r.steps.Current as WaitForSeconds;
			r.resume = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
			return true;
		}

		// A routine whose object is off or gone is dropped.
		internal static void StepAll() {
			foreach (var r in routines.ToArray())
				if (!r.owner || !r.owner.gameObject.active || (Time.time >= r.resume && !Step(r)))
					routines.Remove(r);
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> roots = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool self = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = new Transform { gameObject = this };
			this.components.Add(transform);
			roots.Add(this);
			foreach (var type in components)
				AddComponent(type);
		}

		// On while it and all its parents are.
		public bool active {
			get { return self && (!transform.parent || transform.parent.gameObject.active); }
			set { self = value; Wake(); }
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Wake();
			return c;
		}

		/// <summary>
		/// Any tag string is accepted, and one that no live object carries gives null; Unity throws
		/// for a tag not defined in its tag settings.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Live().FirstOrDefault(g => g.tag == tag); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (var script in components.OfType<MonoBehaviour>().ToArray())
				received |= script.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Runs Awake on the scripts of active objects that have not had it, but not while a level
		// is being built.
		internal void Wake() {
			if (Application.loading || !active)
				return;
			foreach (var script in Tree(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
				if (!script.awoken) {
					script.awoken = true;
					script.Call("Awake");
				}
		}

		internal List<GameObject> Tree(bool onlyActive) {
			var list = new List<GameObject>();
			if (!onlyActive || self) {
				list.Add(this);
				foreach (var child in transform.children)
					list.AddRange(child.gameObject.Tree(onlyActive));
			}
			return list;
		}

		internal static List<GameObject> Live() { return roots.ToArray().SelectMany(g => g.Tree(true)).ToList(); }
		internal static List<T> Live<T>() { return Live().SelectMany(g => g.components.OfType<T>()).ToList(); }

		// Marks the whole batch gone before any OnDisable runs.
		internal static void Kill(IEnumerable<GameObject> batch) {
			var gone = batch.Where(g => !g.destroyed).ToList();
			var disabled = gone.SelectMany(g => g.active ? g.Tree(true) : new List<GameObject>())
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var g in gone) {
				foreach (var part in g.Tree(false))
					part.destroyed = true;
				if (g.transform.parent)
					g.transform.parent.children.Remove(g.transform);
				else
					roots.Remove(g);
			}
			// Only OnDisable is called, and only on scripts whose objects were active; Unity also
			// calls OnDestroy on every destroyed script.
			foreach (var script in disabled)
				script.Call("OnDisable");
		}

		// Copies the object with its children: public fields of each component, a renderer's
		// material copied; only the copy's root is named "(Clone)".
		internal GameObject Clone(Transform parent) {
			var copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag, self = self };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (var c in components.Where(c => !(c is Transform))) {
				var n = (Component)Activator.CreateInstance(c.GetType());
				// Values are copied as they stand, so a field pointing at part of the original
				// still points at the original; Unity points such fields at the copy's matching
				// part and copies serialized fields, not simply public ones.
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(n, f.GetValue(c));
				n.gameObject = copy;
				var r = n as Renderer;
				if (r != null)
					r.material = new Material(r.material);
				copy.components.Add(n);
			}
			foreach (var child in transform.children.ToArray())
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform m_Parent;

		// Keeps the local values.
		public Transform parent {
			get { return m_Parent; }
			// Unity's parent setter keeps the world position and rotation instead, changing the
			// local values.
			set {
				if (m_Parent) m_Parent.children.Remove(this); else GameObject.roots.Remove(gameObject);
				m_Parent = value;
				if (m_Parent) m_Parent.children.Add(this); else GameObject.roots.Add(gameObject);
			}
		}

		Vector3 ToParent(Vector3 p) {
			return localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
		}

		public Vector3 position {
			get { return parent ? parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parent ? parent.InverseTransformPoint(value) : value; }
		}

		public Vector3 TransformPoint(Vector3 p) { return parent ? parent.TransformPoint(ToParent(p)) : ToParent(p); }

		public Vector3 InverseTransformPoint(Vector3 position) {
			var p = Quaternion.Inverse(localRotation) * ((parent ? parent.InverseTransformPoint(position) : position) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

		// A path of child names; one that starts with "/" starts at the level's root objects.
		public Transform Find(string name) {
			var level = name.StartsWith("/") ? GameObject.roots.Select(g => g.transform) : children;
			Transform found = null;
			foreach (var part in name.TrimStart('/').Split('/')) {
				found = level.FirstOrDefault(t => t.gameObject.name == part);
				if (!found)
					return null;
				level = found.children;
			}
			return found;
		}
	}
}
