// Stands in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): plain, only what the game and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		// A copy of a GameObject enters the scene with its own components, named after the original.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only a GameObject original works here and its children are not copied; Unity clones
			// components too, with the whole child hierarchy.
			GameObject source = original as GameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					copy.Add(component.Copy());
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject gameObject in GameObject.scene) {
				if (gameObject.activeInHierarchy) {
					foreach (Component component in gameObject.components) {
						if (component is T t) {
							found.Add(t);
						}
					}
				}
			}
			return found.ToArray();
		}
	}
	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; private set; }
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}
		internal Component Add(Component component) {
			component.gameObject = this;
			if (component is Transform newTransform) {
				components.Remove(transform);
				transform = newTransform;
			}
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T t) {
					return t;
				}
			}
			return default(T);
		}
		public static GameObject Find(string name) {
			// Only an exact name matches; Unity also accepts a path with slashes.
			return scene.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
		}
	}
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}
	public class Behaviour : Component {
		public bool enabled = true;
	}
	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(routine); }
	}
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}
