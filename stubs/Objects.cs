// Stand-in for Unity's objects, components and transforms, not the real UnityEngine: only what the
// game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// This copies only the object's own components, shallowly, and no children, unlike Unity,
		/// which clones the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			var g = new GameObject(original.name + "(Clone)") { tag = original.tag };
			g.SetActive(original.activeSelf);
			g.transform.position = original.transform.position;
			g.transform.rotation = original.transform.rotation;
			foreach (var c in original.components.Where(c => !(c is Transform))) {
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			return g;
		}
		/// <summary>
		/// This removes the object at once, unlike Unity, which delays destruction until the end of
		/// the frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is Component c) {
				c.gameObject.components.Remove(c);
			} else if (o is GameObject g) {
				Engine.scene.Remove(g);
				foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
			}
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type) =>
			components.Where(type.IsInstanceOfType).Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren(type))).ToArray();
		/// <summary>
		/// This only sets this object's own flag and sends no OnEnable or OnDisable; unlike Unity,
		/// the children of an inactive parent keep running.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoke, started;
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		// Host part: calls a message method such as Update by name, and logs what it throws.
		internal void Send(string method, params object[] args) {
			try {
				GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public class Transform : Component {
		Vector3 pos;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Rotation never reaches children here: turning a parent neither turns nor moves them,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 position {
			get => pos;
			set {
				var d = value - pos;
				pos = value;
				foreach (var c in children) c.position += d;
			}
		}
		public Transform parent {
			get => par;
			set {
				par?.children.Remove(this);
				par = value;
				value?.children.Add(this);
			}
		}
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
	}
}
