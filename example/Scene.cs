/*
 * Builds in code the scene that Main reads from its fields, then drives the engine stub at 30
 * frames a second. The constructor clears the engine, sets a 1080 by 1920 screen, assigns Main's
 * fields and plays one second, so each Start and the first Updates run. Do turns a command into
 * one of three inputs: a reflected call, touches with a matching mouse release, or a key release.
 * It feeds each to the engine one frame at a time, then plays another second. Show reads the scene
 * back as text, using the camera, rotation cube and little cube the constructor keeps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
// The scene that Main's fields and Find calls expect, built as the inspector would, played at 30 frames a second.
public class Scene {
	const float frame = 1 / 30f;
	public Main main;
	Camera camera;
	Transform rotationCube;
	Transform littleCube;
	public Scene(){
		// Must come first: every new GameObject joins the scene list, and objects left from an
		// earlier Scene would be found again by Show and Find.
		Engine.Clear();
		Screen.SetResolution(1080, 1920, true);
		main = new GameObject("Main").AddComponent<Main>();
		GameObject cubePrefab = new GameObject("Cube");
		cubePrefab.AddComponent<Renderer>();
		// Taking templates out of the scene keeps Show from counting the prefab's Renderer as a
		// cube and Raycast from hitting the plane prefab.
		Engine.MakePrefab(cubePrefab);
		GameObject planePrefab = new GameObject("Plane");
		planePrefab.AddComponent<Collider>().size = new Vector3(1, 0, 1);
		Engine.MakePrefab(planePrefab);
		main.cubePrefab = cubePrefab;
		main.planePrefab = planePrefab;
		main.rotationCube = rotationCube = new GameObject("Rotation Cube").transform;
		main.cameraPivot = new GameObject("Camera Pivot").transform;
		main.cameraPivot.position = new Vector3(1, 1, 1);
		main.camera = camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.parent = main.cameraPivot;
		camera.transform.localPosition = new Vector3(-4.4f, 3.4f, -4.5f);
		camera.transform.localRotation = Quaternion.Euler(30, 45, 359);
		main.txtFelicitation = Text("Text Felicitation");
		main.txtHighScore = new[] { Text("Text High Score 3 Colors"), Text("Text High Score 9 Colors"), Text("Text High Score Sudoku") };
		main.txtDiscoverLevel = Text("Text Discover Level");
		main.txtNombreDeCoup = Text("Text Strokes");
		main.txtDiscoverCurrentLevel = Text("Text Discover Current Level");
		main.txtButtonDiscover = Text("Text Button Discover");
		main.txtDescription = Text("Text Description");
		main.txtWaitTomorow = Text("Text Wait Tomorow");
		main.txtLevelDifficulty = Text("Text Level Difficulty");
		main.txtTimeLeft = Text("Text Time Left");
		main.txtCurrentLevel = Text("Text Current Level");
		main.txtFPS = Text("Text FPS");
		main.txtNeurones = Text("Text Neurones");
		string[] panels = { "Panel Game", "Panel Game Buttons", "Panel Discover", "Panel Menu Buttons", "Panel Description", "Panel Unused", "Panel Neurones", "Panel Advertising" };
		// Each animator's index in main.anim follows this array's order; Panel Fail Defi below is
		// outside it and is reached only by search.
		main.anim = panels.Select(name => new GameObject(name).AddComponent<Animator>()).ToArray();
		new GameObject("Panel Fail Defi").AddComponent<Animator>();
		main.faceSurbrillance = new GameObject("Face Surbrillance");
		main.faceSurbrillance.AddComponent<Animator>();
		main.fleche = new GameObject("Fleche").transform;
		GameObject little = new GameObject("Little Cube");
		little.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		main.littleCube = littleCube = little.transform;
		// A child of the camera, 4 ahead and 1.9 below on its local axes, so it stays in view as
		// the camera moves.
		littleCube.parent = camera.transform;
		littleCube.localPosition = new Vector3(0, -1.9f, 4);
		littleCube.localRotation = Quaternion.identity;
		foreach (string letter in new[] { "A", "B", "E" }) {
			GameObject face = new GameObject("Little Cube " + letter);
			face.AddComponent<TextMesh>().text = letter;
			face.transform.parent = littleCube;
		}
		main.couleurStyle = Enumerable.Range(0, 10).Select(i => new Color(i / 10f, 1 - i / 10f, 0.5f)).ToArray();
		main.textureStyle = Enumerable.Range(0, 10).Select(i => new Texture { name = "Texture " + (i + 1) }).ToArray();
		main.panelMenuChoice = new GameObject("Panel Menu Choice").AddComponent<RectTransform>();
		// Starts the menu on panel 1: ScrollRectSnap computes round((625 - 312.5) / 312.5) = 1.
		main.panelMenuChoice.anchoredPosition = new Vector2(312.5f, 0);
		new GameObject("Panel Menu").AddComponent<ScrollRectSnap>().content = main.panelMenuChoice;
		new GameObject("Button Back").AddComponent<Image>();
		new GameObject("The Analytics").AddComponent<PushLineAnalytics>();
		Run(1);
	}
	static Text Text(string name){
		return new GameObject(name).AddComponent<Text>();
	}
	void Run(float seconds){
		// The half-frame margin absorbs float drift in t, so one second gives exactly 30 frames
		// and zero seconds gives none.
		for (float t = 0; t < seconds - frame / 2; t += frame) {
			Engine.Frame(frame);
		}
	}
	/// <summary>
	/// All fingers share one phase; the mouse follows the first finger and releases only on Ended,
	/// so touch and mouse code both see the gesture. Needs at least one point.
	/// </summary>
	void Fingers(TouchPhase phase, params Vector2[] points){
		Engine.SetTouches(points.Select(point => new Touch { position = point, phase = phase }).ToArray());
		Engine.SetMouse(phase == TouchPhase.Ended, new Vector3(points[0].x, points[0].y, 0));
		Engine.Frame(frame);
	}
	// Runs one command, then one second of frames, and gives back the screen.
	public string Do(string command){
		string[] word = command.Trim().Split(' ');
		string pressed = string.Empty;
		switch (word[0]) {
		case "press":
			// The first behaviour, in scene order on active objects, whose type has a public
			// method of that name.
			MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(behaviour => behaviour.GetType().GetMethod(word[1]) != null);
			// A third word of true or false, in any case, becomes a bool, otherwise an int: press
			// goToPanel 2 passes {2}.
			object[] arguments = word.Length < 3 ? new object[0] : bool.TryParse(word[2], out bool flag) ? new object[] { flag } : new object[] { int.Parse(word[2]) };
			if (target == null) {
				return "No button calls " + word[1];
			}
			Engine.Call(target, word[1], arguments);
			break;
		case "tap":
			string name = command.Trim().Substring(4);
			GameObject tapped = GameObject.Find(name);
			if (tapped == null) {
				return "Nothing on the screen is called " + name;
			}
			Vector3 point = camera.WorldToScreenPoint(tapped.transform.position);
			Fingers(TouchPhase.Began, new Vector2(point.x, point.y));
			Fingers(TouchPhase.Ended, new Vector2(point.x, point.y));
			break;
		case "swipe":
			Vector2 from = new Vector2(float.Parse(word[1]), float.Parse(word[2])), to = new Vector2(float.Parse(word[3]), float.Parse(word[4]));
			Fingers(TouchPhase.Began, from);
			// Eight Moved frames at i/9 of the way: from (0, 0) to (900, 0) they pass 100, 200,
			// ... 800, ten frames with Began and Ended.
			for (int i = 1; i < 9; i++) {
				Fingers(TouchPhase.Moved, new Vector2(from.x + (to.x - from.x) * i / 9, from.y + (to.y - from.y) * i / 9));
			}
			Fingers(TouchPhase.Ended, to);
			break;
		case "pinch":
			// Fingers start 200 pixels apart and each moves out 20 per frame for nine frames, to
			// 260 and 820, then hold for 30 frames.
			Fingers(TouchPhase.Began, new Vector2(440, 960), new Vector2(640, 960));
			for (int i = 1; i <= 9; i++) {
				Fingers(TouchPhase.Moved, new Vector2(440 - 20 * i, 960), new Vector2(640 + 20 * i, 960));
			}
			for (int i = 0; i < 30; i++) {
				Fingers(TouchPhase.Moved, new Vector2(260, 960), new Vector2(820, 960));
			}
			// Captured while both fingers are still down, before the Ended frame.
			pressed = "While held:\n" + Show() + "\nLifted:\n";
			Fingers(TouchPhase.Ended, new Vector2(260, 960), new Vector2(820, 960));
			break;
		case "key":
			Engine.SetKeyUp(word[1]);
			Engine.Frame(frame);
			break;
		case "wait":
			Run(float.Parse(word[1], CultureInfo.InvariantCulture));
			break;
		default:
			return "Commands: press METHOD [ARG], tap NAME, swipe X0 Y0 X1 Y1, pinch, key right|left|up|down, wait SECONDS";
		}
		Run(1);
		return pressed + Show();
	}
	// What the screen shows: the texts, the panels on display, the cube, the little cube and the view.
	public string Show(){
		List<string> lines = new List<string>();
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			if (text.enabled && text.text.Length > 0) {
				lines.Add(text.name + ": " + text.text.Replace("\n", "/"));
			}
		}
		// Displayed when either the bool or the int Display parameter is set; an int above 1 is
		// added in brackets, e.g. Panel Game (2).
		IEnumerable<string> panels = Object.FindObjectsOfType<Animator>()
			.Where(animator => animator.GetBool("Display") || animator.GetInteger("Display") != 0)
			.Select(animator => animator.name + (animator.GetInteger("Display") > 1 ? " (" + animator.GetInteger("Display") + ")" : string.Empty));
		lines.Add("Panels: " + string.Join(", ", panels));
		// The cube's centre and spacing from the middle values, so that a small cube still on its way shows as '?' where it is not yet.
		Renderer[] cubes = Object.FindObjectsOfType<Renderer>();
		Vector3[] places = cubes.Select(cube => cube.transform.position).ToArray();
		Vector3 centre = new Vector3(Middle(places.Select(p => p.x)), Middle(places.Select(p => p.y)), Middle(places.Select(p => p.z)));
		// On a 3x3x3 grid of spacing s, nine cubes have x offset 0 and eighteen have s, so the
		// 14th smallest is s.
		float apart = Middle(places.Select(p => Math.Abs(p.x - centre.x)));
		char[] values = Enumerable.Repeat('?', 27).ToArray();
		foreach (Renderer cube in cubes) {
			Vector3 place = (cube.transform.position - centre) * (1 / apart);
			int texture = Array.IndexOf(main.textureStyle, cube.material.mainTexture);
			// Texture index plus one, except the tenth texture, which uses colour index plus one:
			// texture 2 gives 3, texture 9 with colour 4 gives 5; unknown gives 0.
			int value = 1 + (texture == 9 ? Array.IndexOf(main.couleurStyle, cube.material.color) : texture);
			// Cell (x, y, z) goes to x * 9 + y * 3 + z, so (2, 0, 1) is 19; a later cube in a cell
			// overwrites an earlier one.
			values[Cell(place.x) * 9 + Cell(place.y) * 3 + Cell(place.z)] = (char)('0' + value);
		}
		lines.Add("Cube: " + new string(values) + ", " + apart.ToString("F1", CultureInfo.InvariantCulture) + " apart");
		if (littleCube.gameObject.activeInHierarchy) {
			lines.Add("Little cube: " + string.Join(" ", Enumerable.Range(0, 3).Select(i => littleCube.GetChild(i).GetComponent<TextMesh>().text)));
		}
		lines.Add("View: " + rotationCube.rotation.eulerAngles);
		return string.Join("\n", lines);
	}
	static float Middle(IEnumerable<float> values){
		// The 14th smallest value, the median of 27; fewer than 14 values makes ElementAt throw.
		return values.OrderBy(value => value).ElementAt(13);
	}
	static int Cell(float place){
		// Math.Round sends halves to even (0.5 gives 0, 1.5 gives 2); -1, 0 and 1 become cells 0,
		// 1 and 2, and farther values are clamped.
		return Math.Clamp((int)Math.Round(place) + 1, 0, 2);
	}
}
