// Stands in for Unity's Input, Time, Screen and Debug: the host (Engine) sets the next frame's input and time.
using System;
namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}
	public static class Input {
		internal static Touch[] touches = new Touch[0];
		internal static string keyUp;
		internal static bool mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyUp(string name) { return keyUp == name; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}
	public static class Time {
		public static float deltaTime { get; internal set; }
		internal static double time;
	}
	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		/// <summary>
		/// The size applies at once and fullscreen is ignored; in Unity the switch happens when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
