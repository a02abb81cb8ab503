// Stand-in for the Unity engine: objects, components, the lifecycle and the frame loop, so the scripts can run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (a || b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Destroys at once, children and components included; Unity defers Destroy to the end of
		/// the frame, and only DestroyImmediate acts at once.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in g.components.ToArray()) Destroy(c);
				g.transform.parent = null;
				GameObject.all.Remove(g);
			} else if (o is Component c && !(c is Transform)) {
				if (c.awoken) {
					if (c.gameObject.activeInHierarchy && c is Behaviour b && b.enabled) c.Send("OnDisable");
					c.Send("OnDestroy");
				}
				c.gameObject.components.Remove(c);
			}
			// Reached for a Transform too, which is then only marked destroyed; Unity refuses to
			// destroy a Transform and logs an error.
			o.destroyed = true;
		}
		public static void DestroyImmediate(Object o) { Destroy(o); }
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) { this.name = name; transform = (Transform)AddComponent(typeof(Transform)); all.Add(this); }

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Propagate(value);
		}

		private void Propagate(bool active) {
			foreach (Component c in components.ToArray()) {
				if (active) c.Wake();
				if (c is Behaviour b && b.enabled) c.Send(active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		private Component AddComponent(Type type) {
			for (Type t = type; t != null; t = t.BaseType) {
				foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), false)) {
					if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (transform != null && activeInHierarchy) {
				c.Wake();
				if (c is Behaviour b && b.enabled) c.Send("OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { List<T> list = new List<T>(); Collect(list, includeInactive); return list.ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); Collect(results, false); }

		private void Collect<T>(List<T> results, bool includeInactive) {
			results.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) {
				if (includeInactive || child.gameObject.activeInHierarchy) child.gameObject.Collect(results, includeInactive);
			}
		}

		/// <summary>
		/// Inactive objects are searched too; Unity's GetComponentInParent, without its
		/// includeInactive argument, skips components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { gameObject.GetComponentsInChildren(results); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		internal void Wake() { if (!awoken) { awoken = true; Send("Awake"); } }

		// Calls a message method (private or not) declared on the most derived class that has one, as Unity does.
		internal void Send(string message) {
			for (Type t = GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) { ((Action)m.CreateDelegate(typeof(Action), this))(); return; }
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		private Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 eulerAngles { get; set; }
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); } }
		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 position {
			// Rotation is ignored here, unlike Unity, where the parent's rotation also turns the
			// scaled local position.
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set {
				if (m_parent == null) { localPosition = value; return; }
				Vector3 d = value - m_parent.position, s = m_parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Transform parent {
			get { return m_parent; }
			// World position is kept on reparenting, but localScale is not adjusted, so lossy
			// scale can change; Unity's parent setter keeps world scale as well.
			set {
				Vector3 world = position;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		internal Bounds TransformBounds(Bounds local) {
			Vector3 s = lossyScale, size = Vector3.Scale(local.size, s);
			return new Bounds(position + Vector3.Scale(local.center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
		}

		public bool IsChildOf(Transform other) {
			for (Transform t = this; t != null; t = t.parent) if (t == other) return true;
			return false;
		}
	}

	// Stand-in only: drives frames (Update, LateUpdate) and the editor's gizmo drawing.
	public static class PlayerLoop {
		public static void RunFrame() {
			Send("Update");
			Send("LateUpdate");
			Time.frameCount++;
		}

		public static void DrawGizmos() { Send("OnDrawGizmos"); }

		private static void Send(string message) {
			foreach (GameObject g in GameObject.all.ToArray()) {
				if (!g || !g.activeInHierarchy) continue;
				foreach (Behaviour b in g.GetComponents<Behaviour>()) if (b && b.enabled) b.Send(message);
			}
		}
	}

	public static class Time {
		public static int frameCount { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	/// <summary>
	/// The attribute is only declared: AddComponent here never checks it, whereas Unity refuses a
	/// second such component on one object.
	/// </summary>
	public class DisallowMultipleComponent : Attribute { }
	public class SerializeField : Attribute { }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
