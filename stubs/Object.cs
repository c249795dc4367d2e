// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only what the game's scripts, the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A live copy of a GameObject, or of the GameObject a component sits on.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			if (original is Component c) {
				GameObject copy = Clone(c.gameObject, null);
				return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
			}
			return (T)(Object)Clone((GameObject)(Object)original, null);
		}

		static GameObject Clone(GameObject source, Transform parent) {
			// The copy keeps the source's name unchanged, whereas Unity appends (Clone) to the
			// name of an instantiated root.
			GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			go.transform.SetParent(parent);
			foreach (Component c in source.components.Skip(1)) {
				Component k = c.Copy();
				k.gameObject = go;
				go.components.Add(k);
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, go.transform);
			}
			if (parent == null) {
				Host.Sync(go);
			}
			return go;
		}

		/// <summary>The GameObject is gone at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			// Only a GameObject can be passed here, and a component fails the cast; in Unity,
			// Destroy on a component removes just that component and keeps its GameObject.
			Host.destroyed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (inScene) {
				Host.objects.Add(this);
			}
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				Host.Sync(this);
			}
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public GameObject gameObject { get { return this; } }

		public T GetComponentInParent<T>() {
			return transform.GetComponentInParent<T>();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(new T());
		}

		internal Component AddComponent(Component c) {
			c.gameObject = this;
			components.Add(c);
			Host.Sync(this);
			return c;
		}

		public bool CompareTag(string value) {
			return tag == value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}

		public bool CompareTag(string value) {
			return gameObject.CompareTag(value);
		}

		/// <summary>The copy that Instantiate puts on the new object; engine state starts afresh.</summary>
		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, started;

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.onEnabled = copy.started = false;
			return copy;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName) {
			Host.StartCoroutine(this, (IEnumerator)Host.Message(GetType(), methodName).Invoke(this, null), methodName);
		}

		/// <summary>As in Unity, stops only coroutines that were started by this name.</summary>
		public void StopCoroutine(string methodName) {
			Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		public void StopCoroutine(Coroutine routine) {
			Host.routines.Remove((Host.Routine)routine);
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Keeps the local position, rotation and scale.</summary>
		public Transform parent {
			get { return parentTransform; }
			// Unity's parent setter keeps the world position, rotation and scale instead, so a
			// reparented object that stays put in Unity can move in the world here.
			set { SetParent(value); Host.Sync(gameObject); }
		}

		internal void SetParent(Transform value) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			}
		}

		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

		internal Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		Vector3 TransformPoint(Vector3 p) {
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public void Rotate(float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public void Rotate(Vector3 eulers) {
			Rotate(eulers.x, eulers.y, eulers.z);
		}

		public void LookAt(Vector3 target) {
			Quaternion world = Quaternion.LookRotation(target - position);
			localRotation = parentTransform == null ? world : Quaternion.Inverse(parentTransform.rotation) * world;
		}

		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		/// <summary>A direct child by name, or a path a/b.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string path) {
			return Find(path);
		}

		public Transform GetChild(int index) {
			return children[index];
		}
	}
}
