// Stands in for the Unity engine's player loop, for the host alone (the example and the tests): it runs frames, empties the scene and sets the next frame's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine {
	public static class Engine {
		class Routine {
			public IEnumerator body;
			public int frame;
			public double time;
		}
		static List<Routine> routines = new List<Routine>();
		static int frame;
		// Start once before the first Update, Update of every active behaviour, then the coroutines that are due; a release lasts one frame.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frame++;
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled && !behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled && behaviour.started) {
					Call(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (routines.Contains(routine) && frame >= routine.frame && Time.time + 1e-6 >= routine.time) {
					Resume(routine);
				}
			}
			ClearInput();
		}
		public static void Clear() {
			GameObject.scene.Clear();
			routines.Clear();
			ClearInput();
		}
		static void ClearInput() {
			Input.touches = new Touch[0];
			Input.keyUp = null;
			Input.mouseUp = false;
		}
		// A prefab is an asset: out of the scene, only copied by Instantiate.
		public static void MakePrefab(GameObject prefab) { GameObject.scene.Remove(prefab); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void SetKeyUp(string key) { Input.keyUp = key; }
		public static void SetMouse(bool buttonUp, Vector3 position) {
			Input.mouseUp = buttonUp;
			Input.mousePosition = position;
		}
		// As in Unity, an exception in a script is printed and the game goes on.
		public static void Call(object target, string method, params object[] arguments) {
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			} catch (Exception exception) {
				Console.WriteLine(exception);
			}
		}
		internal static void StartCoroutine(IEnumerator body) {
			Routine routine = new Routine { body = body };
			routines.Add(routine);
			Resume(routine);
		}
		internal static void StopCoroutine(IEnumerator body) { routines.RemoveAll(routine => routine.body == body); }
		static void Resume(Routine routine) {
			bool running = false;
			try {
				running = routine.body.MoveNext();
			} catch (Exception exception) {
				Console.WriteLine(exception);
			}
			if (!running) {
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame + 1;
			routine.time = wait == null ? 0 : Time.time + wait.seconds;
		}
	}
}
