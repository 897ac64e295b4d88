// Stands in for Unity's rendering, animation and physics parts: nothing is drawn; the camera projects points, and a ray meets box colliders.
using System;
using System.Collections.Generic;
namespace UnityEngine {
	public class Texture : Object { }
	public class Material {
		public Color color = Color.white;
		public Texture mainTexture;
	}
	public class Renderer : Component {
		public Material material { get; private set; } = new Material();
		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material { color = material.color, mainTexture = material.mainTexture };
			return copy;
		}
	}
	public class TextMesh : Component {
		public string text = string.Empty;
	}
	// No state machine: the animator keeps the parameters that the scripts set.
	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int value) ? value : 0; }
		public void SetTrigger(string name) { }
		public void Play(string stateName) { }
	}
	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}
	public struct RaycastHit {
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}
	// A box in its object's local space, centred on it.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}
	// Looks along its local z, up its local y; 60 degrees of vertical field of view; screen pixels start bottom-left.
	public class Camera : Behaviour {
		static readonly float tanHalfView = (float)Math.Tan(Math.PI / 6);
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 pixel) {
			Vector3 local = new Vector3((2 * pixel.x / Screen.width - 1) * tanHalfView * aspect, (2 * pixel.y / Screen.height - 1) * tanHalfView, 1);
			Vector3 direction = transform.rotation * local;
			return new Ray(transform.position, direction * (1 / direction.magnitude));
		}
		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			return new Vector3((local.x / (local.z * tanHalfView * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tanHalfView) + 1) / 2 * Screen.height, local.z);
		}
	}
	public static class Physics {
		// The nearest collider, of an active object, that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
				Quaternion inverse = Quaternion.Inverse(collider.transform.rotation);
				Vector3 origin = inverse * (ray.origin - collider.transform.position);
				Vector3 direction = inverse * ray.direction;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, half = { collider.size.x / 2, collider.size.y / 2, collider.size.z / 2 };
				float enter = 0, exit = float.MaxValue;
				for (int axis = 0; axis < 3; axis++) {
					if (Math.Abs(d[axis]) < 1e-9f) {
						if (Math.Abs(o[axis]) > half[axis]) {
							exit = -1;
						}
						continue;
					}
					float t1 = (-half[axis] - o[axis]) / d[axis], t2 = (half[axis] - o[axis]) / d[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit + 1e-5f && enter < nearest) {
					nearest = enter;
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}
}
