// Stand-in for Unity's built-in components (rendering, particles, physics, animation, camera,
// audio): plain versions of only what the game's scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Shader : Object {}

	public class Sprite : Object {}

	public class Material {
		public Shader shader;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0; }
	}

	public class Renderer : Component {
		Material own;
		public Material material { get { return own ?? (own = new Material()); } }

		/// <summary>Active, and its position inside the screen in front of an enabled camera.</summary>
		public bool isVisible {
			get {
				return gameObject.activeInHierarchy && Host.objects.Any(o => o.activeInHierarchy
					&& o.GetComponent<Camera>() is Camera c && c.enabled && c.Sees(transform.position));
			}
		}

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.own = null;
			return copy;
		}
	}

	public class MeshRenderer : Renderer {}

	public class ParticleSystem : Component {
		bool played;
		public float time;

		public void Play() { played = true; }
		public bool isPlaying { get { return played && gameObject.activeInHierarchy; } }

		internal override Component Copy() {
			ParticleSystem copy = (ParticleSystem)base.Copy();
			copy.played = false;
			return copy;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>Unity's default force mode over one 0.02 s physics step, mass 1.</summary>
		public void AddForce(float x, float y, float z) {
			velocity = velocity + new Vector3(x, y, z) * 0.02f;
		}
	}

	public class Collider : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {}

	public class Collision {
		public Collider collider;
		public GameObject gameObject;
	}

	public class Animator : Component {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public bool GetBool(string name) { return values.TryGetValue(name, out object v) && (bool)v; }
	}

	/// <summary>A perspective view, field of view 60, of the screen size in Screen.</summary>
	public class Camera : Behaviour {
		static readonly float tanHalf = (float)Math.Tan(Math.PI / 6);

		public static Camera main {
			get {
				return Host.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(Screen.width / 2f * (1 + l.x / (l.z * tanHalf * aspect)),
				Screen.height / 2f * (1 + l.y / (l.z * tanHalf)), l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float aspect = (float)Screen.width / Screen.height;
			Vector3 l = new Vector3((p.x / (Screen.width / 2f) - 1) * p.z * tanHalf * aspect,
				(p.y / (Screen.height / 2f) - 1) * p.z * tanHalf, p.z);
			return transform.position + transform.rotation * l;
		}

		internal bool Sees(Vector3 p) {
			Vector3 s = WorldToScreenPoint(p);
			return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public static class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			return cam.WorldToScreenPoint(worldPoint);
		}
	}

	public class Canvas : Component {
		public float scaleFactor = 1;
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public class AudioClip : Object {}

	/// <summary>Plays nothing; it keeps the clip it last played so that a run can read it.</summary>
	public class AudioSource : Component {
		public static AudioClip lastPlayed;
		public AudioClip clip;
		public bool loop;

		public void Play() { lastPlayed = clip; }
		public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
	}
}
